using UnityEngine;

[ExecuteInEditMode]
public class RenderEnvManager : MonoBehaviour
{
	/// <summary>
    /// Assembly 场景特殊材质 Diffuse Env
    /// </summary>
	[SerializeField]
	Texture diffuseCube;
	public Texture DiffuseCube{
		get{ 
			return this.diffuseCube; 
		}
		set{ 
			this.diffuseCube = value; 
		}
	}
	
    /// <summary>
    /// Assembly 场景特殊材质 Specular Env
    /// </summary>
	[SerializeField]
	Texture specularCube;
	public Texture SpecularCube{
		get{ 
			return this.specularCube; 
		}
		set{ 
			this.specularCube = value; 
		}
	}
	
	/// <summary>
	/// Assembly 场景特殊材质 Diffuse 强度，
	/// </summary>
	[SerializeField]
	float diffInt = 6.0f;
	
	/// <summary>
	/// Assembly 场景特殊材质 Specular 强度，
	/// </summary>
	[SerializeField]
	float specInt = 6.0f;
	
	/// <summary>
	/// Assembly 场景特殊材质 Skybox 强度，
	/// </summary>
	[SerializeField]
	float skyInt = 6.0f;
	
	/// <summary>
	/// Assembly 场景特殊材质 exposure 控制量，
	/// </summary>
	[SerializeField]
	float camExposure = 1.0f;
	
	/// <summary>
	///  Assembly 场景特殊材质 exposure 数值
	/// </summary>
	public  float CamExposure{
		get{ return this.camExposure; }
		set{ 
			_dirty=true;
			this.camExposure = value;
		}
	}
	
    UnityEngine.Matrix4x4 cusSkyMatrix = UnityEngine.Matrix4x4.identity;
    UnityEngine.Vector4 exposures = UnityEngine.Vector4.one;


    /// <summary>
    /// The three ID arrays are filled in Awake, so Apply must not run before Awake has cached the
    /// shader property IDs.
    /// </summary>
    private int[] ID_CustomLightColor = new int[MAX_POINTLIGHT_COUNT];
    private int[] ID_CustomLightPos = new int[MAX_POINTLIGHT_COUNT];
    private int[] ID_CustomLightAtten = new int[MAX_POINTLIGHT_COUNT];

    /// <summary>
    /// Apply writes exactly three lights (ordinals 0 to 2); raising this also needs more proxy
    /// fields and calls in Apply.
    /// </summary>
    public const int MAX_POINTLIGHT_COUNT = 3;
	
	/// <summary>
	/// Assembly 场景特殊材质 Exposure 强度，
	/// </summary>
	[SerializeField]
	float masterIntensity = 1.0f;
	
	/// <summary>
	/// the passive state of this exposure control script
	/// Assembly 场景特殊材质 Exposure 控制脚本是否主动，
	/// </summary>
	public bool isPassive = false;//passive代表这个材质控制类是否能控制材质环境状态，方便联调
	
	/// <summary>
	///  Assembly 场景特殊材质 Exposure 控制脚本的激活状态
	/// </summary>
	public bool passive
	{
		get
		{
			return isPassive;
		}
		set
		{
			isPassive=value;
		}
	}
	/// <summary>
	/// The lightproxy in scene to strenthen specular
    /// Assembly 场景特殊材质 第一个 ，
    /// </summary>
	[SerializeField]
	
	GameObject lightProxy1, lightProxy2, lightProxy3;
	
	/// <summary>
	/// Diffuse Texture Cache.开启高清材质设置的时候自动替换材质采样对应的贴图，
	/// </summary>
	[SerializeField]
    Texture diffuseCubeCache;
	/// <summary>
	/// Specular Texture Cache.开启低端机不进行高清材质设置，使用低清贴图渲染
	/// </summary>
	[SerializeField]
	Texture specularCubeCache;
	
	/// <summary>
	/// Diffuse Texture Cache.场景材质高清贴图访问
	/// </summary>
	public Texture DiffuseCubeCache
	{
		get{ 
			return this.diffuseCubeCache; 
		}
		set{ 
			this.diffuseCubeCache = value; 
		}
	}
	
	/// <summary>
	/// Specular Texture Cache.场景材质低清贴图访问
	/// </summary>
	public Texture SpecularCubeCache
	{
		get{ 
			return this.specularCubeCache; 
		}
		set{ 
			this.specularCubeCache = value; 
		}
	}
    

    bool _dirty = false;
	/// <summary>
	/// 不起作用了。是否脏
	/// </summary>
	public bool Dirty
	{
		get{
			return this._dirty;
		}
		set{
			this._dirty = value;
		}
	}								
   
	
    void Awake()
    {
        for (int i = 0; i < MAX_POINTLIGHT_COUNT; ++i)
        {
            // Shader property names are numbered from 1, so index 0 maps to "CustomLightColor1".
            this.ID_CustomLightColor[i] = Shader.PropertyToID("CustomLightColor" + (i + 1));
            this.ID_CustomLightPos[i] = Shader.PropertyToID("CustomLightPos" + (i + 1));
            this.ID_CustomLightAtten[i] = Shader.PropertyToID("CustomLightAtten" + (i + 1));
        }
    }
    // Use this for initialization
    void Start()
    {
        UpdateInEditor();


        // A passive manager only refreshes its cached matrix and exposures here; whoever owns it
        // must call Apply.
        if (!this.isPassive)
        {
            Apply();
        }       
    }
	
		

	/// <returns>The angles from a tranlation matrix .</returns>
	/// <param name="source">A source matrix .</param>
    public static Vector3 GetAngles(Matrix4x4 source)
    {
    	float pitch, yaw;
        float roll = 0f;
        // Only m21 drives pitch, so when Asin returns about plus or minus 90 degrees roll and yaw
        // cannot be separated and yaw is pinned to 0.
        pitch = Mathf.Asin(source.m21);
        if (pitch < 1.57079637f)
        {
            if (pitch > -1.57079637f)
            {
                roll = Mathf.Atan2(-source.m01, source.m11);
                yaw = Mathf.Atan2(-source.m20, source.m22);
            }
            else
            {
                roll = -Mathf.Atan2(-source.m02, source.m00);
                yaw = 0f;
            }
        }
        else
        {
            roll = Mathf.Atan2(source.m02, source.m00);
            yaw = 0f;
        }

        Vector3 eulerAngles = new Vector3(pitch, yaw, roll);

        // The result is in degrees, with pitch in x, yaw in y and roll in z.
        eulerAngles = UnityEngine.Mathf.Rad2Deg * eulerAngles;

        return eulerAngles;
    }

	/// <summary>
	/// Updates the sky matrix and the exposure vector.
	/// </summary>
    private void UpdateInEditor()
    {
        // The sky matrix takes this object's position and rotation with unit scale, so rotating
        // the GameObject rotates the sky.
        this.cusSkyMatrix.SetTRS(transform.position, transform.rotation, UnityEngine.Vector3.one);
        ComputeExposureVector();
    }

	
	/// <summary>
	/// Sets the shader constants of one custom light.
	/// </summary>
	private void SetCustomLightContants(GameObject lightProxy, int ordinal)
    {
        // Missing proxies or components leave zero vectors, which still overwrite the globals, so
        // a removed light stops showing.
        UnityEngine.Vector4 pointLightColor = UnityEngine.Vector4.zero;
        UnityEngine.Vector4 pointLightPosition = UnityEngine.Vector4.zero;
        UnityEngine.Vector4 pointLightAttenuation = UnityEngine.Vector4.zero;

        if (lightProxy != null)
        {
            CustomLight cl = lightProxy.GetComponent<CustomLight>();
            if (cl != null)
            {
                pointLightColor = cl.color * cl.intensity;
                pointLightPosition = cl.transform.position;
                float denom = cl.far - cl.near;
                // Guards a zero or reversed near/far range, where 1/denom would blow up or flip
                // sign; for example near 2 and far 10 give z = 0.125.
                if (denom < 0.0001f) denom = 1.0f;
                pointLightAttenuation.x = cl.diffuseMod;
                pointLightAttenuation.y = cl.specularMod;
                pointLightAttenuation.z = 1.0f / denom;
                pointLightAttenuation.w = cl.far;
            }
        }

        Shader.SetGlobalVector(this.ID_CustomLightColor[ordinal], pointLightColor);
        Shader.SetGlobalVector(this.ID_CustomLightPos[ordinal], pointLightPosition);
        Shader.SetGlobalVector(this.ID_CustomLightAtten[ordinal], pointLightAttenuation);
    }

	/// <summary>
	/// Applies the env manager.
	/// </summary>
    public void Apply()
    {
        // Globals are shared by every material, so a disabled manager leaves the last written
        // values in place.
        if (!this.enabled) return;
		
        Shader.SetGlobalMatrix("_SkyMatrix", this.cusSkyMatrix);

        // Applies the cached vector; changed intensities take effect only after
        // ComputeExposureVector runs through OnValidate or Start.
        UnityEngine.Vector4 exposures = this.exposures;


        Shader.SetGlobalVector("_ExposureIBL", exposures);

        Shader.DisableKeyword("_HIGHQUALITY_ON");
        Shader.EnableKeyword("_HIGHQUALITY_OFF");


        SetCustomLightContants(this.lightProxy1, 0);
        SetCustomLightContants(this.lightProxy2, 1);
        SetCustomLightContants(this.lightProxy3, 2);



		// Both cache textures must be set to use them; if either is null, both fall back to the
		// regular cubes and sky rotation turns on.
		if(  this.diffuseCubeCache != null && this.specularCubeCache != null)
		{
				Shader.DisableKeyword("_ROTATESKY_ON");
	        	Shader.EnableKeyword("_ROTATESKY_OFF");
				
				Shader.SetGlobalTexture("_DiffCubeIBL",this.diffuseCubeCache);
	       		Shader.SetGlobalTexture("_SpecCubeIBL",this.specularCubeCache);
		}else{
				Shader.DisableKeyword("_ROTATESKY_OFF");
        		Shader.EnableKeyword("_ROTATESKY_ON");
				
				Shader.SetGlobalTexture("_DiffCubeIBL",this.diffuseCube);
        		Shader.SetGlobalTexture("_SpecCubeIBL",this.specularCube);
		}
    }

    void OnValidate() // For the inspector
    {
        UpdateInEditor();

        if (!this.isPassive)
        {
            Apply();
        }
        
    }

    /// <summary>
    /// A non-passive manager rewrites the globals every frame, which would undo any per-camera
    /// override.
    /// </summary>
    void Update()
    {
        if (!this.isPassive)
        {
            Apply();
        }
    	
    }

	/// <summary>
	/// Computes the exposure vector.每次修改参数都会调用这个函数进行参数调整
	/// </summary>
    void ComputeExposureVector()
    {
        this.exposures.x = this.masterIntensity * this.diffInt;
        this.exposures.y = this.masterIntensity * this.specInt;
        // Only the sky term is scaled by camExposure; for example master 1, skyInt 6 and
        // camExposure 0.5 give z = 3 and w = 0.5.
        this.exposures.z = this.masterIntensity * this.skyInt * this.camExposure;
        this.exposures.w = this.camExposure;
    }   
}
