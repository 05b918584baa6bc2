/*
 * Switches UI Graphic materials, either to a shared gray material or to a material the caller
 * supplies, on one Graphic or on a Transform together with its descendants. GetMaterial builds the
 * gray material once from a named shader, and GetGrayMaterial caches it in a static field, so
 * every grayed Graphic shares that one instance. The recursive methods gather Graphics and hand
 * each one to SetGray or SetMaterial.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public static class GraphicMaterialUtilities {

    /// <summary>
    /// Cached result of GetGrayMaterial. It is null until the first gray request and is then reused
    /// by all later calls.
    /// </summary>
    private static Material _grayMaterial;

    public static void SetGray(this Graphic graphic, bool isGray = true)
    {
        // Passing null clears the Graphic's material override. Unity then falls back to the
        // Graphic's default material; it does not restore any custom material that was set
        // earlier.
        var grayMaterial = isGray ? GetGrayMaterial():null;
        graphic.material = grayMaterial;
    }
    /// <summary>
    /// 递归设置图片bgColor和Color总和
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="isGray"></param>
    public static void SetChildGray(this Transform parent, bool isGray=true,bool effectonParent=false)
    {
        NDKSporeMgr.Instance.ProfierBeginSample("SetChildGray");
        if(null == parent)
        {
            NKDebugTool.LogError("the parent is null! please check!");
            return;
        }
        if(effectonParent)
        {
            // Only the Graphics on parent's own GameObject. GetComponentsInChildren below also
            // returns components on the object itself.
            var pGraphics = parent.GetComponents<Graphic>();
            if(null != pGraphics && pGraphics.Length>0)
            {
                Array.ForEach(pGraphics, g =>
                {
                    SetGray(g, isGray);
                });
            }
        }
        // The true argument includes Graphics on inactive objects, so hidden children are switched
        // too and show that state once they are activated.
        var graphics = parent.GetComponentsInChildren<Graphic>(true);
        if (null == graphics || graphics.Length <= 0)
            return;

        Array.ForEach(graphics, g =>
        {
            SetGray(g, isGray);
        });
        NDKSporeMgr.Instance.ProfierEndSample("SetChildGray");
    }

    public static Material LoadMaterial(string path)
    {
        return Resources.Load<Material>(path);
    }

    /// <summary>
    /// 递归设置图片material
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="material"></param>
    public static void SetChildMaterial(Transform parent, Material material, bool effectonParent = false)
    {
        NDKSporeMgr.Instance.ProfierBeginSample("SetChildGray");
        if (null == parent)
        {
            NKDebugTool.LogError("the parent is null! please check!");
            return;
        }
        if (effectonParent)
        {
            var pGraphics = parent.GetComponents<Graphic>();
            if (null != pGraphics && pGraphics.Length > 0)
            {
                Array.ForEach(pGraphics, g =>
                {
                    SetMaterial(g, material);
                });
            }
        }
        var graphics = parent.GetComponentsInChildren<Graphic>(true);
        if (null == graphics || graphics.Length <= 0)
            return;

        Array.ForEach(graphics, g =>
        {
            SetMaterial(g, material);
        });
        NDKSporeMgr.Instance.ProfierEndSample("SetChildGray");
    }

    public static void SetMaterial(Graphic graphic,Material material)
    {
        if(null == graphic)
        {
            NKDebugTool.LogError("the graphics is null");
            return;
        }
        graphic.material = material;
    }

    public static Material GetGrayMaterial()
    {
        if (null == _grayMaterial)
        {
            _grayMaterial = GetMaterial("SelneVo/UI/Default-Gray");
        }
        return _grayMaterial;
    }

    /// <summary>
    /// Creates a new Material on every call; only GetGrayMaterial caches the result. Shader.Find
    /// looks the shader up by its shader name, whatever the parameter is called.
    /// </summary>
    public static Material GetMaterial(string path)
    {
        var shader = Shader.Find(path);
        var mat = new Material(shader);

        return mat;
    }
}
