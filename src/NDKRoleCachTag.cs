using UnityEngine;

// Marks a role model that belongs to the role loader cache (NDKRoleLoaderCachPool): it goes back
// there instead of being destroyed, and its per-role components are stripped while it waits.
public class NDKRoleCachTag : MonoBehaviour
{
}
