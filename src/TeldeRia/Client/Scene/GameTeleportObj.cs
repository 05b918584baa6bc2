using TeldeRia.Common.Common;
using TeldeRia.Common.Data;
using TeldeRia.Client.Kernel;
using UnityEngine;

// A teleport of the map (teleports.xml): the leader walking into it asks to go to map To at
// (ToX, ToY) facing ToDirection. Positions are in map units (1/1000 of a world unit).
public class GameTeleportObj : IGameObject
{
    public int Key;
    public int X;
    public int Y;
    public int Radius;
    public int To;
    public float ToX;
    public float ToY;
    public double ToDirection;
    private GameObject obj;

    public string Name { get { return "Teleport" + Key; } }

    public GameObject The3DGameObject { get { return obj; } }

    public float flyOffset { get { return 0f; } }

    // Puts the teleport in the scene: a trigger of its radius that reports the leader entering.
    public void Start()
    {
        float x = X * 0.001f, z = Y * 0.001f;
        obj = new GameObject(Name);
        obj.transform.position = new Vector3(x, GameSystem.Instance.SampleTerrainHeight(x, z), z);
        SphereCollider trigger = obj.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = Radius * 0.001f;
        obj.AddComponent<SenceTextCollide>().m_TeleportCode = Key;
    }
}
