/*
 * Path set up from points, checked, then sampled at t.
 */
using UnityEngine;


namespace Motion
{
    /// <summary>
    /// 路径规划
    /// </summary>
    public interface IPath
    {
        void Init(Vector3[] points);
        bool IsValid();
        Vector3 Calculate(float t);
    }
}
