using UnityEngine;

/// <summary>
/// Marks the object a role's wings are loaded onto.
/// </summary>
public class WingsLoader : MonoBehaviour
{
}
