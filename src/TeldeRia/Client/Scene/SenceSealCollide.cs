using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using UnityEngine;

/// <summary>
/// A sealed box of the scene (from the map's TextCollision settings): the player cannot walk
/// into it and is put back where they stood, unless the seal lets them through (transTri).
/// </summary>
public class SenceSealCollide : MonoBehaviour
{
    public bool transTri;
    private Vector3 _lastOutside;

    void Update()
    {
        RoleInfo self = WorldSystem.Instance.PlayerSelf;
        BoxCollider box = GetComponent<BoxCollider>();
        if (transTri || box == null || self == null || self.GameObj == null)
        {
            return;
        }
        Transform player = self.GameObj.transform;
        Vector3 p = transform.InverseTransformPoint(player.position) - box.center;
        // The height of the box is not counted: a seal closes the ground it covers.
        Vector3 half = box.size * 0.5f;
        if (Mathf.Abs(p.x) <= half.x && Mathf.Abs(p.z) <= half.z)
        {
            player.position = _lastOutside;
        }
        else
        {
            _lastOutside = player.position;
        }
    }
}
