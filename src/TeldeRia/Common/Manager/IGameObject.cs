using UnityEngine;

// A named object of the scene kept by GameObjectManager (teleports and other sprites).
public interface IGameObject
{
    string Name { get; }
    GameObject The3DGameObject { get; }
    // How far above the ground its head marks hang.
    float flyOffset { get; }
}
