using UnityEngine;

namespace TeldeRia.Common.Resource
{
    /// <summary>
    /// Pins a cached model to the local position it was given (e.g. parked out of view), whatever
    /// else moves it, until the component is removed.
    /// </summary>
    public class RoleModelPos : MonoBehaviour
    {
        private Vector3 localPosition;

        public void SetlocalPosition(Vector3 pos)
        {
            localPosition = pos;
            transform.localPosition = pos;
        }

        void LateUpdate()
        {
            transform.localPosition = localPosition;
        }
    }
}
