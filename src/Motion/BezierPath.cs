/*
 * Builds a smooth path through a series of points, one cubic Bezier segment per pair of
 * neighbouring points. Init derives the handles at each inner joint from the centres of the two
 * segments that meet there. It also records where each segment starts, as a fraction of the summed
 * straight-line lengths. Calculate maps a global t to a segment through FindCurve and
 * GetCurveWeight, then evaluates that segment with Bezier.Calculate. Progress follows
 * straight-line length, not true curve length.
 */
using System;
using System.Diagnostics;
using UnityEngine;

namespace Motion
{
    /// <summary>
    /// 贝塞尔路径
    /// </summary>
    public class BezierPath : IPath
    {
        // 贝塞尔的四个顶点
        // b c1
        // c2 e
        public struct Curve4
        {
            /// <summary>
            /// Hides the backing fields in the debugger, so only the properties show.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Vector3 _pb;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Vector3 _pe;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private float _d;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Vector3 _c;

            // 控制点1 在起点开始的位置
            public Vector3 c1;
            // 控制点2 在终点附近的位置
            public Vector3 c2;

            // 当前曲线相对起点长度
            public float _lineDistanceFromStartPoint;
            // 当前曲线相对0-1的路程占比
            public float _progress;

            // 曲线的起点
            public Vector3 pb
            {
                get { return _pb; }
                private set { _pb = value; }
            }
            // 曲线的终点
            public Vector3 pe
            {
                get { return _pe; }
                private set { _pe = value; }
            }
            // 起点到终点的距离
            public float lineDistance
            {
                get { return _d; }
                private set { _d = value; }
            }
            // 起点和终点的中心点位置
            public Vector3 center
            {
                get { return _c; }
                private set { _c = value; }
            }
            public void Init(Vector3 _pb, Vector3 _pe)
            {
                pb = _pb;
                pe = _pe;
                lineDistance = (_pe - _pb).magnitude;
                center = (_pb + _pe) * 0.5f;
            }
        }

        // 曲线列表
        private Curve4[] curves;

        public BezierPath()
        { }

        public BezierPath(Vector3[] ps)
        {
            Init(ps);
        }

        //贝塞尔曲线段数
        public int CurvesCount
        {
            get
            {
                return curves != null ? curves.Length : 0;
            }
        }

        // 获取贝塞尔曲线
        public void Init(Vector3[] points)
        {
            if (null == points || points.Length < 2)
            {
                curves = null;
                return;
            }
            // n points give n - 1 segments; fewer than two points leave curves null, and Calculate
            // then returns Vector3.zero.
            this.curves = new Curve4[points.Length - 1];
            float totalLength = 0;
            for (int i = 1; i < points.Length; i++)
            {
                curves[i - 1].Init(points[i - 1], points[i]);
                curves[i - 1]._lineDistanceFromStartPoint = totalLength;
                totalLength += curves[i - 1].lineDistance;
            }

            // The open ends use their own endpoints as handles.
            curves[0].c1 = curves[0].pb;
            curves[curves.Length - 1].c2 = curves[curves.Length - 1].pe;

            // Both handles at a joint lie on one line along dir, which keeps the tangent
            // continuous. Their lengths split dir by segment length: with lengths 2 and 6, the
            // next segment's handle is 0.75·dir and the previous one's is 0.25·dir. The first
            // segment's _progress stays 0.
            for (int i = 1; i < curves.Length; i++)
            {
                // Points (0,0,0), (2,0,0) and (8,0,0) give a total of 8 and a second-segment
                // progress of 0.25.
                curves[i]._progress = curves[i]._lineDistanceFromStartPoint / totalLength;
                Vector3 dir = curves[i].center - curves[i - 1].center;

                float len = 1 / (curves[i].lineDistance + curves[i - 1].lineDistance);
                curves[i].c1 = curves[i].pb + dir * curves[i].lineDistance * len;
                curves[i - 1].c2 = curves[i].pb - dir * curves[i - 1].lineDistance * len;
            }
        }

        // 检查是否合法
        public bool IsValid()
        {
            return null != curves && curves.Length > 0;
        }

        // 根据总体长度，查找当前属于哪条曲线
        private int FindCurve(float t)
        {
            // Returns the last segment whose start is at or below t. With progresses 0 and 0.25, t
            // = 0.5 gives index 1; t above 1 gives the last segment.
            if (t <= 0)
            {
                return 0;
            }

            for (int i = 1; i < curves.Length; i++)
            {
                if (t < curves[i]._progress)
                {
                    return i - 1;
                }
            }
            return curves.Length - 1;
        }

        // 查看曲线权重
        private float GetCurveWeight(int index)
        {
            // The segment's span in global t; the last segment runs up to 1.
            if (index < curves.Length - 1)
            {
                return curves[index + 1]._progress - curves[index]._progress;
            }
            else
            {
                return 1f - curves[index]._progress;
            }
        }

        // 遍历所有的贝塞尔曲线段
        public void ForEachCurves(Action<Curve4> act)
        {
            // Curve4 is a struct, so act receives copies and changes to them do not reach the
            // path.
            for (int i = 0; null != curves && i < curves.Length; i++)
            {
                act(curves[i]);
            }
        }

        // 计算特定t点的位置
        public Vector3 Calculate(float t)
        {
            if (null == this.curves)
            {
                return Vector3.zero;
            }
            //根据总体长度，查找当前属于哪条曲线
            int index = FindCurve(t);

            //查看曲线权重
            float f = GetCurveWeight(index);

            Curve4 curve = curves[index];
            // Rescales t to the segment: t = 0.5 in a segment starting at 0.25 with weight 0.75
            // gives 1/3. Bezier.Calculate clamps values outside 0 to 1 to the segment's ends.
            float v = t - curve._progress;
            return Bezier.Calculate(curve.pb, curve.c1, curve.c2, curve.pe, v / f);
        }
    }
}
