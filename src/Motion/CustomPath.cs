/*
 * Turns a list of waypoints into a dense polyline traced by a walker with limited turning. The
 * walker starts at the first point facing along the first leg. Each iteration it turns at most
 * maxDegreesDelta toward the next waypoint and advances step, or jumps straight there once it
 * already faces it. Every position is recorded with its cumulative distance. Calculate then maps t
 * from 0 to 1 onto that distance and interpolates between neighbouring samples.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Motion
{
    /// <summary>
    /// 自定义路径
    /// 穿过所有的点，而不是只逼近
    /// </summary>
    public class CustomPath : IPath
    {
        // 保存路径上的所有点
        private readonly List<Vector3> posList = new List<Vector3>();
        // 累计路程
        private readonly List<float> lenList = new List<float>();

        public CustomPath() {
            // By default the walker moves 0.3 units per step and turns at most 10 degrees per
            // step.
            step = 0.3f;
            maxDegreesDelta = 10f;
        }

        public float step { get; private set; }

        // 每个step的最大转向角度
        public float maxDegreesDelta { get; private set; }

        // 初始化转向和平滑参数
        public void Init(Vector3[] points, float step, float maxDegreesDelta)
        {
            // Sets the parameters before building, because Init(points) reads them.
            this.step = step;
            this.maxDegreesDelta = maxDegreesDelta;
            Init(points);
        }

        // 初始化 计算CustomPath
        // 转向过程中按step逐步逼近下一个路点
        // 这种补偿会导致实际移动的要比 AB间直线距离要多
        public void Init(Vector3[] points)
        {
            // Clearing both lists lets Init rebuild an existing path; null input leaves the path
            // empty, so IsValid is false.
            posList.Clear();
            lenList.Clear();
            if (null == points)
            {
                return;
            }
            if (points.Length == 1)
            {
                posList.Add(points[0]);
                lenList.Add(0);
                return;
            }

            // The loop compares against the squared distance, so no square root is taken per
            // iteration.
            float sqrDis = step * step;
            Vector3 curpos = points[0];

            // 初始朝向为第一段路的方向
            Quaternion rotation = Quaternion.LookRotation(points[1] - points[0]);
            float td = 0;

            posList.Add(curpos);
            lenList.Add(td);

            for (int i = 0; i < points.Length - 1; i++)
            {
                // 下一个路点
                Vector3 nextPos = points[i + 1];
                // 新的方向
                Vector3 forward = nextPos - curpos;
                int c = 0;
                // Stops within one step of the waypoint or after 500 iterations, so the next leg
                // can start up to step short of the previous waypoint.
                while (forward.sqrMagnitude > sqrDis && c++ < 500)
                {
                    // 每次改变方向走一个step
                    Quaternion newRotation = Quaternion.LookRotation(forward);
                    // 旋转到新方向下
                    if (rotation != newRotation)
                    {
                        // 这里step 是个固定值
                        rotation = Quaternion.RotateTowards(rotation, newRotation, maxDegreesDelta);
                        // Sharp corners take several turning steps, and each one adds step to the
                        // distance.
                        curpos += rotation * Vector3.forward * step;
                        // 累计一个旋转曲线
                        td += step;
                    }
                    else
                    {
                        // 方向一致，直接走到下一个路点
                        td += forward.magnitude;
                        // Unity's quaternion equality is approximate, so a nearly aligned heading
                        // counts as aligned and jumps straight to the waypoint.
                        curpos = nextPos;
                    }
                    // 重新计算新方向
                    forward = nextPos - curpos;

                    // 累计每次转向返回的长度值
                    lenList.Add(td);
                    posList.Add(curpos);
                }
            }
        }

        /// <summary>
        /// Returns a new array, so callers cannot change the stored samples.
        /// </summary>
        public Vector3[] GetPositions()
        {
            return posList.ToArray();
        }

        /// <summary>
        /// Also true for a single-point path.
        /// </summary>
        public bool IsValid()
        {
            return posList.Count > 0 && lenList.Count > 0;
        }

        // 根据当前走过的路，计算索引
        private int FindIndex(float length)
        {
            // Scans from the end for the last sample whose cumulative length is below length;
            // returns 0 when there is none.
            for (int i = lenList.Count - 1; i >= 0; i--)
            {
                if (length > lenList[i])
                {
                    // 返回当前lenlist中小于length的索引
                    return i;
                }
            }

            return 0;
        }

        public Vector3 Calculate(float t)
        {
            if (posList.Count == 0)
            {
                return Vector3.zero;
            }
            else if (posList.Count == 1)
            {
                return posList[0];
            }
            if (t <= 0)
            {
                return posList[0];
            }
            else if (t >= 1)
            {
                return posList[posList.Count - 1];
            }

            // With lengths 0, 0.3, 0.6 and 2.0 and t = 0.5, the target is 1.0 and FindIndex gives
            // 2. The result lies (1.0 - 0.6) / 1.4, about 0.29, of the way to sample 3.
            float totalLength = lenList[lenList.Count - 1];
            // 算出当前路程的索引
            float continueLength = totalLength * t;
            int index = FindIndex(continueLength);
            // Keeps the index + 1 reads below inside the list.
            if (index == posList.Count - 1)
            {
                return posList[index];
            }
            float length = continueLength - lenList[index];
            float lineTotalLength = lenList[index + 1] - lenList[index];
            return Vector3.Lerp(posList[index], posList[index + 1], length / lineTotalLength);
        }
    }
}
