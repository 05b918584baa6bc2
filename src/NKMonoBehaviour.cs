/*
 * An empty MonoBehaviour base that adds no behaviour of its own.
 */
using UnityEngine;

public class NKMonoBehaviour : MonoBehaviour
{
}
