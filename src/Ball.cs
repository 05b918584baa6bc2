/*
 * Empty Unity component; it carries no fields or behaviour of its own.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
}
