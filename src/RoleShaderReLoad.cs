using UnityEngine;

/// <summary>
/// On a role model shown in a view: its materials take the shaders of this build again by name,
/// since shaders that came with the model's bundle may not work here.
/// </summary>
public class RoleShaderReLoad : MonoBehaviour
{
    void Start()
    {
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material mat in renderer.sharedMaterials)
            {
                if (mat != null && mat.shader != null)
                {
                    Shader shader = Shader.Find(mat.shader.name);
                    if (shader != null)
                    {
                        mat.shader = shader;
                    }
                }
            }
        }
    }
}
