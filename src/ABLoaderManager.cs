/*
 * Creates an empty placeholder GameObject right away and registers an asset bundle load whose
 * completion callback, loadDone, later fills that placeholder. AddLoader packs every option into
 * an ABLoaderData that travels with the load request and comes back in loadDone. loadDone takes
 * the loaded prefab from a pool or instantiates it, then takes one of two paths. If a completion
 * callback was supplied, that callback places the object. Otherwise the object is parented under
 * the placeholder, its layer and shader are adjusted, and loadOK is called. In both paths the
 * placeholder is destroyed if it ends up with no children.
 */
using TeldeRia.Common;
using UnityEngine;

public class ABLoaderManager
{
    /// <summary>
    /// Created on the first read of Instance and reused after that.
    /// </summary>
    private static ABLoaderManager instance = null;

    public ABLoaderManager()
    {

    }

    public static ABLoaderManager Instance
    {
        get
        {
            if (ABLoaderManager.instance == null)
            {
                ABLoaderManager.instance = new ABLoaderManager();
            }
            return ABLoaderManager.instance;
        }
    }

    /// <summary>
    /// Returns the placeholder before the load finishes, so callers can position it now and the
    /// loaded object inherits that placement later.
    /// </summary>
    public GameObject AddLoader(string name, string path, bool toReplaceEffectShader = false, bool AutoDestroySelf = false,
        AssetbundleLoaderComplete Complete = null, string ownerName = null,
        int triggerType = -1, AssetbundleLoaderComplete loadOK = null,
        int layer = -1, float particlescale = 1f,
        bool forceSyncLoad = true, bool isCache = false,
        float localScale = 1f, bool isUsePool = true, bool cachePersit = false)
    {
        GameObject go = new GameObject(name);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        // The scale is uniform: localScale 2 gives (2, 2, 2).
        go.transform.localScale = new Vector3(localScale, localScale, localScale);

        // Passed by ref, so the rewritten path is the one used both for the request and as the
        // pool key in loadDone.
        TeldeRia.Util.GamePathUtility.ConfuseBackString(ref path);
        ABLoaderData abLoaderData = this.getABLoader(path, go, layer, isCache, ownerName,
                    triggerType, particlescale, forceSyncLoad, AutoDestroySelf, toReplaceEffectShader, loadOK, Complete);
        // The ABLoaderData and isUsePool given here are read back in loadDone from m_sysUser and
        // m_sysUser1.
        TeldeRia.Common.Resource.NKAssetBundleLoadMgr.Instance.OnRegistCallBack(path, this.loadDone, abLoaderData,
                    isUsePool, null, null, null, null, true, false, cachePersit);
        return go;
    }

    private ABLoaderData getABLoader(string bundlePath, GameObject obj, int layer, bool isCache, string ownerName,
        int triggerType, float particlescale, bool forceSyncLoad, bool AutoDestroySelf,
        bool toReplaceEffectShader, AssetbundleLoaderComplete loadeOk, AssetbundleLoaderComplete loadeComplete)
    {
        ABLoaderData loader = new ABLoaderData()
        {
            parent = obj,
            ToLayer = layer,
            IsCache = isCache,
            OwnerName = ownerName,
            TriggerType = triggerType,
            ParticleScale = particlescale,
            ForceSyncfLoad = forceSyncLoad,
            AutoDestroySelf = AutoDestroySelf,
            ToReplaceEffectShader = toReplaceEffectShader,
            loaderOK = loadeOk,
            loaderComplete = loadeComplete
        };

        return loader;
    }

    //----------------------------------------------------------------------------
    private void loadDone(TeldeRia.Common.Resource.NKAssetBundleLoadRequest req)
    {
        // With no loaded object, only an error is logged and the placeholder is left in place.
        if (req.m_loadObj == null)
        {
            NKDebugTool.LogError("MonsterLoadDoneCallBack: req.m_loadObj == null named == " + req.m_path);
            return;
        }
        ABLoaderData data = (ABLoaderData)req.m_sysUser;
        bool isUsePool = (bool)req.m_sysUser1;
        GameObject goObj = null;
        if (isUsePool)
        {
            TeldeRia.Common.Resource.NKPoolObject pObj = TeldeRia.Common.Resource.TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject(
                    "CommonObjPool", req.m_path, req.m_loadObj as GameObject, -1f, false, TeldeRia.Common.Resource.NKPoolObject.PoolHideType.disable);
            goObj = pObj.m_object;
            if (goObj == null)
            {
                // No pool object is recorded and no callbacks run, so the placeholder stays.
                return;
            }
            data.poolObject = pObj;
        }
        else
        {
            goObj = GameObject.Instantiate(req.m_loadObj as GameObject);
        }

        if (!string.IsNullOrEmpty(data.OwnerName) || data.TriggerType >= 0)
        {
            TeldeRia.Common.GameUtility.SetEffectManagerParams(goObj, data.OwnerName, data.TriggerType);
        }
        if (data.loaderComplete != null)
        {
            // The callback is responsible for placement. If it moves the object elsewhere or never
            // parents it, the placeholder has zero children and is destroyed below.
            data.loaderComplete(data, goObj);
            if (data.parent != null)
            {
                if (data.parent.transform.childCount == 0)
                {
                    GameObject.Destroy(data.parent);
                }
            }

        }
        else
        {
            bool keepLocalTransform = true;
            Transform goTransform = goObj.transform;
            // The prefab's local values are read before SetParent, which keeps world position by
            // default, and written back afterwards. They then apply relative to the placeholder.
            Vector3 originLocalPos = !keepLocalTransform ? Vector3.zero : goTransform.localPosition;
            Quaternion originLocalRot = !keepLocalTransform ? Quaternion.identity : goTransform.localRotation;
            Vector3 originLocalScale = !keepLocalTransform ? Vector3.one : goTransform.localScale;
            if (data.parent != null)
            {
                goTransform.SetParent(data.parent.transform);
            }
            goTransform.localPosition = originLocalPos;
            goTransform.localRotation = originLocalRot;
            goTransform.localScale = originLocalScale;
            // A negative ToLayer means no layer was requested, so the object takes the parent's
            // layer when a parent exists.
            if (data.ToLayer >= 0)
            {
                TeldeRia.Common.GameUtility.ReplaceLayerInChildren(goObj, data.ToLayer, null);
                // Objects moved to the layer named "UI" are also announced through an event.
                if (LayerMask.LayerToName(data.ToLayer) == "UI")
                {
                    TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish("AddUIEffectOrder", "UIEffect", new object[] { goObj });
                }
            }
            else if (data.parent != null)
            {
                TeldeRia.Common.GameUtility.ReplaceLayerInChildren(goObj, data.parent.layer, null);
            }
            if (data.ToReplaceEffectShader)
            {
                TeldeRia.Common.GameUtility.ReplaceEffectShader(goObj);
            }
            if (data.loaderOK != null)
            {
                data.loaderOK(data, goObj);
            }
            // After loadOK runs, the placeholder is destroyed only if it holds no children, for
            // example when loadOK moved the object out.
            if (data.parent != null)
            {
                if (data.parent.transform.childCount == 0)
                {
                    GameObject.Destroy(data.parent);
                }
            }
        }

    }
}
