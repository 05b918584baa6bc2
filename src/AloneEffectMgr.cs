/*
 * Hands out pooled instances of effect prefabs from the shared object pool under the "AloneEffect"
 * pool name. Callers pass an asset path and an already loaded asset. CreateObj returns the
 * instance's GameObject and Create returns the pool wrapper. Either returns null when the asset is
 * not a GameObject.
 */
using System;
using TeldeRia.Common.Resource;
using UnityEngine;

/// <summary>
/// 独立特效管理，通过对象池获取特效对象
/// </summary>
public class AloneEffectMgr
{
    #region 单例和构造函数

    static AloneEffectMgr _share;

    const string ALONE_EFFECT_POOL = "AloneEffect";

    AloneEffectMgr()
    {
    }

    /// <summary>
    /// Lazily built on first access. The private constructor leaves this property as the only way
    /// to get an instance.
    /// </summary>
    public static AloneEffectMgr Share
    {
        get
        {
            if (_share == null)
            {
                _share = new AloneEffectMgr();
            }
            return _share;
        }
    }

    #endregion

    public GameObject CreateObj(string path, UnityEngine.Object obj)
    {
        if (obj == null)
        {
            return null;
        }
        // A loaded asset of another type, such as a texture, fails the cast and yields null rather
        // than an exception.
        GameObject effectPrefab = obj as GameObject;
        if (effectPrefab == null)
        {
            return null;
        }

        // The path is passed with the prefab. The disable hide type is used for both methods.
        NKPoolObject pObj = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject(ALONE_EFFECT_POOL, path, effectPrefab, NKPoolObject.PoolHideType.disable);
        if (pObj == null)
        {
            return null;
        }
        return pObj.m_object;

    }

    public NKPoolObject Create(string path, UnityEngine.Object obj)
    {
        GameObject effectPrefab = obj as GameObject;
        if (effectPrefab == null)
        {
            return null;
        }

        NKPoolObject pObj = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject(ALONE_EFFECT_POOL, path, effectPrefab, NKPoolObject.PoolHideType.disable);
        return pObj;
    }
}
