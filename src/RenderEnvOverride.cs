/*
 * Hands a RenderEnvManager's global shader settings to one camera: the manager is made passive and
 * is reapplied just before this object's camera renders.
 */
using UnityEngine;

public class RenderEnvOverride : MonoBehaviour
{
	/// <summary>
	/// ManagerRenderEnv
	/// </summary>
    public RenderEnvManager renderEnv;

    Camera myCam = null;

    void Start()
    {
        myCam = GetComponent<Camera>();

        if (renderEnv != null)
        {
            renderEnv.passive = true;
        }       
    }

    public void MyPreRender(Camera cam)
    {
        // onPreRender fires for every camera, so other cameras are skipped.
        if (cam != myCam) return;
        if (renderEnv != null)
        {
            renderEnv.Apply();
        }
    }

    public void OnEnable()
    {
        Camera.onPreRender += new Camera.CameraCallback(MyPreRender);
    }

    public void OnDisable()
    {
        Camera.onPreRender -= new Camera.CameraCallback(MyPreRender);
    }
}
