/*
 * Drives movement along a path over a fixed duration. Init validates the points and builds an
 * optional speed table; each Update then advances elapsed time and asks the path for the position
 * at the resulting progress fraction. Progress is reshaped either by the speed table, which adds
 * extra time per frame, or, without a table, by a Bezier remap using ct. IsValid reports whether
 * the task is still running.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Motion
{
    public class PathTask<T> : IPathTask where T : IPath, new()
    {
        public readonly T path = new T();
        public float timelen;
        public float passtime;
        public List<KeyValuePair<float, float>> lst = new List<KeyValuePair<float, float>>();
        public float changeRate = 0.1f;
        public float ct;
        public float Xishu;

        public bool IsValid
        {
            get
            {
                if (timelen <= 0 || passtime >= timelen) return false;
                return path.IsValid();
            }
        }

        public bool Init(Vector3[] _points, float _timelen, float _t, List<string> speedtrans = null)
        {
            if (_points == null  || _points.Length < 2)
            {
                NKDebugTool.LogError("寻路点只有一个无法构建寻路");
                return false;
            }
            if (_timelen <= 0)
            {
                NKDebugTool.LogError("timelen 小于0了");
                return false;
            }
            path.Init(_points);
            timelen = _timelen;
            ct = _t;
            passtime = 0;
            lst.Clear();
            Xishu = 0;
            if (speedtrans != null && speedtrans.Count > 0)
            {
                lst.Clear();
                Dictionary<float, float> dict = new Dictionary<float, float>();
                for (int i = 0; i < speedtrans.Count; i++)
                {
                    string[] strlist = speedtrans[i].Split(',');
                    // Keys are point indices turned into fractions of the duration: with 5 points,
                    // "2,1.5" becomes key 0.4 with factor 1.5. A repeated key keeps its last
                    // value, and a string without a comma or with a non-number throws.
                    float k = float.Parse(strlist[0]) / _points.Length;
                    float v = float.Parse(strlist[1]);
                    dict[k] = v;
                }
                lst = new List<KeyValuePair<float, float>>(dict);
                lst.Sort((s1, s2) => { return s1.Key.CompareTo(s2.Key); });
                dict.Clear();
            }
            return true;
        }

        public void UpdatePoints(Vector3[] points)
        {
            path.Init(points);
        }

        public Vector3 Update(float deltaTime)
        {
            passtime += deltaTime;
            float passecent = passtime / timelen;
            if (lst.Count > 0)//变速
            {
                // Scans from the largest key down, so the factor comes from the last breakpoint
                // already passed and stays until a later one is reached.
                for (int i = lst.Count - 1; i >= 0; i--)
                {
                    if (passecent >= lst[i].Key)
                    {
                        Xishu = lst[i].Value;
                        break;
                    }
                }
                // The factor adds extra time on top of deltaTime, so factor 0 means normal speed
                // and 1 doubles it. Before the first breakpoint Xishu is 0, as Init leaves it.
                passtime += deltaTime * Xishu;
                passecent = passtime / timelen;
            }
            else if (ct != 0)//变速
            {
                passecent = Bezier.Calculate01(ct, passecent);
            }
            // The fraction is not clamped here and can exceed 1 once passtime passes timelen.
            return path.Calculate(passecent);
        }
    }
}
