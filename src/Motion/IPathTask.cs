using System.Collections.Generic;
using UnityEngine;


namespace Motion
{
    /// <summary>
    /// 逻辑转向任务
    /// </summary>
    public interface IPathTask
    {
        /// <summary>
        /// speedtrans is optional and defaults to null; the bool result reports whether Init
        /// succeeded.
        /// </summary>
        bool Init(Vector3[] points, float timelen, float t, List<string> speedtrans = null);
        void UpdatePoints(Vector3[] points);

        /// <summary>
        /// 更新方法
        /// </summary>
        /// <param name="deltaTime">时间一帧时间</param>
        /// <returns>位置</returns>
        Vector3 Update(float deltaTime);
    }

}
