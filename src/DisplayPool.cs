/*
 * Pools the overhead info objects shown for NPCs, player roles, pets and monsters, so they can be
 * reused rather than cloned each time. InitPool, reached through the lazily created singleton,
 * builds a hidden root under the world's data object and registers asynchronous loads for the four
 * templates, and each load callback stores its template. A Get method takes an object from that
 * kind's pool or clones the template, then attaches it to the caller's parent and shows it. The
 * matching Recycle method clears the object's follow info, returns it to its pool and parks it
 * inactive under the root. Cloning needs that kind's template to have finished loading.
 */
using UnityEngine;
using MimeRio.ObjectPool;
using TeldeRia.Common;
using TeldeRia.Client.Scene;
using UIFramework.Core;
using TeldeRia.Client;
using TeldeRia;
public class DisplayPool 
{
    private static DisplayPool instance = null;
    /// <summary>
    /// Created on first read, so every caller shares the same four pools, templates and root.
    /// </summary>
    public static DisplayPool Instance
    {
        get
        {
            if (DisplayPool.instance == null) 
                instance = new DisplayPool();

            return DisplayPool.instance;
        }
    }

    private Transform displayRoot = null;
    private GameObject _resNpcInfo = null;
    private GameObject _resRoleInfo = null;
    private GameObject _resPetInfo = null;
    private GameObject _resMonsterInfo = null;

    private ObjectPool npcDisPool = new ObjectPool();
    private ObjectPool roleDisPool = new ObjectPool();
    private ObjectPool petDisPool = new ObjectPool();
    private ObjectPool monsterDisPool = new ObjectPool();

    
    public void InitPool()
    {
        // A non-null root means InitPool has already run, so repeated calls return at once; the
        // root is created before any load is registered.
        if (displayRoot != null)
        {
            return;
        }
        initRoot();
        // A template load is registered only while its field is still empty; the callbacks below
        // fill these fields later.
        if (_resNpcInfo == null)
        {
            UIManager.Instance.OnRegistCallBack("View/NPCInfo.unity3d", LoadNPCInfoCallBack, null, null, null, false);
        }
        if (_resRoleInfo == null)
        {
            UIManager.Instance.OnRegistCallBack("View/RoleInfo.unity3d", LoadRoleInfoCallBack, null, null, null, false);
        }
        if (_resPetInfo == null)
        {
            UIManager.Instance.OnRegistCallBack("View/PetInfo.unity3d", LoadPetInfoCallBack, null, null, null, false);
        }
        if (_resMonsterInfo == null)
        {
            UIManager.Instance.OnRegistCallBack("View/MonsterInfo.unity3d", LoadMonsterInfoCallBack, null, null, null, false);
        }

    }

    public void LoadNPCInfoCallBack(MeltaZoLoadAysnReq req)
    {
        // The loaded object becomes the clone template, and DontDestroyOnLoad keeps it alive
        // across scene changes.
        _resNpcInfo = req.m_loadObj as GameObject;
        GameObject.DontDestroyOnLoad(_resNpcInfo);
        NKDebugTool.LogWarning("LoadNPCInfoCallBack : Load Done!" + req.m_path);
    }

    public void LoadRoleInfoCallBack(MeltaZoLoadAysnReq req)
    {
        _resRoleInfo = req.m_loadObj as GameObject;
        GameObject.DontDestroyOnLoad(_resRoleInfo);
        NKDebugTool.LogWarning("LoadRoleInfoCallBack : Load Done!" + req.m_path);
    }
    public void LoadPetInfoCallBack(MeltaZoLoadAysnReq req)
    {
        _resPetInfo = req.m_loadObj as GameObject;
        GameObject.DontDestroyOnLoad(_resPetInfo);
        NKDebugTool.LogWarning("LoadPetInfoCallBack : Load Done!" + req.m_path);
    }
    public void LoadMonsterInfoCallBack(MeltaZoLoadAysnReq req)
    {
        _resMonsterInfo = req.m_loadObj as GameObject;
        GameObject.DontDestroyOnLoad(_resMonsterInfo);
        NKDebugTool.LogWarning("LoadMonsterInfoCallBack : Load Done!" + req.m_path);
    }
    private void initRoot()
    {
        // The root holds recycled objects; it sits under the data root with zero local offset and
        // unit scale.
        GameObject objRoot = new GameObject("DisplayPool");
        objRoot.transform.SetParent(WorldSystem.Instance.DataObjRoot.transform);
        objRoot.transform.localPosition = Vector3.zero;
        objRoot.transform.localScale = Vector3.one;
        displayRoot = objRoot.transform;
    }

    public void Destroy()
    {
        // Only templates that have loaded are unloaded; the pooled clones, the pools and the root
        // are not touched here.
        if (_resNpcInfo != null)
        {
            Resources.UnloadAsset(_resNpcInfo);
        }
        if (_resRoleInfo != null)
        {
            Resources.UnloadAsset(_resRoleInfo);
        }
        if (_resPetInfo != null)
        {
            Resources.UnloadAsset(_resPetInfo);
        }
        if (_resMonsterInfo != null)
        {
            Resources.UnloadAsset(_resMonsterInfo);
        }

        
    }

    public GameObject GetNPCDisplay(Transform parent)
    {
        GameObject obj = null;
        // If Spwaner returns false, a new clone of the NPC template is made instead.
        if (!npcDisPool.Spwaner(out obj))
        {
             obj = GameObject.Instantiate(_resNpcInfo);
        }
        get2Root(obj, parent);
        return obj;
    }

    public void RecycleNPCDisplay(GameObject npcInfo)
    {
        if (npcInfo == null)
            return;
        // Assumes the object carries a UIFollowTarget component; its follow data is cleared before
        // the object goes back to the pool.
        npcInfo.GetComponent<UIFollowTarget>().ResetFollowInfo();
        npcDisPool.Recycle(npcInfo);
        recycle2Root(npcInfo);
    }

    public GameObject GetRoleDisplay(Transform parent)
    {
        GameObject obj = null;
        if (!roleDisPool.Spwaner(out obj))
        {
           obj = GameObject.Instantiate(_resRoleInfo);
        }
        get2Root(obj, parent);
        // Role displays also get ResetUI when a RoleInfoDisplay is present, so a reused object
        // starts from a reset state.
        RoleInfoDisplay roleInfo = obj.GetComponent<RoleInfoDisplay>();
        if (roleInfo != null)
        {
            roleInfo.ResetUI();
        }
        return obj;
    }

    public void RecycleRoleDisplay(GameObject roleInfo)
    {
        if (roleInfo == null)
            return;
        roleInfo.GetComponent<UIFollowTarget>().ResetFollowInfo();
        roleDisPool.Recycle(roleInfo);
        recycle2Root(roleInfo);
    }
	/// <summary>
	/// Same flow as the NPC getter, using the pet pool and pet template.
	/// </summary>
	public GameObject GetPetDisplay(Transform parent)
    {
        GameObject obj = null;
        if (!petDisPool.Spwaner(out obj))
        {
           obj = GameObject.Instantiate(_resPetInfo);
        }
        get2Root(obj, parent);
        return obj;
    }

    public GameObject GetMonsterDisplay(Transform parent)
    {
        GameObject obj = null;
        if (!monsterDisPool.Spwaner(out obj))
        {
           obj = GameObject.Instantiate(_resMonsterInfo);
        }
        get2Root(obj, parent);
        return obj;
    }

    public void RecycleMonsterDisplay(GameObject monsterInfo)
    {
        if (monsterInfo == null)
            return;
        monsterInfo.GetComponent<UIFollowTarget>().ResetFollowInfo();
        monsterDisPool.Recycle(monsterInfo);
        recycle2Root(monsterInfo);
    }

    public void RecyclePetDisplay(GameObject petInfo)
    {
        if (petInfo == null)
            return;
        petInfo.GetComponent<UIFollowTarget>().ResetFollowInfo();
        petDisPool.Recycle(petInfo);
        recycle2Root(petInfo);
    }

    private void recycle2Root(GameObject obj)
    {
        // Hides the object first, then reparents it with worldPositionStays false so its local
        // transform is kept under the root.
        obj.SetActive(false);
        obj.transform.SetParent(displayRoot,false);
    }

    private void get2Root(GameObject obj,Transform parent)
    {
        // A null object is ignored. SetParent keeps the world position, so the local scale and
        // position are then reset to put the object exactly at the parent before it is shown.
        if (obj == null)
            return;
        obj.transform.SetParent(parent);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.SetActive(true);
    }

}
