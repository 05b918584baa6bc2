/*
 * Declares an empty MonoBehaviour component with no members or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIABLoad : MonoBehaviour {
}
