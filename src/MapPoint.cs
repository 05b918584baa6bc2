/*
 * Wraps a minimap point view, showing an icon and a text label whose children are found in Awake,
 * and keeps static pools of reusable radar point objects. Get methods hand back a pooled object
 * after reactivating it, or null when the pool is empty, so callers must create a new one in that
 * case. Push methods deactivate an object before it is stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIFramework;

#region HotUpdate

public class MapPoint : BaseView
{
    private UnityEngine.UI.Image image;
    private UnityEngine.UI.Text text;

    public Sprite Img
    {
        set { image.sprite = value; }
        get { return image.sprite; }
    }

    public string Title
    {
        set { text.text = value; }
        get { return text.text; }
    }

    /// <summary>
    /// 任务状态 -1代表可接 0代表忙碌 1代表可提交
    /// </summary>
    public int NPCTaskState { get; set; }

    /// <summary>
    /// Writes to the same Text as Title, so setting Tip replaces the title.
    /// </summary>
    public string Tip
    {
        set { text.text = value; }
        get { return text.text; }
    }

    public double PointWidth { get; set; }

    public double PointHeight { get; set; }

    public int RoleDirection { get; set; }

    void Awake()
    {
        text = transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
        image = transform.Find("Image").GetComponent<UnityEngine.UI.Image>();
    }

    #region RadarMapPoint Cache

    /// <summary>
    /// The 30 is only the starting capacity; the pool itself has no size limit.
    /// </summary>
    private static Queue<GameObject> GRadarMapPointQueue = new Queue<GameObject>(30);

    public static GameObject GetGRadarMapPoint()
    {
        GameObject pointG = null;
        if (GRadarMapPointQueue.Count > 0)
        {
            pointG = GRadarMapPointQueue.Dequeue();
            pointG.SetActive(true);
            return pointG;
        }

        return pointG;
    }

    public static void PushGRadarMapPoint(GameObject radarMapPoint)
    {
        radarMapPoint.SetActive(false);
        GRadarMapPointQueue.Enqueue(radarMapPoint);
    }

    public static void ClearAllCachingMapPoint()
    {
        // Only drops the references; the pooled objects stay in the scene, inactive.
        GRadarMapPointQueue.Clear();
    }

    #endregion

    #region GRadarMapLinePoint Cache

    /// <summary>
    /// GM 雷达地图两个点之间的连线点数量
    /// </summary>
    private const int CashMapLinePointCount = 0;

    private static Queue<GameObject> GRadarMapLinePointQueue = new Queue<GameObject>(CashMapLinePointCount);

    public static GameObject GetGRadarMapLinePoint()
    {
        GameObject pointG = null;
        if (GRadarMapLinePointQueue.Count > 0)
        {
            pointG = GRadarMapLinePointQueue.Dequeue();
            pointG.SetActive(true);
            return pointG;
        }

        return pointG;
    }

    public static void PushGRadarMapLinePoint(GameObject radarMapPoint)
    {
        radarMapPoint.SetActive(false);
        // With the limit at 0 this check always passes, so every pushed line point is destroyed
        // and this queue never holds any objects.
        if (GRadarMapLinePointQueue.Count >= CashMapLinePointCount)
        {
            GameObject.Destroy(radarMapPoint);
        }
        else
        {
            GRadarMapLinePointQueue.Enqueue(radarMapPoint);
        }
    }

    public static void ClearAllCachingMapLinePoint()
    {
        GRadarMapLinePointQueue.Clear();
    }

    #endregion
}

#endregion
