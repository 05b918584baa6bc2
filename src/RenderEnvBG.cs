/*
 * Pushes background lighting settings into global shader properties and into RenderSettings fog. A
 * static field keeps one instance; a duplicate that wakes later destroys its own GameObject and
 * makes the existing instance reapply. Start, which OnEnable also calls, sets fixed background
 * light globals and then calls Apply. Apply rebuilds the sky matrix from the transform, recomputes
 * the exposure and tint vectors, and uploads them with both cubemaps. Apply runs again on
 * inspector edits, on transform changes seen in Update, and from OnUpdateByTrigger, and it does
 * nothing while the component is disabled.
 */
using UnityEngine;

// always in sync
[ExecuteInEditMode]
public class RenderEnvBG : MonoBehaviour
{
#region Field

    [SerializeField] 
    private Texture diffuseCube;
    [SerializeField] 
    private Texture specularCube;

    /// <summary>
    /// Only the CamExposure setter and the Dirty property write this flag, and this class reads it
    /// only through Dirty.
    /// </summary>
    private bool _dirty;
    /// <summary>
    /// Awake sets this, and OnDestroy clears it only when it still points to this component.
    /// </summary>
    static RenderEnvBG _instance;

    public float 	masterIntensity = 1.0f;
    public float 	diffInt = 6.0f;
    public float 	specInt = 6.0f;
    public float 	skyInt = 6.0f;

    [Range(0.0f, 3.0f)]
    public float 	lightmapInt = 1.0f;
    public Color 	lightmapTint = Color.white;
    [Range(0.0f, 3.0f)]
    public float 	realtimeModInt = 1.0f;
    public Color 	realtimeModColor = Color.white;

    [Range(0.0f, 1.0f)]
    public float 	targetDiffuseInt = 0.5f;

    [SerializeField]
    private float 	camExposure = 1.0f;

    public bool 	fog = true;
    public Color	fogColor = new Color32(84, 74, 72, 255);
    public FogMode 	fogMode = FogMode.Linear;
    public float 	fogDensity = 0.1f;
    public float 	linearFogStart = 20.0f;
    public float 	linearFogEnd = 50.0f;

    Matrix4x4 		cusSkyMatrix = Matrix4x4.identity;
    /// <summary>
    /// Packs the diffuse, specular and lightmap intensities, each times masterIntensity, into x, y
    /// and z, with camExposure in w; ComputeExposureVector fills it.
    /// </summary>
    Vector4			exposures = Vector4.one;
    Vector4			lightmapMod = Vector4.one;
    Vector4			realtimeMod = Vector4.one;
#endregion

#region Property

    public Texture 	DiffuseCube       { get{return diffuseCube;}          set{diffuseCube = value;}}
    public Texture 	SpecularCube      { get{return specularCube;}         set{specularCube = value;}}

    /// <summary>
    /// Setting this does not call Apply, so the new value reaches shaders only on the next Apply.
    /// </summary>
    public float 	CamExposure       { get{return camExposure;}          set{_dirty = true;camExposure = value;}}
    public bool 	Dirty             { get{return _dirty;}               set{_dirty = value;}}
    public Vector4	Exposures         { get{return exposures;}}
    public Vector4	LightmapMod       { get{return lightmapMod;}}
    public Vector4	RealtimeMod       { get{return realtimeMod;}}
#endregion

#region Static methods

    /// <summary>
    /// Reads the rotation part as X from asin(m21), with Y and Z from atan2 pairs; for the identity
    /// matrix the result is (0,0,0).
    /// </summary>
    public static Vector3 GetAngles(Matrix4x4 source)
    {
        float Xrad;
        float Yrad;
        float Zrad = 0.0f;
        Xrad = Mathf.Asin(source.m21);
        if (Xrad < Mathf.PI / 2)
        {
            if (Xrad > -Mathf.PI / 2)
            {
                Zrad = Mathf.Atan2(-source.m01, source.m11);
                Yrad = Mathf.Atan2(-source.m20, source.m22);
            }
            else
            {
                //Non-unique solution
                Zrad = -Mathf.Atan2(-source.m02, source.m00);
                Yrad = 0;
            }
        }
        else
        {
            //Non-unique solution
            Zrad = Mathf.Atan2(source.m02, source.m00);
            Yrad = 0;
        }
        Vector3 Result = new Vector3(Xrad, Yrad, Zrad);
        // Converts radians to degrees, so an X of π/2 becomes 90.
        Result = (180 / Mathf.PI) * Result;
        return Result;
    }
    #endregion

    #region Mono methods

    void Awake()
    {
        if (_instance != null)
        {
            // The duplicate removes its whole GameObject, and the surviving instance then
            // re-uploads so its values stay in the globals.
            DestroyImmediate(gameObject);
            _instance.Apply();
        }
        else
        {
            _instance = this;
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    } 

    void OnEnable()
    {
        // Unity calls OnEnable and then Start, so on first enable this setup runs twice; on a
        // later re-enable it runs once.
        Start();
    }

    void Start()
    {
        Color 	lightColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        Vector4 lightPosition = Vector4.zero;
        Shader.SetGlobalVector("_LightColor_BG", lightColor);
        Shader.SetGlobalVector("_LightPos_BG", lightPosition);
        Vector4	lightAttenuation = Vector4.zero;
        lightAttenuation.x = 12.0f;
        // y holds the reciprocal of x, here 1/12 ≈ 0.083.
        lightAttenuation.y = 1.0f / lightAttenuation.x;
        Shader.SetGlobalVector("_LightAtten_BG", lightAttenuation);

        Apply();
    }

    void Apply()
    {
        if (this.enabled)
        {
            // Scale is forced to one, so only the transform's position and rotation affect the sky
            // lookup.
            cusSkyMatrix.SetTRS(transform.position, transform.rotation, Vector3.one);

            ComputeExposureVector();

            Shader.SetGlobalMatrix ("_SkyMatrix_BG",   cusSkyMatrix);
            Shader.SetGlobalTexture("_DiffCubeIBL_BG", diffuseCube);

            Shader.SetGlobalVector("_LightmapTintColor", lightmapMod);
            Shader.SetGlobalVector("_RealtimeModColor",  realtimeMod);

            Shader.SetGlobalVector ("_ExposureIBL_BG", exposures);
            Shader.SetGlobalTexture("_SpecCubeIBL_BG", specularCube);

            RenderSettings.fog 						= fog;
            RenderSettings.fogMode 					= fogMode;
            RenderSettings.fogColor 				= fogColor;
            RenderSettings.fogStartDistance			= linearFogStart;
            RenderSettings.fogEndDistance 			= linearFogEnd;
        }
    }

    void ComputeExposureVector()
    {
        exposures.x = masterIntensity * diffInt;
        exposures.y = masterIntensity * specInt;
        exposures.z = masterIntensity * lightmapInt;
        exposures.w = camExposure;

        // Multiplying a Color also scales alpha, so white with an intensity of 1.5 gives (1.5,
        // 1.5, 1.5, 1.5).
        lightmapMod  = lightmapTint  * lightmapInt;
        realtimeMod  = realtimeModColor  * realtimeModInt;

        // lightmaps and GBuffer diffuse are modulated with special consideration when _DEBUG_LIGHTMAP is enabled.
        // We need to make sure that the lightmap contribution matches what we expect at half our targeted diffuse intensity so that we can more meaningfully debug light.
        // N.B. This needs to be kept in sync with the shader define!
        if(Shader.IsKeywordEnabled("_DEBUG_LIGHTMAP"))
        {
            // With the default target of 0.5 and a lightmapInt of 1, each component becomes 0.5.
            lightmapMod *= targetDiffuseInt;
        }
    }

    void OnValidate()
    {
        // Required for editor updates
        Apply();
    }

    void Update()
    {
        // Detect Sky Rotation
        if (transform.hasChanged)
        {
            Apply();
            // Unity does not reset hasChanged by itself, so clearing it here makes Apply run once
            // per change instead of every frame.
            transform.hasChanged = false;
        }
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Lets other code force a re-upload after changing public fields at runtime.
    /// </summary>
    public void OnUpdateByTrigger()
    {
        Apply();
    }
    #endregion
}
