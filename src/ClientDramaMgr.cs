using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clients the drama mgr.
/// </summary>
public class ClientDramaMgr
{
	/// <summary>
	///  是否加载测试资源;
	/// </summary>
    public static bool  isTest  = false;
    /// <summary>
    /// Created on first access through Mgr. Nothing shown here ever resets it.
    /// </summary>
    private static ClientDramaMgr _mgr = null;
    /// <summary>
    /// Keyed by unit name. Each entry's DramaObj is destroyed when the entry is removed.
    /// </summary>
    private Dictionary<string, DramaObj> cache = new Dictionary<string, DramaObj>();
	
	/// <summary>
	/// Constructor.
	/// </summary>
    public ClientDramaMgr()
    {
    }

	/// <summary>
	/// Gets the mgr.
	/// </summary>
	/// <value>The mgr.</value>
    public static ClientDramaMgr Mgr
    {
        get
        {
            if(_mgr == null)
            {
                _mgr = new ClientDramaMgr();
            }
            return _mgr;
        }
    }

	/// <summary>
	/// Dels for2 cache.
	/// </summary>
	/// <param name="key">Key.</param>
    public void Del2Cache(string key)
	{
        if (cache.ContainsKey(key))
        {
            cache[key].Destroy();
            cache.Remove(key);
        }
		
		// This runs whether or not the key was present.
		if (TeldeRia.Common.Data.GameGlobal.ISLowMemory)
		{
			// Runs after the Destroy above, so the removed actor's assets are already unused when
			// unloading starts.
			Resources.UnloadUnusedAssets();
		}
	}
	
	/// <summary>
	/// Mounts the destroy.
	/// </summary>
	/// <param name="unit">Unit.</param>
	/// <param name="mountPath">Mount path.</param>
	/// <param name="expland">Expland.</param>
    public void MountDestroy(string unit, string mountPath, string expland)
    {
        // An unknown unit gets a new empty entry here before the call.
        DramaObj d = getDramaObj(unit);
        d.MountDestroy(unit, mountPath, expland);
    }

	/// <summary>
	/// Clears the drama object.
	/// </summary>
    public void ClearDramaObj()
    {
        // DramaObj.Destroy must not add or remove cache entries, because changing a dictionary
        // during foreach throws InvalidOperationException.
        foreach (var key in cache)
        {
            key.Value.Destroy();
        }
        cache.Clear();
    }

	/// <summary>
	/// Gets the object.
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="key">Key.</param>
    public GameObject GetObj(string key)
    {
        var ret = getDramaObj(key);
        return ret.objRoot;
    }

	/// <summary>
	/// Creats the object.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="resName">Resource name.</param>
	/// <param name="pos">Position.</param>
	/// <param name="scale">Scale.</param>
	/// <param name="rot">Rot.</param>
    public void CreateObj(string id, string resName, Vector3 pos, float scale, float rot = 0)
    {
        var obj = getDramaObj(id);
        if (obj != null)
        {
            obj.CreateObj(id, resName, pos, scale, rot);
        }
    }

	/// <summary>
	/// Creats the mount object.
	/// </summary>
	/// <param name="res">Res.</param>
	/// <param name="position">Position.</param>
	/// <param name="rotation">Rotation.</param>
	/// <param name="scale">Scale.</param>
	/// <param name="parentUnit">Parent unit.</param>
	/// <param name="parentPath">Parent path.</param>
    public void CreateMountObj(string res, Vector3 position, Vector3 rotation, Vector3 scale, string parentUnit, string parentPath)
    {
        DramaObj obj = getDramaObj(parentUnit);
        if (obj != null)
        {
            obj.CreateMountObj(res, position, rotation, scale, parentUnit, parentPath);
        }
    }

	/// <summary>
	/// Creats the effect.
	/// </summary>
	/// <param name="res">Res.</param>
	/// <param name="position">Position.</param>
	/// <param name="rotation">Rotation.</param>
	/// <param name="scale">Scale.</param>
	/// <param name="parentUnit">Parent unit.</param>
	/// <param name="parentPath">Parent path.</param>
	/// <param name="delayShow">Delay show.</param>
    public void CreateEffect(string res, Vector3 position, Vector3 rotation, Vector3 scale, string parentUnit, string parentPath, float delayShow)
    {
        DramaObj obj = getDramaObj(parentUnit);
        if (obj != null)
        {
            obj.CreateEffect(res, position, rotation, scale, parentUnit, parentPath, delayShow);
        }
    }

	/// <summary>
	/// Gets the drama object.
	/// </summary>
	/// <returns>The drama object.</returns>
	/// <param name="unit">Unit.</param>
    private DramaObj getDramaObj(string unit)
    {
        DramaObj dramaObj = null;
        // Lookup-or-create: every name passed in gets an entry that stays until Del2Cache or
        // ClearDramaObj. A null name throws ArgumentNullException.
        if (!cache.TryGetValue(unit, out dramaObj))
        {
            dramaObj = new DramaObj(unit);
            cache[unit] = dramaObj;
        }
        return dramaObj;
    }

	/// <summary>
	/// Update this instance.
	/// </summary>
    public void Update()
    {
        if (cache != null && cache.Count > 0)
        {
            // Entries must not be added or removed during this loop, so DramaObj.Update cannot
            // create or delete units through this manager.
            foreach (var obj in cache.Values)
            {
                obj.Update();
            }
        }
    }
}
