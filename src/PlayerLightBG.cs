/*
 * Publishes a single point-style light to all shaders through global properties, in play mode and
 * edit mode. Awake keeps only the first instance. UpdateInEditor derives the combined colour and
 * range scale, and runs only from Start and OnValidate. Apply pushes the values every frame. So
 * colour, intensity or lightFar changed by code at runtime reach shaders only after OnValidate or
 * Start, while transform changes appear every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlayerLightBG : MonoBehaviour
{
    [SerializeField]
    public Color lightColor = new Color(1f, 1f, 1f, 1f);
    [SerializeField]
    public float lightIntensity = 1f;
    [SerializeField]
    public float lightNear = 1f;
    [SerializeField]
    public float lightFar = 6f;
    public Texture2D lightTexture;

    static private PlayerLightBG _instance;

    private Vector4 combinedLight = Vector4.zero;
    private Matrix4x4 lightMatrix = Matrix4x4.identity;
    private Matrix4x4 lightRangeMatrix = Matrix4x4.identity;

    void Awake()
    {
        // A second instance destroys its whole GameObject, not just this component.
        if (_instance != null)
        {
            Destroy(gameObject);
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

    void Start()
    {
        UpdateInEditor();
        Apply();
    }

    void UpdateInEditor()
    {
        combinedLight = lightColor * lightIntensity;

        // lightFar of 0 makes the range infinite.
        float range = 1.0f / lightFar;

        Vector3 scaleVec = new Vector3(range, range, range);

        lightRangeMatrix = Matrix4x4.Scale(scaleVec);

        UpdateLightMatrix();
    }

    void UpdateLightMatrix()
    {
        // The world-to-local transform is scaled by 1/lightFar, so a point at lightFar from the
        // light lies at distance 1 in light space.
        lightMatrix =  lightRangeMatrix * transform.worldToLocalMatrix;
    }

    void Apply()
    {
        if (enabled)
        {
            UpdateLightMatrix();

            // The Vector3 to Vector4 conversion sets w to 0.
            Vector4 lightType = transform.position;

            Shader.SetGlobalVector("_LightColor_BG", combinedLight);
            Shader.SetGlobalVector("_LightPos_BG", lightType);

            Vector4 lightAtten = Vector4.zero;
            lightAtten.x = lightFar;
            // With near 1 and far 6, y = 1/5 = 0.2. Equal near and far give an infinite value.
            lightAtten.y = 1.0f / (lightFar - lightNear);
            Shader.SetGlobalVector("_LightAtten_BG", lightAtten);

            Shader.SetGlobalMatrix("_LightMatrix_BG", lightMatrix);

            Shader.SetGlobalTexture("_LightTexture_BG", lightTexture);
        }
    }

    void OnValidate()
    {
        UpdateInEditor();
        Apply();
    }
    void Update()
    {
        Apply();
    }
}
