/*
 * Sets per-layer culling distances on its own camera at start, or on any camera through the static
 * helper.
 */
using UnityEngine;

public class CameraDistancesMgr : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {

        SetCameraLayerDistance(GetComponent<Camera>(), 100f, true);
	}

    public static void SetCameraLayerDistance(Camera camera, float defaultLayer = 45f, bool enable = true)
    {
        int depth = enable ? 1000 : 99999;
        float[] layerArr = new float[32];
        // The loop starts at 1, so layer 0 stays at 0 and keeps the camera's far clip plane.
        for (int i = 1; i < layerArr.Length; i++)
        {
            layerArr[i] = depth;
        }

        JalraNia.TeldeRiaEngine.TeldeRiaCommon.HardWareQuality.SetCameraQuality(layerArr, enable);
        
        camera.layerCullSpherical = enable;
        camera.layerCullDistances = layerArr;
       
    }

}
