/*
 * Swaps a character's skinned mesh materials for a dissolve material that matches a death effect
 * type, and spawns the matching pooled death effect under its Hiteffect child. Awake snapshots the
 * original materials of the child SkinnedMeshRenderers. PlayEffect then restores them, reuses
 * cached dissolve materials or loads new ones asynchronously, and ResetAtlas puts the originals
 * back. The isplay flag is shared by all of these: it blocks a second PlayEffect until reset, and
 * it makes the load callbacks drop results that arrive after a reset.
 */
using System.Collections.Generic;
using TeldeRia.Client.Kernel;
using UnityEngine;

public class BeStiffRenderer : MonoBehaviour
{
    SkinnedMeshRenderer[] MeshRenderers;

    /// <summary>
    /// Per-renderer dissolve material arrays, built by loadEffectDone for the type stored in
    /// beStiffType.
    /// </summary>
    Dictionary<SkinnedMeshRenderer, Material[]> beStiffMeshDic = null;
    /// <summary>
    /// Material arrays captured in Awake, which ResetAtlas restores from.
    /// </summary>
    Dictionary<SkinnedMeshRenderer, Material[]> orignalMeshDic = null;

    private bool isplay = false;

    private DissolutionEffectType effectType;

    private DissolutionEffectType beStiffType;

    void Awake()
    {
        if (gameObject == null)
        {
            return;
        }
        // Without the includeInactive argument, renderers on inactive children are not captured
        // and are never swapped.
        this.MeshRenderers = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (this.MeshRenderers == null)
        {
            return;
        }
        orignalMeshDic = new Dictionary<SkinnedMeshRenderer, Material[]>();
        for (int i = 0; i < this.MeshRenderers.Length; i++)
        {
            // Renderer.materials hands back this renderer's own material instances, and keeping
            // the array lets ResetAtlas reassign exactly these later.
            orignalMeshDic.Add(this.MeshRenderers[i], this.MeshRenderers[i].materials);
        }
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {
        if (isplay)
        {
            ResetAtlas();
        }
    }

    void Update()
    {
    }

    public void PlayEffect(DissolutionEffectType effectType)
    {
        //如果是低内存, 直接屏蔽掉
        if (TeldeRia.Common.Data.GameGlobal.ISLowMemory)
        {
            return;
        }


        // A running effect must be cleared through ResetAtlas, directly or via OnDisable, before
        // another can start.
        if (isplay)
        {
            return;
        }
        this.effectType = effectType;
        if (orignalMeshDic == null)
        {
            return;
        }
        isplay = true;

        // Light uses no dissolve material, so the originals are put back instead.
        if (effectType == DissolutionEffectType.Light)
        {
            ResetAtlas();
            // ResetAtlas clears isplay, so it is set again to keep the effect marked as running.
            isplay = true;
        }
        else
        {
            // A cached set is reused only when it was built for the same type; switching from Fire
            // to Ice, for example, triggers a fresh load that replaces it.
            if (beStiffMeshDic == null || beStiffType != effectType)
            {
                LoadMaterial();
            }
            else
            {
                // Cached dissolve materials are reused when they were built for the current
                // effectType.
                for (int i = 0; i < this.orignalMeshDic.Count; i++)
                {
                    this.MeshRenderers[i].materials = this.beStiffMeshDic[this.MeshRenderers[i]];
                }
            }
        }
        string path = string.Empty;
        switch (effectType)
        {
            case DissolutionEffectType.Air:
                path = "specialeffect/death_poison_1.unity3d";
                break;
            case DissolutionEffectType.Fire:
                path = "specialeffect/death_fire_1.unity3d";
                break;
            case DissolutionEffectType.Ice:
                path = "specialeffect/death_ice_1.unity3d";
                break;
            case DissolutionEffectType.Light:
                path = "specialeffect/death_naima_1.unity3d";
                break;
        }

        // The pool is asked first, and a null result sends the effect through the asynchronous
        // load below.
        GameObject go = NKEffectLoadMgr.Instance.OnCreateEffectFromPool("HitEffect", path, 3, true, TeldeRia.Common.Resource.NKPoolObject.PoolHideType.disable) as GameObject;//游戏对象, 死亡特效
        if (go != null)
        {
            TeldeRia.Common.GameUtility.ReplaceLayerInChildren(go, LayerMask.NameToLayer("Monster"));
            // The effect is attached at the Hiteffect child found anywhere under this transform;
            // if there is no such child, it is kept inactive.
            Transform parent = TeldeRia.Client.Kernel.GameSystem.FindChildRecursive(transform, "Hiteffect");
            if (parent != null)
            {
                go.transform.SetParent(parent);
                go.transform.position = parent.position;
                go.transform.rotation = Quaternion.identity;
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        }
        else
        {
            // This object is passed as the request user, and loadEffectDone2 gives up if that
            // comes back null.
            NKEffectLoadMgr.Instance.OnRegistCallBack(path, this.loadEffectDone2, false, gameObject, null);
        }
    }

    private void LoadMaterial()
    {
        // Light has no case here, so it never starts a material load.
        switch (this.effectType)
        {
            case DissolutionEffectType.Air:
                TeldeRia.Common.Resource.NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/PoisonSimple.unity3d", loadEffectDone);
                break;
            case DissolutionEffectType.Fire:
                TeldeRia.Common.Resource.NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/FireSimple.unity3d", loadEffectDone);
                break;
            case DissolutionEffectType.Ice:
                TeldeRia.Common.Resource.NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/IceSimple.unity3d", loadEffectDone);
                break;
        }
    }

    public void loadEffectDone2(TeldeRia.Common.Resource.NKAssetBundleLoadRequest req)
    {
        // Loads finishing after ResetAtlas are ignored, so a late effect is not attached to a
        // cleared character.
        if (!isplay)
        {
            return;
        }
        GameObject go = req.m_loadObj as GameObject;
        if (go == null)
        {
            return;
        }
        GameObject refObj = req.m_sysUser as GameObject;
        if (refObj == null)
        {
            return;
        }
        // The loaded prefab goes into the same HitEffect pool, with the same arguments PlayEffect
        // uses for its direct request.
        TeldeRia.Common.Resource.NKPoolObject pool = TeldeRia.Common.Resource.TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("HitEffect", req.m_path, go, 3f, true, TeldeRia.Common.Resource.NKPoolObject.PoolHideType.disable);

        if (pool == null)
        {
            return;
        }
        var go2 = pool.m_object;
        if (go2 == null)
        {
            return;
        }
        TeldeRia.Common.GameUtility.ReplaceLayerInChildren(go2, LayerMask.NameToLayer("Monster"));
        Transform parent = TeldeRia.Client.Kernel.GameSystem.FindChildRecursive(transform, "Hiteffect");
        if (parent != null)
        {
            go2.transform.SetParent(parent);
            go2.transform.position = parent.position;
            go2.transform.rotation = Quaternion.identity;
            go2.SetActive(true);
        }
        else
        {
            go2.SetActive(false);
        }
    }
    public void loadEffectDone(TeldeRia.Common.Resource.NKAssetBundleLoadRequest req)
    {
        // Without this check, a load completing after ResetAtlas would overwrite the restored
        // materials.
        if (!isplay)
        {
            return;
        }
        GameObject beStiff = req.m_loadObj as GameObject;
        GlobalMethod.EffectShowOrHideByQualityOrLowMemory(beStiff);
        MeshRenderer renderer = beStiff.GetComponent<MeshRenderer>();
        if (renderer == null)
        {
            return;
        }
        Material Sbeff = renderer.sharedMaterial;
        if (Sbeff == null)
        {
            return;
        }
        this.beStiffMeshDic = new Dictionary<SkinnedMeshRenderer, Material[]>();
        this.beStiffType = this.effectType;
        for (int i = 0; i < this.MeshRenderers.Length; i++)
        {
            // Each renderer gets as many slots as it currently has, all set to the one loaded
            // shared material; a renderer with three materials gets three copies of that
            // reference.
            Material[] mats = new Material[this.MeshRenderers[i].materials.Length];
            for (int j = 0; j < mats.Length; j++)
            {
                mats[j] = Sbeff;
            }
            this.beStiffMeshDic.Add(this.MeshRenderers[i], mats);
        }

        for (int i = 0; i < this.MeshRenderers.Length; i++)
        {
            this.MeshRenderers[i].materials = this.beStiffMeshDic[this.MeshRenderers[i]];
        }
        if (this.orignalMeshDic == this.beStiffMeshDic)
        {
            Debug.LogError("!@(*#^&(*$&@!(");
        }
    }

    public void ResetAtlas()
    {
        // Cleared first so a pending load callback sees the reset even when no renderers were
        // captured.
        isplay = false;
        if (this.MeshRenderers == null)
        {
            return;
        }
        for (int i = 0; i < this.MeshRenderers.Length; i++)
        {
            this.MeshRenderers[i].materials = this.orignalMeshDic[this.MeshRenderers[i]];
        }
    }

    public Material mat;

    GameObject effect;
}
