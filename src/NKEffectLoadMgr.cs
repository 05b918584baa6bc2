// 特效加载管理器
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Resource;

/// <summary>
/// Lazily created singleton that sits in front of NKAssetBundleLoadMgr and turns loaded effect
/// assets into scene objects. Callers register a load through OnRegistCallBack, packing parent,
/// child path, start position, recycle time, primary-position flag and pool name into six user
/// slots. When the load finishes, OnCreateSingleOnceCallBack or OnCreateSingleCallBack reads those
/// slots back by position, creates the instance either by plain Instantiate or through
/// TeldeRiaObjectPoolMgr, attaches and activates it, then fires the request's Complete delegate.
/// Synchronous helpers read finished loads directly from the load manager's request dictionary
/// through GetExistAssetObject.
/// </summary>
public class NKEffectLoadMgr{

    // 单例
    private static NKEffectLoadMgr _instance;
    public static NKEffectLoadMgr Instance{
        get{
            // Created on first read and reused afterwards.
            if (_instance == null)
            {
                _instance = new NKEffectLoadMgr();
            }
            return _instance;
        }
    }


    // 注册回调函数
    public void OnRegistCallBack(string path, NKAssetBundleLoadRequest.loadDoneFunc func, bool bDontPool = false, 
                                    object user = null, object user1 = null, object user2 = null, object user3 = null, object user4 = null, object user5 = null,
                                    EffectLoadComplete callBack = null,
                                    bool cachePersisent = false
                                )
    {
        // The six user objects are forwarded in order, and the callbacks below unpack them by
        // slot, so argument order at each call site is the contract between registration and
        // callback.
        NKAssetBundleLoadMgr.Instance.OnRegistCallBackByEffectLoad( path, func, user, user1, user2, user3, user4, user5, true, false, callBack, cachePersisent );
    }

    // 获得已加载完成的资源物体，如果资源不存在或未加载完成，则返回null
    public Object GetExistAssetObject(string path)
    {
        // Only a request in the Done state with a non-null loaded object counts as available.
        if (NKAssetBundleLoadMgr.Instance._dicNKAssetBundleLoadRequest.ContainsKey(path))
        {
            NKAssetBundleLoadRequest assetReq = NKAssetBundleLoadMgr.Instance._dicNKAssetBundleLoadRequest[path];
            if (assetReq.m_AsynState == NKAssetBundleLoadRequest.AsynState.Done)
            {
                if (assetReq.m_loadObj != null)
                {
                    return assetReq.m_loadObj;
                }
                else
                {
                    //如果资源读取生成的obj为空，则移除资源加载记录，让资源重新加载
                    NKAssetBundleLoadMgr.Instance._dicNKAssetBundleLoadRequest.Remove(path);
                }
               }
        }
        // Null covers three cases: no request, a request still loading, or a request just removed
        // above.
        return null;
    }

    public bool IsHaveRequest( string path )
    {
        // Unlike GetExistAssetObject, this method does not inspect load state; it only tests
        // whether a request object comes back.
        NKAssetBundleLoadRequest refer = NKAssetBundleLoadMgr.Instance.GetNKAssetBundleLoadRequest(path);
        return refer == null ? false : true;
    }

    // 根据资源产生一个要显示的物体  自身产生
    public Object OnCreateEffectObject( string res, float timeToRecycle )
    {
        // Prefers an asset already finished by the bundle loader and falls back to
        // ResourceSystem's shared resource lookup, then lets ResourceSystem.NewObject create the
        // instance with the recycle time.
        Object ret = GetExistAssetObject(res);
        if (ret == null)
        {
            ret = ResourceSystem.GetSharedResource(res, true);
        }

        return ResourceSystem.NewObject(ret, timeToRecycle);
    }

    // Object 物体 池子产生 
    /// <summary>
    /// 从资源池中堆产生一个物体
    /// </summary>
    /// <param name="poolName">资源池名称</param>
    /// <param name="res">资源名称</param>
    /// <param name="holdTime">物体保存时间</param>
    /// <param name="bDontDestroy">默认是否删除，为true时，永久保存</param>
    /// <param name="type">物体保存类型   </param>
    /// <param name="prefab">用于下一次创建（可能在读取资源列表中存在）</param>
    /// <returns></returns>
    public Object OnCreateEffectFromPool(string poolName, string res, float holdTime, bool bDontDestroy=false, NKPoolObject.PoolHideType type= NKPoolObject.PoolHideType.disable, Object prefab = null)
    {
        // A caller-supplied prefab skips the dictionary lookup; OnCreateSingleCallBack passes the
        // object it was just handed.
        if (null == prefab)
        {
            prefab = GetExistAssetObject(res); 
        }
        // The `as` cast yields null when the asset is not a GameObject.
        GameObject go = prefab as GameObject;
        GameObject obj = null;
        // 暂时跳过池子使用
        if (poolName == "LinkEffect")
        {
            obj = GameObject.Instantiate(go);
            GlobalMethod.EffectShowOrHideByQualityOrLowMemory(obj);
            return obj;
        }

        // 实例化预置体
        NKPoolObject po = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject(poolName, res, go, holdTime, bDontDestroy, type);
        if (po != null)
        {
            return po.m_object;
        }
        return null;
    }

    /// <summary>
    /// 从资源池中堆产生一个物体   获取最底层的Object   (PoolObject)
    /// </summary>
    /// <param name="poolName">资源池名称</param>
    /// <param name="res">资源名称</param>
    /// <param name="holdTime">物体保存时间</param>
    /// <param name="bDontDestroy">默认是否删除，为true时，永久保存</param>
    /// <param name="type">物体保存类型   </param>
    /// <returns></returns>
    public NKPoolObject OnCreateEffectFromPool_GetPoolObj(string poolName, string res, float holdTime, bool bDontDestroy = false, NKPoolObject.PoolHideType type = NKPoolObject.PoolHideType.disable)
    {
        // Same pool path as OnCreateEffectFromPool but with no prefab override and no LinkEffect
        // bypass, and it returns the NKPoolObject wrapper itself.
        Object prefab = GetExistAssetObject(res);
        GameObject go = prefab as GameObject;

        // 实例化预置体
        NKPoolObject po = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject(poolName, res, go, holdTime, bDontDestroy, type);
        return po;
    }

    // 根据资源产生一个要显示的物体  回调函数产生 他人产生
    /// <summary>
    /// 创建一次特效添加到节点上，不会缓存，不在物体池中
    /// </summary>
    /// <param name="res">传入的资源对象的路径</param>
    /// <param name="parent">父节点</param>
    /// <param name="path">需要挂载特效的子节点路径</param>
    /// <param name="x">偏移量x</param>
    /// <param name="y">偏移量y</param>
    /// <param name="z">偏移量z</param>
    /// <param name="recycleTime">回收时间</param>
    /// <param name="callBack">创建object后的回调函数</param>
    /// <param name="isUsePrimaryPos">是否使用创建时的位置，目前在场景里创建特效时使用（不是EffectOwner创建的特效）可以使用。目前不推荐用其他情况</param>
    public void OnCreateSingleEffectOnce(string res, GameObject parent, string path, float x, float y, float z, float recycleTime = 0f, EffectLoadComplete callBack = null, bool isUsePrimaryPos = false)
    {
        Vector3 startPos = new Vector3(x, y, z);
        bool cachePersisent = false;
        // Slots map as parent, path, startPos, recycleTime, isUsePrimaryPos, then an empty pool
        // name; persistent caching stays at its default of off.
        OnRegistCallBack(res, new NKAssetBundleLoadRequest.loadDoneFunc(OnCreateSingleOnceCallBack), cachePersisent, parent, path, startPos, recycleTime, isUsePrimaryPos, string.Empty, callBack);
    }

    /// <summary>
    /// Types in the slots must match the unboxing casts exactly: for example, recycleTime must
    /// arrive as a boxed float such as the default 0f. A boxed int or double in that slot throws
    /// InvalidCastException.
    /// </summary>
    private void OnCreateSingleOnceCallBack(NKAssetBundleLoadRequest assetReq)
    {
        NKEffectLoadRequest effectAssetReq = null;
        if (assetReq is NKEffectLoadRequest)
        {
            effectAssetReq = assetReq as NKEffectLoadRequest;
        }
        else
        {
            // A request of any other type is logged and ignored, so no Complete callback fires for
            // it.
            NKDebugTool.LogError("------- NKEffectLoadMgr :: OnCreateSingleOnceCallBack :: assetReq is Error path  ==  " + assetReq.m_path);
            return;
        }

        Object loadObj = effectAssetReq.m_loadObj;
        if (loadObj != null)
        {
            GameObject parent = effectAssetReq.m_sysUser as GameObject;
            string path = effectAssetReq.m_sysUser1 as string;
            Vector3 v = (Vector3)effectAssetReq.m_sysUser2;
            float recycleTime = (float)effectAssetReq.m_sysUser3;
            bool isPrimaryPos = (bool)effectAssetReq.m_sysUser4;
            string poolName = (string)effectAssetReq.m_sysUser5;
            // The instance is freshly instantiated and not pooled; renaming it to the asset name
            // removes Unity's "(Clone)" suffix.
            GameObject go = GameObject.Instantiate(effectAssetReq.m_loadObj as GameObject);
            if (go != null)
            {
                go.name = effectAssetReq.m_loadObj.name;
                GlobalMethod.EffectShowOrHideByQualityOrLowMemory(go);
                if (null != parent && null != parent.transform)
                {
                    Transform instParent = parent.transform;
                    // An empty path attaches directly to parent; otherwise the first matching
                    // descendant is used, and if none matches instParent is null and the effect
                    // ends up at the scene root.
                    if (!string.IsNullOrEmpty(path))
                    {
                        instParent = FindChildRecursive(parent.transform, path);
                    }
                    // By default the effect snaps to the attach point's origin with identity
                    // rotation, so the x/y/z offset is not applied here. SetParent with
                    // worldPositionStays false keeps the prefab's own local position and rotation
                    // instead.
                    if (!isPrimaryPos)
                    {
                        go.transform.parent = instParent;
                        go.transform.localRotation = Quaternion.identity;
                        go.transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        go.SetActive(true);
                        go.transform.SetParent(instParent, false);
                    }
                    go.SetActive(true);
                }
                else
                {
                    // Without a parent the effect is placed at world (x, y, z), unless the
                    // primary-position flag keeps the prefab's position.
                    if (!isPrimaryPos)
                    {
                        go.transform.position = v;
                    }
                    go.SetActive(true);
                }

                // Complete runs only after placement and activation, receiving the request, the
                // instance and its instance ID.
                if (effectAssetReq.Complete != null)
                {
                    effectAssetReq.Complete(effectAssetReq, go, go.GetInstanceID());
                }
            }
        }
    }

    // 根据资源产生一个要显示的物体  回调函数产生 他人产生
    /// <summary>
    /// 从资源池创建特效添加到节点上，缓存在物体池中。（大部分特效用此接口）
    /// </summary>
    /// <param name="res">传入的资源对象的路径</param>
    /// <param name="parent">父节点</param>
    /// <param name="path">需要挂载特效的子节点路径</param>
    /// <param name="x">偏移量x</param>
    /// <param name="y">偏移量y</param>
    /// <param name="z">偏移量z</param>
    /// <param name="recycleTime">回收时间</param>
    /// <param name="callBack">创建object后的回调函数</param>
    /// <param name="isUsePrimaryPos">是否使用创建时的位置，目前在场景里创建特效时使用（不是EffectOwner创建的特效）可以使用。目前不推荐用其他情况</param>
    public void OnCreateSingleEffect(string res, GameObject parent, string path, float x, float y, float z, float recycleTime = 0f, string poolName = "EffectSingle", EffectLoadComplete callBack = null, bool isUsePrimaryPos = false)
    {
        Vector3 startPos = new Vector3(x, y, z);
        bool cachePersisent = false;
        // Pool names listed in DontUnloadABpoolTypeNameS mark the load for persistent caching; the
        // default pool is "EffectSingle".
        if (TeldeRiaObjectPoolMgr.Instance.DontUnloadABpoolTypeNameS.Contains(poolName))
        {
            cachePersisent = true;
        }
        OnRegistCallBack(res, new NKAssetBundleLoadRequest.loadDoneFunc(OnCreateSingleCallBack), false, parent, path, startPos, recycleTime, isUsePrimaryPos, poolName, callBack, cachePersisent);
    }

    /// <summary>
    /// Unpacks the same six slots as the once-only callback. It differs in three ways: it obtains
    /// the instance from OnCreateEffectFromPool, it moves the effect to the Monster layer, and it
    /// is public.
    /// </summary>
    public void OnCreateSingleCallBack(NKAssetBundleLoadRequest assetReq)
    {
        NKEffectLoadRequest effectAssetReq = null;
        if (assetReq is NKEffectLoadRequest)
        {
            effectAssetReq = assetReq as NKEffectLoadRequest;
        }
        else
        {
            NKDebugTool.LogError("------- NKEffectLoadMgr :: OnCreateSingleOnceCallBack :: assetReq is Error path  ==  " + assetReq.m_path);
            return;
        }
        // Unreachable after the type check above, but it guards the dereference that follows.
        if (effectAssetReq == null)
        {
            return;
        }

        Object loadObj = effectAssetReq.m_loadObj;
        if (loadObj != null)
        {
            GameObject parent = effectAssetReq.m_sysUser as GameObject;
            string path = effectAssetReq.m_sysUser1 as string;
            Vector3 v = (Vector3)effectAssetReq.m_sysUser2;
            float recycleTime = (float)effectAssetReq.m_sysUser3;
            bool isPrimaryPos = (bool)effectAssetReq.m_sysUser4;
            string poolName = (string)effectAssetReq.m_sysUser5;
            bool cachePersisent = false;
            // Persistence is derived again from the pool name, so the pooled object's bDontDestroy
            // matches the caching chosen at registration.
            if (TeldeRiaObjectPoolMgr.Instance.DontUnloadABpoolTypeNameS.Contains(poolName))
            {
                cachePersisent = true;
            }



            // The loaded object is passed as the prefab and recycleTime becomes the pool hold
            // time; with pool name "LinkEffect" this returns a plain unpooled instance.
            GameObject go = OnCreateEffectFromPool(poolName, effectAssetReq.m_path, recycleTime, cachePersisent, NKPoolObject.PoolHideType.disable, loadObj) as GameObject;
            if (go != null)
            {
                if (null != parent && null != parent.transform)
                {
                    Transform instParent = parent.transform;
                    if (!string.IsNullOrEmpty(path))
                    {
                        instParent = FindChildRecursive(parent.transform, path);
                    }
                    if (!isPrimaryPos)
                    {
                        go.transform.parent = instParent;
                        go.transform.localRotation = Quaternion.identity;
                        go.transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        go.SetActive(true);
                        go.transform.SetParent(instParent, false);
                    }
                    go.SetActive(true);
                }
                else
                {
                    if (!isPrimaryPos)
                    {
                        go.transform.position = v;
                    }
                    go.SetActive(true);
                }
                // 将进入怪物物理碰撞层级
                if (go.layer != LayerMask.NameToLayer("Monster"))
                {
                    GameUtility.ReplaceLayerInChildren(go, LayerMask.NameToLayer("Monster"), null);
                }

                if (effectAssetReq.Complete != null)
                {
                    effectAssetReq.Complete(effectAssetReq, go, go.GetInstanceID());
                }
            }
        }
    }

    // 每帧调度执行
    public void Update(){
    }

    // 清理掉数据资源
    public void OnClear(){
    }


    /// <summary>
    /// First tries Transform.Find, which treats bonePath as a slash-separated path relative to this
    /// node. It then searches children depth-first in index order, and the first match wins. For
    /// example, "Hand/Tip" is found under any descendant that has a child Hand with a child Tip,
    /// and with duplicate names the earliest in that order is returned.
    /// </summary>
    public static Transform FindChildRecursive(Transform parent, string bonePath)
    {
        Transform bone = parent.Find(bonePath);
        if (null != bone)
        {
            return bone;
        }
        int childCount = parent.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            bone = FindChildRecursive(parent.GetChild(i), bonePath);
            if (null != bone)
            {
                return bone;
            }
        }
        // Null when no descendant at any depth matches.
        return null;
    }

}
