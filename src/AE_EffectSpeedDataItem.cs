using System.Xml.Linq;
using TeldeRia.Common.Data;
using UnityEngine;

#region 单个特效连接表

/// <summary>
/// Holds one speed change for the _Animator: a StartTime to EndTime window and the Speed applied
/// within it. It is read from the ID, StartTime, EndTime and Speed attributes.
/// </summary>
[System.Serializable]
public class AE_EffectSpeedDataItem
{
    /// <summary>
    /// 特效控制表ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 影响Unity3D _Animator 动作特效的开始时间段
    /// </summary>
    public int StartTime;
    /// <summary>
    /// 影响Unity3D _Animator 动作特效的结束时间段
    /// </summary>
    public int EndTime;
    /// <summary>
    /// 影响Unity3D _Animator 动作特效的速度
    /// </summary>
    public float Speed;

    public void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        StartTime = GameGlobal.GetXElementAttributeInt(xml, "StartTime");
        EndTime = GameGlobal.GetXElementAttributeInt(xml, "EndTime");
        Speed = GameGlobal.GetXElementAttributeFloat(xml, "Speed");
    }
}

#endregion
