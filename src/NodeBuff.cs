/*
 * One buff definition row: identity and tips, timing as a duration and a tick interval, a value
 * with its value type, removal rules, and display data. CopyFrom overwrites every field from the
 * XML element's attributes, and nothing is derived or validated afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq; 
using TeldeRia.Common.Data;
 

[Serializable]
/// <summary>
/// buff节点
/// </summary>
public class NodeBuff
{
    public int id;
    public string tips;
    public int effectType;
    public long duration;//持续时间
    public long intervalTime;//间隔时间
    public int valueType;
    public float value;
    public string getRemove;//具体怎么消失
    public List<int> getNotExist = new List<int>() ; 
     
    public string other;
    public string buffName;

    public int Effect;
    public int IsDebuff;
    public int IconName;

    /// <summary>
    /// buff死后类型
    /// </summary>
    public string Disappear;

    public string supervalue; //生效系数值

    /// <summary>
    /// Initialized to -1, but CopyFrom always assigns it from the SignDisplayPriority column.
    /// </summary>
    public int SignDisplayPriority = -1;  //信号显示优先级

    public NodeBuff()
    {
    }
    public void CopyFrom(XElement xml)
    {
        id = xml.GetXElementAttributeInt("id");
        effectType = xml.GetXElementAttributeInt("effectType");
        tips = xml.GetXElementAttributeStr("tips");
        duration = xml.GetXElementAttributeLong("duration");
        intervalTime = xml.GetXElementAttributeLong("intervalTime");
        valueType = xml.GetXElementAttributeInt("valueType");
        // value is read with the float helper, so fractional text in the row is kept.
        value = xml.GetXElementAttributeFloat("value");
        getRemove = xml.GetXElementAttributeStr("getRemove");
        // getNotExist is split on ',' into a List<int>, replacing the empty list from the field
        // initializer.
        getNotExist = xml.GetXElementAttributeStrToList("getNotExist", ",");
        other = xml.GetXElementAttributeStr("other");
        // The field buffName is read from the lowercase column "buffname"; XML attribute names are
        // case-sensitive, so the column must keep that spelling.
        buffName = xml.GetXElementAttributeStr("buffname");

        Effect = xml.GetXElementAttributeInt("Effect");
        IsDebuff = xml.GetXElementAttributeInt("IsDebuff");
        IconName = xml.GetXElementAttributeInt("IconName");
        Disappear = xml.GetXElementAttributeStr("Disappear");
        supervalue = xml.GetXElementAttributeStr("supervalue");
        SignDisplayPriority = xml.GetXElementAttributeInt("SignDisplayPriority");
    }
}
