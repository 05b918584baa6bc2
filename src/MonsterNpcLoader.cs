using TeldeRia.Common;
using TeldeRia.Common.Enum;
using UnityEngine;

/// <summary>
/// Loads a monster or NPC model (ResName) under its own object when it starts, then calls
/// Complete with the loaded model.
/// </summary>
public class MonsterNpcLoader : MonoBehaviour
{
    public string ResName;
    public GSpriteTypes SpriteType;
    public MonsertNPCLoaderComplete Complete;
    /// <summary>Whatever the caller wants to keep with the load (an occupation, an index).</summary>
    public int TagEx;

    private void Start()
    {
        GameObject holder = ABLoaderManager.Instance.AddLoader(ResName, ResName, false, false, OnLoaded);
        holder.transform.SetParent(transform, false);
    }

    private void OnLoaded(ABLoaderData loader, GameObject go)
    {
        if (Complete != null)
            Complete(this, go);
    }
}
