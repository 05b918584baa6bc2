// Stand-in for the Unity engine: cameras, renderers and their assets; they hold their settings, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    // Projections computed from the camera's place, field of view and viewport on the screen.
    public sealed class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);
        public static CameraCallback onPreRender;  // nothing renders, so it is never called
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public bool useOcclusionCulling { get; set; } = true;
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public float[] layerCullDistances { get; set; } = new float[32];
        public bool layerCullSpherical { get; set; }

        Rect PixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }
        // Half the view's height and width at one unit of distance (or in world units when orthographic).
        Vector2 HalfExtent
        {
            get
            {
                var p = PixelRect;
                float hy = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                return new Vector2(hy * p.width / Mathf.Max(p.height, 1f), hy);
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var l = transform.InverseTransformPoint(position);
            var p = PixelRect; var e = HalfExtent;
            float d = orthographic ? 1f : l.z;
            return new Vector3(p.x + (l.x / (d * e.x) + 1f) * 0.5f * p.width, p.y + (l.y / (d * e.y) + 1f) * 0.5f * p.height, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = PixelRect; var e = HalfExtent;
            float d = orthographic ? 1f : position.z;
            float x = ((position.x - p.x) / p.width * 2f - 1f) * d * e.x, y = ((position.y - p.y) / p.height * 2f - 1f) * d * e.y;
            return transform.TransformPoint(new Vector3(x, y, position.z));
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
            var o = transform.position;
            return new Ray(o, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - o);
        }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        bool instanced;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }  // no geometry: a point at the object
        public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { sharedMaterials = new[] { value }; } }
        public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); instanced = false; } }
        // As Unity does, the first read gives this renderer its own copies of its materials (a blank one when it has none).
        public Material[] materials
        {
            get
            {
                if (mats.Length == 0) mats = new[] { new Material((Shader)null) };
                if (!instanced) { mats = mats.Select(m => m != null ? new Material(m) : null).ToArray(); instanced = true; }
                return (Material[])mats.Clone();
            }
            set { sharedMaterials = value; }
        }
        public Material material { get { return materials[0]; } set { sharedMaterial = value; } }
        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.props.Clear(); foreach (var p in block.props) dest.props[p.Key] = p.Value; }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { block.props.Clear(); foreach (var p in properties.props) block.props[p.Key] = p.Value; }
    }

    public class MeshRenderer : Renderer { }
    public enum SkinQuality { Auto, Bone1, Bone2, Bone4 }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public SkinQuality quality { get; set; }
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
    public sealed class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }
    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        /// <summary>
        /// mesh and sharedMesh are one field here, so reading mesh hands out the shared mesh
        /// itself, while Unity's mesh getter first gives the filter its own copy.
        /// </summary>
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
    }

    public struct BoneWeight { }

    // Vertex data held in arrays; CombineMeshes joins the parts' arrays in order.
    public sealed class Mesh : Object
    {
        public int subMeshCount { get; set; } = 1;
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        /// <summary>
        /// Every submesh index gives the whole triangle list here, while Unity returns only the
        /// triangles of the given submesh.
        /// </summary>
        public int[] GetTriangles(int submesh) { return triangles; }
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; tangents = new Vector4[0]; boneWeights = new BoneWeight[0]; subMeshCount = 1; }
        /// <summary>
        /// The parts' arrays are joined unmoved, and each part's triangle indices are shifted past
        /// the vertices before it (parts of 3 and 4 vertices: the second part's index 0 becomes 3).
        /// useMatrices and subMeshIndex are ignored here, while Unity takes only the named submesh
        /// of each part and, with useMatrices, moves it by that instance's transform.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var parts = combine.Where(c => c.mesh != null).Select(c => c.mesh).ToArray();
            int start = 0;
            triangles = parts.SelectMany(m => { var t = m.triangles.Select(i => i + start); start += m.vertices.Length; return t.ToArray(); }).ToArray();
            vertices = parts.SelectMany(m => m.vertices).ToArray();
            normals = parts.SelectMany(m => m.normals).ToArray();
            uv = parts.SelectMany(m => m.uv).ToArray();
            uv2 = parts.SelectMany(m => m.uv2).ToArray();
            tangents = parts.SelectMany(m => m.tangents).ToArray();
            boneWeights = parts.SelectMany(m => m.boneWeights).ToArray();
            bindposes = parts.SelectMany(m => m.bindposes).ToArray();
            subMeshCount = mergeSubMeshes ? 1 : Math.Max(1, combine.Length);
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly HashSet<string> keywords = new HashSet<string>();
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        static readonly List<string> ids = new List<string>();

        public static int globalMaximumLOD { get; set; } = int.MaxValue;
        /// <summary>
        /// Always true in this stub, while Unity reports whether the shader can run on the current
        /// graphics hardware.
        /// </summary>
        public bool isSupported { get { return true; } }
        public int maximumLOD { get; set; } = -1;
        // No shader sources ship: each name stands for a blank shader of that name.
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
        /// <summary>
        /// IDs here count up from zero in order of first request, and IdName turns one back into
        /// its name, while Unity's IDs are opaque numbers that stay the same only while the program
        /// runs.
        /// </summary>
        public static int PropertyToID(string name) { int i = ids.IndexOf(name); if (i < 0) { ids.Add(name); i = ids.Count - 1; } return i; }
        internal static string IdName(int id) { return ids[id]; }
        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
        public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
        public static void SetGlobalColor(string name, Color value) { globals[name] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { globals[name] = value; }
        public static void SetGlobalVector(int nameID, Vector4 value) { globals[IdName(nameID)] = value; }
        public static void SetGlobalTexture(string name, Texture value) { globals[name] = value; }
        public static void SetGlobalMatrix(string name, Matrix4x4 value) { globals[name] = value; }
    }

    // A material's properties are kept by name.
    public class Material : Object
    {
        internal Dictionary<string, object> props = new Dictionary<string, object>();

        Material() { }  // a blank placeholder for a material that isn't there
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
        internal override Object CloneAsset() { var m = new Material(this); return m; }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        T Get<T>(string name) { return props.TryGetValue(name, out var v) && v is T t ? t : default(T); }
        /// <summary>
        /// True here only after the property has been set on this material, while Unity answers
        /// whether the material's shader declares it.
        /// </summary>
        public bool HasProperty(string name) { return props.ContainsKey(name); }
        public void SetFloat(string name, float value) { props[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetColor(string name, Color value) { props[name] = value; }
        public Color GetColor(string name) { return Get<Color>(name); }
        public void SetVector(string name, Vector4 value) { props[name] = value; }
        public void SetTexture(string name, Texture value) { props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
        public void SetTextureOffset(string name, Vector2 value) { props[name + "_ST.offset"] = value; }
        public void CopyPropertiesFromMaterial(Material mat) { foreach (var p in mat.props) props[p.Key] = p.Value; }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public void SetFloat(int nameID, float value) { props[Shader.IdName(nameID)] = value; }
        public void SetColor(int nameID, Color value) { props[Shader.IdName(nameID)] = value; }
    }

    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, ETC_RGB4 = 34 }
    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Shadowmap, RGB565, ARGB4444 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class RenderTexture : Texture
    {
        /// <summary>
        /// depth, and the format in the overload below, are dropped here, while Unity keeps both on
        /// the texture.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Both overloads do nothing here, while Unity copies source into dest, through the
        /// material's shader when one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot is dropped here, while Unity stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public enum LightType { Spot, Directional, Point, Area }
    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public float intensity { get; set; } = 1f;
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Material skybox { get; set; }
    }

    public enum ShadowQuality { Disable, HardOnly, All }
    public static class QualitySettings
    {
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        /// <summary>
        /// Does nothing here, while Unity switches to the quality level at that index.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
