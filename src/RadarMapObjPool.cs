/*
 * Wraps a MimeRio ObjectPool as a lazily created singleton that holds minimap icons. The
 * constructor creates the pool root, Spwaner hands out pooled objects, and Recycle resets an
 * icon's graphics and parks it under the root before returning it to the pool.
 */
using MimeRio.ObjectPool;
using TeldeRia.Client.Scene;
using UnityEngine;
using UnityEngine.UI;

public class RadarMapObjPool 
{
    private static RadarMapObjPool s_Instance;
    private Transform _Parent;
    private static int _insNum;
    #region 将要被废弃的代码
    private MimeRio.ObjectPool.ObjectPool _objPool;
    #endregion

    #region 将要被废弃的代码
    private RadarMapObjPool()
    {
        _objPool = new ObjectPool();
        _objPool.InitRoot("RadarMapPool");
        _Parent = _objPool.m_Root;
    }

    #endregion
    public static RadarMapObjPool Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new RadarMapObjPool();
            }
            return s_Instance;
        }
    }
    /// <summary>
    /// Increments a static counter and logs the running total on each call.
    /// </summary>
    public static void Dump()
    {
        _insNum++;
        NKDebugTool.LogError($"Dump _insNum:{_insNum}");
    }
    
    #region 将要被废弃的代码
    public bool Spwaner(out GameObject go)
    {
        return _objPool.Spwaner(out go);
    }

    #endregion
    #region 将要被废弃的代码
    void InitRoot()
    {
        _Parent = new GameObject("RadarMapPool").transform;
        _Parent.SetParent(WorldSystem.Instance.DataObjRoot.transform);
    }

    #endregion

    #region 将要被废弃的代码
    public void Recycle(GameObject obj)
    {

        // Clears the material on every Graphic, including inactive children, so a reused icon
        // starts with the default material.
        Graphic[] AllGraphs = obj.GetComponentsInChildren<Graphic>(true);
        if (null != AllGraphs && AllGraphs.Length > 0)
        {
            foreach (var g in AllGraphs)
            {
                g.material = null;
            }
        }
        // Reparenting under the pool root takes the icon out of the map image's hierarchy.
        obj.transform.SetParent(_Parent);
        _objPool.Recycle(obj);
    }
    #endregion

}
