/*
 * Controls the rain look through global shader values and the _RAIN_ON keyword. While raining,
 * each frame redraws a 256x256 ripple texture by blitting the raindrop map through a material with
 * animated time. Apply pushes the inspector values and runs on enable, in OnValidate, when
 * m_Change is set, and from SetRain and OnUpdateByTrigger. When it is raining, Apply also stops
 * scene effects and turns camera rain on through ThunderEffect. A static Instance keeps one live
 * component, and the attribute makes all of this run in the editor too.
 */
using System;
using UnityEngine;
using TeldeRia;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
using TeldeRia.Common.Data;
using TeldeRia.Gameplay.Camera;
[ExecuteInEditMode]
public class RenderNKRain : MonoBehaviour
{
    [SerializeField]
    private Texture m_RaindropMap;
    public Texture RaindropMap
    {
        get
        {
            return m_RaindropMap;
        }
        set
        {
            m_RaindropMap = value;
        }
    }
    [SerializeField]
    private Material m_RaindropMat;
    [Range(0.1f, 3.0f)]
    public float m_TimeMultiply = 1.5f;
    [Range(0, 1.0f)]
    public float m_WaterPower = 0.5f;
    [Range(0.0f, 1.0f)]
    public float _RipplePower = 0.0f;
    [Range(0, 1.0f)]
    public float m_Rain = 1.0f;

    public Color m_Speccolor = new Color(1f, 1f, 1f, 1f);
    public Color m_MainColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    [Range(0, 3.0f)]
    public float m_MainColorModInt = 1.0f;

    [Range(0.01f, 1.0f)]
    public float m_DistortionPower = 0.01f;
    [Range(-1.0f, 1.0f)]
    public float m_DistortionSpeed = 0.01f;
    [Range(0.01f, 16.0f)]
    public float m_RippleDensity = 0.01f;
    public bool m_Raining = false;
    public bool m_Change = false;
    /// <summary>
    /// Per-channel speed factors and phase offsets give four ripple layers that cycle out of step.
    /// </summary>
    Vector4 tMul = new Vector4(1, 0.85f, 0.93f, 1.13f);
    Vector4 tAdd = new Vector4(0, 0.2f, 0.45f, 0.7f);
    RenderTexture m_RaindropGenerated;
    private static RenderNKRain _instance;

    public static RenderNKRain Instance
    {
        get
        {
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }


    void Awake()
    {
        // A duplicate removes its whole GameObject, not just this component.
        if (Instance != null)
            GameObject.Destroy(gameObject);
        else
            Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void OnEnable()
    {
        // Unity calls Start after the first OnEnable as well, so Start runs twice on first
        // activation; the null check below stops a second texture from being made.
        Start();
    }

    void Start()
    {
        if (m_RaindropGenerated == null)
        {
            // 256x256 with a 24-bit depth buffer; Repeat wrap lets the ripples tile.
            m_RaindropGenerated = new RenderTexture(256, 256, 24);
            m_RaindropGenerated.name = "Raindrop";
            m_RaindropGenerated.wrapMode = TextureWrapMode.Repeat;
        }
        Apply();
    }
    void Update()
    {
        // Outside the high-usage tier in a player build, m_Change is not consumed and the ripple
        // texture stops updating.
        if (NKPerformanceControl.PerformanceType == PerformanceTypes.HiUsage || Application.isEditor)
        {
            if (m_Change)
            {
                m_Change = false;
                Apply();
            }
            if (m_Raining && m_RaindropMat != null)
            {
                // With Time.time 2 and multiplier 1.5, x = (2*1+0)*1.5 = 3 and y =
                // (2*0.85+0.2)*1.5 = 2.85, which Frac turns into 0 and 0.85.
                Vector4 t = (Time.time * tMul + tAdd) * m_TimeMultiply;
                t = Frac(t);
                m_RaindropMat.SetVector("_RainTime", t);
                m_RaindropMat.SetFloat("_RainIntensity", m_Rain);
                Graphics.Blit(m_RaindropMap, m_RaindropGenerated, m_RaindropMat);
                Shader.SetGlobalTexture("_RainRippleTex", m_RaindropGenerated);
            }
        }
    }

    Vector4 Frac(Vector4 v)
    {
        // Casting to int truncates toward zero, so the positive inputs used here land in [0, 1).
        return new Vector4(v.x - (int)v.x, v.y - (int)v.y, v.z - (int)v.z, v.w - (int)v.w);
    }

    void Apply(bool apply = false)
    {
        // Every call in this file uses the default, so a disabled component pushes nothing.
        if (enabled || apply)
        {
            Shader.SetGlobalFloat("_RippleDensity", m_RippleDensity);
            Shader.SetGlobalColor("_Speccolor", m_Speccolor);
            // Intensity scales the colour, so white at 2 becomes (2, 2, 2, 2).
            Shader.SetGlobalColor("_RainMainColor", m_MainColor * m_MainColorModInt);
            if (m_Raining)
            {
                Shader.SetGlobalFloat("_RipplePower", _RipplePower);
                Shader.SetGlobalFloat("_WetLevel", m_WaterPower);
                Shader.SetGlobalFloat("_DistortionPower", m_DistortionPower);
                Shader.SetGlobalFloat("_DistortionSpeed", m_DistortionSpeed);
                Shader.EnableKeyword("_RAIN_ON");
                SceneEffectMgr.Instance.StopAllEffects();
                ThunderEffect.Share.CameraRain(true);
            }
            else
            {
                // The rain terms are zeroed rather than left as they were, so surfaces dry out
                // while density and colours stay set.
                Shader.SetGlobalFloat("_RipplePower", 0);
                Shader.SetGlobalFloat("_WetLevel", 0);
                Shader.SetGlobalFloat("_DistortionPower", 0);
                Shader.SetGlobalFloat("_DistortionSpeed", 0);
                Shader.DisableKeyword("_RAIN_ON");
                ThunderEffect.Share.CameraRain(false);
                SceneEffectMgr.Instance.RestartAllEffects();
            }
        }
    }
    public  void SetRain()
    {
        // Clears the raining flag and closes any RainSystem on this object before Apply pushes the
        // dry values.
        m_Raining = false;
        var rain = gameObject.GetComponent<RainSystem>();
        if (null != rain)
        {
            rain.RainClose();
        }
 
        Apply();
    }
    public  void PlayAudio()
    {
        var rain = gameObject.GetComponent<RainSystem>();
        if (null != rain)
        {
            rain.PlayAudio();
        }
    }

    /// <summary>
    /// Runs when inspector values change in the editor, so edits show at once.
    /// </summary>
    void OnValidate()
    {
        Apply();
    }

    public void OnUpdateByTrigger()
    {
        Apply();

    }
   
}
