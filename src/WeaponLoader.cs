using UnityEngine;

/// <summary>
/// Marks the object a role's weapon parts are loaded onto.
/// </summary>
public class WeaponLoader : MonoBehaviour
{
}
