using UnityEngine;

/// <summary>Marks a created NPC's object with its NPC id, for looking it up while debugging.</summary>
public class NpcDebugInfo : MonoBehaviour
{
    public int NpcID;

    public void SetID(int npcID)
    {
        NpcID = npcID;
    }
}
