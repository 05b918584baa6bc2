/*
 * Switches the client between three graphics presets and swaps character shaders. SetShaderQuality
 * maps a level to a Unity quality level, a global shader LOD, paired global keywords, per-layer
 * cull distances on the main camera and fog. It then applies a far clip distance from a config
 * table chosen by scene and level. AssignNPC replaces matching material shaders with one of four
 * shaders that GetShader finds lazily from the path table filled by the static constructor. The
 * static level field keeps the last preset, so repeated calls only refresh fog and the clip plane.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Common.Config;
using TeldeRia.Common.Manager;
using TeldeRia.Client.Scene;
using System;
using TeldeRia.Common.Data;

/// <summary>
/// shader质量管理
/// </summary>
public static class ShaderManager
{
    /// <summary>
    /// NPC材质类型
    /// </summary>
    private enum NPCShaderType
    {
        leaderGeo,
        leaderTrans,
        npcGeo,
        npcTrans,
    }
    /// <summary>
    /// shader字典 NPC类型
    /// </summary>
    private static Dictionary<NPCShaderType, Shader> shaderDic = new Dictionary<NPCShaderType, Shader>();

    /// <summary>
    /// Fixed Shader.Find paths for each NPCShaderType; GetShader reads it only when shaderDic has
    /// no entry yet.
    /// </summary>
    private static Dictionary<NPCShaderType, string> shaderPathDic = new Dictionary<NPCShaderType, string>();
    
    static ShaderManager()
    {
        shaderPathDic.Add(NPCShaderType.leaderGeo, "clx/Devilian/Actor");
        shaderPathDic.Add(NPCShaderType.leaderTrans, "clx/Devilian/ActorTransparent2");
        shaderPathDic.Add(NPCShaderType.npcGeo, "Devilian/Actor");
        shaderPathDic.Add(NPCShaderType.npcTrans, "Devilian/ActorCut");
    }

	/// <summary>
	/// 场景雾效
	/// </summary>
	public static bool sceneFog = false;

    /// <summary>
    /// 当前场景质量(-1 表示无效)
    /// </summary>
    public static int level = -1;

    /// <summary>
    /// One entry per Unity layer, handed to the main camera as layerCullDistances; only the
    /// UIForward, Farsprite and stone entries are ever written here.
    /// </summary>
    private static float[] cullDistance = new float[32];

    /// <summary>
    /// 设置引擎LOD
    /// </summary>
    /// <param name="lod"></param>
    private static void SetShaderLOD(int lod)
    {
        // Levels 1 and 2 cap shaders at LOD 400 and level 0 at 200, while "Mobile/Bumped Specular"
        // is given its own cap of 400 at every level.
        Shader.globalMaximumLOD = lod;
        Shader.Find("Mobile/Bumped Specular").maximumLOD = 400;
    }

    /// <summary>
    /// 找到对应NPC类型的shader
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private static Shader GetShader(NPCShaderType type)
    {
        Shader shader = null;
        // The result of the first lookup is stored even when Shader.Find returns null, so later
        // calls return it without searching again; types missing from shaderPathDic return null
        // and are not stored.
        if (!shaderDic.TryGetValue(type, out shader))
        {
            if (shaderPathDic.ContainsKey(type))
            {
                shader = Shader.Find(shaderPathDic[type]);
                shaderDic.Add(type, shader);
            }
        }
        
        return shader;
    }
    
    /// <summary>
    /// 设置Shader质量
    /// </summary>
    /// <param name="lv">0是低档画质，1是中档画质，2是高档画质，-1按高档画质处理。</param>
    public static void SetShaderQuality(int lv)
    {
        if (lv == -1)
        {
            lv = 2; 
        }

        // Only a real change reapplies the whole preset; an unchanged level just refreshes fog, so
        // a new sceneFog value takes effect without resetting quality.
        if (level != lv)
        {
            level = lv;

			// Values other than 0, 1 and 2 match no case: level still stores them and the camera
			// receives whatever distances the previous preset left.
			switch (level)
            {
                case 2:
                UnityEngine.QualitySettings.SetQualityLevel(2, true);
                SetShaderLOD(400);
                    //引擎
                    Shader.EnableKeyword("_HIGHQUALITY_ON");
                    // Disabling the opposite keyword keeps only one of each ON/OFF pair active
                    // globally; levels 1 and 0 do the same with the roles swapped.
                    Shader.DisableKeyword("_HIGHQUALITY_OFF");

                    Shader.EnableKeyword("_HIGH_ON");
                    Shader.DisableKeyword("_HIGH_OFF");
                //大世界距离
                cullDistance[LayerMask.NameToLayer("UIForward")] = 99999;
                // These distances shrink to 2000 at level 1 and 1000 at level 0.
                cullDistance[LayerMask.NameToLayer("Farsprite")] = 99999;
                cullDistance[LayerMask.NameToLayer("stone")] = 99999;
                //雾
                RenderSettings.fog = sceneFog;
                    break;
                // Levels 1 and 0 always turn fog off; only level 2 copies sceneFog, so callers set
                // sceneFog before this call for it to apply.
                case 1:
                    UnityEngine.QualitySettings.SetQualityLevel(1, true);
                    SetShaderLOD(400);
                        //引擎
                        Shader.EnableKeyword("_HIGHQUALITY_OFF");
                    Shader.DisableKeyword("_HIGHQUALITY_ON");

                    Shader.EnableKeyword("_HIGH_OFF");
                    Shader.DisableKeyword("_HIGH_ON");
                    //大世界距离
                    cullDistance[LayerMask.NameToLayer("UIForward")] = 2000;
                    cullDistance[LayerMask.NameToLayer("Farsprite")] = 2000;
                    cullDistance[LayerMask.NameToLayer("stone")] = 2000;
                    //雾
                    RenderSettings.fog = false;
                    break;

                case 0:
                    UnityEngine.QualitySettings.SetQualityLevel(0, true);
                    SetShaderLOD(200);
                    //引擎
                    Shader.EnableKeyword("_HIGHQUALITY_OFF");
                    Shader.DisableKeyword("_HIGHQUALITY_ON");

                    Shader.EnableKeyword("_HIGH_OFF");
                    Shader.DisableKeyword("_HIGH_ON");
                    //大世界距离
                    cullDistance[LayerMask.NameToLayer("UIForward")] = 1000;
                    cullDistance[LayerMask.NameToLayer("Farsprite")] = 1000;
                 cullDistance[LayerMask.NameToLayer("stone")] = 1000;
                //雾
                RenderSettings.fog = false;
                    break;
            }

            GameGlobal.MainCamera.layerCullDistances = cullDistance;
        }
        else
        {
            //雾效特殊设置（上层传入，由设置控制)
            if (level == 2)
                RenderSettings.fog = sceneFog;
            else
                RenderSettings.fog = false;
        }

        //设置裁剪面调整
        ConfigClippingPlanes ccp = DataTableManager.Get<ConfigClippingPlanes>();
        // Runs on every call, changed level or not; if no node matches the current scene ID and
        // level, the far clip plane keeps its previous value.
        ClippingPlaneNode node = ccp.GetClippingPlaneNodeBySceneID(WorldSystem.Instance.SceneID, level);
        if (node != null)
        {
            GameGlobal.MainCamera.farClipPlane = node.CameraClipFar;
        }
    }
    /// <summary>
    /// 分配NPC材质
    /// </summary>
    /// <param name="go"></param>
    /// <param name="layer"></param>
    public static void AssignNPC(GameObject go, int layer)
    {
        //是否主角
        bool leader = false;
        // Objects on the "Leader" layer get the clx leader shaders; everything else gets the NPC
        // ones.
        if (layer == LayerMask.NameToLayer("Leader"))
        {
            leader = true;
        }

        Renderer[] rds = go.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rds)
        {
            // sharedMaterials are material assets that other renderers may also use, so a swapped
            // shader shows on every object sharing that material.
            for (int j = 0; j < r.sharedMaterials.Length; j++)
            {
                NPCShaderType t = NPCShaderType.leaderGeo;
                Material m = r.sharedMaterials[j];
                if (m != null)
                {
                    // The check ignores case: a material named "Hero_Head" maps to leaderTrans on
                    // the leader and npcTrans otherwise; all other materials map to the geo
                    // variants.
                    if (m.name.ToLower().Contains("head"))
                    {
                        if (leader)
                        {
                            t = NPCShaderType.leaderTrans;
                        }
                        else
                        {
                            t = NPCShaderType.npcTrans;
                        }
                    }
                    else
                    {
                        if (leader)
                        {
                            t = NPCShaderType.leaderGeo;
                        }
                        else
                        {
                            t = NPCShaderType.npcGeo;
                        }
                    }
                    // This check is case-sensitive, and materials whose shader name lacks
                    // "Devilian" keep their shader.
                    if (m.shader.name.Contains("Devilian"))
                    {
                        Shader s = GetShader(t);
                        //防止目标shader未设置的情况
                        if (s != null)
                        {
                            m.shader = s;
                        }
                    }
                }
            }
        }
    }
}
