/*
 * Evaluates Bezier curves in Bernstein form: linear, quadratic (3D and 2D) and cubic overloads.
 * Each returns its first point for t <= 0 and its last for t >= 1, so callers may pass progress
 * that runs past either end. Calculate01 reuses the quadratic form as a 0-to-1 easing curve, which
 * the motion code uses to reshape linear time.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bezier 
{
    public static Vector3 Calculate(Vector3 p0, Vector3 p1, float t)
    {
        Vector3 ret = Vector3.zero;
        if (t <= 0)
        {
            ret = p0;
        }
        else if (t >= 1)
        {
            ret = p1;
        }
        else
        {
            float tt = 1 - t;
            ret = tt * p0 + p1 * t;
        }
        return ret;
    }

    public static Vector3 Calculate(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        Vector3 ret = Vector3.zero;
        if (t <= 0)
        {
            ret = p0;
        }
        else if (t >= 1)
        {
            ret = p2;
        }
        else
        {
            // The quadratic weights (1-t)², 2t(1-t) and t² sum to 1; at t = 0.5 they are 0.25, 0.5
            // and 0.25.
            float tt = 1 - t;
            float ttt = tt * tt;
            float t1t = t * tt;
            float tt1 = t * t;
            ret = p0 * ttt + 2 * t1t * p1 + tt1 * p2;
        }
        return ret;
    }

    public static Vector2 Calculate(Vector2 p0, Vector2 p1, Vector2 p2, float t)
    {
        Vector2 ret = Vector2.zero;
        if (t <= 0)
        {
            ret = p0;
        }
        else if (t >= 1)
        {
            ret = p2;
        }
        else
        {
            float tt = 1 - t;
            float ttt = tt * tt;
            float t1t = t * tt;
            float tt1 = t * t;

            ret = p0 * ttt + 2 * t1t * p1 + tt1 * p2;
        }
        return ret;

    }

    /// <summary>
    /// Eases t along a quadratic curve from (0,0) to (1,1) and returns only its y. The sign of ct
    /// picks the control point. Any positive ct puts it at y 0, which gives t², so t = 0.5 gives
    /// 0.25. A negative ct puts it at y -ct, so ct = -1 and t = 0.5 give 2·0.25·1 + 0.25 = 0.75.
    /// </summary>
    public static float Calculate01(float ct,  float t, Dictionary<float, float> speedTransDic = null)
    {
        if (t <= 0)
        {
            return 0;
        }
        else if (t >= 1)
        {
            return 1;
        }
        if (ct == 0 && speedTransDic == null)
        {
            return t;
        }
        Vector2 p1 = Vector2.zero;
        if (ct > 0)
        {
            p1 = new Vector2(ct, 0);
        }
        else if (ct < 0)
        {
            p1 = new Vector2(0, -ct);
        }
        else
        {
            p1 = Vector2.zero;
        }
        float tt = 1 - t;
        float ttt = tt * tt;
        float t1t = t * tt;
        float tt1 = t * t;

        return (Vector2.zero * ttt + 2 * t1t * p1 + tt1 * Vector2.one).y;
    }


    public static Vector3 Calculate(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        Vector3 ret = Vector3.zero;
        if (t <= 0)
        {
            ret = p0;
        }
        else if (t >= 1)
        {
            ret = p3;
        }
        else
        {
            // The cubic weights are (1-t)³, 3(1-t)²t, 3(1-t)t² and t³; at t = 0.5 they are 0.125,
            // 0.375, 0.375 and 0.125.
            float tt = 1 - t;
            float ttt = tt * tt * tt;
            float t1t = tt * tt * t;
            float t1t1 = t * t * tt;
            float ttt1 = t * t * t;
            ret = p0 * ttt + 3 * t1t * p1 + 3 * t1t1 * p2 + p3 * ttt1;
        }

        return ret;
    }

}
