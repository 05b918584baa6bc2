/*
 * In LateUpdate, copies the scene fog colour into the background colour of a Camera on the same
 * GameObject, if there is one.
 */
using UnityEngine;
using Devilian;

namespace Devilian
{
    public class ApplyRenderEnvBG : MonoBehaviour
    {
        private Camera _camera;
        private void OnEnable()
        {
            // The Camera is looked up again on every enable.
            _camera = (Camera)this.GetComponent(typeof(Camera));
        }
        private void LateUpdate()
        {
            if (_camera != null)
            {
                _camera.backgroundColor = RenderSettings.fogColor;
            }
        }
    }
}
