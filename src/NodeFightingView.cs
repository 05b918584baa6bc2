/*
 * One power-rating view row: name, icon and description, a level range MinLv to MaxLv, the line
 * coefficients FightP1 and FightP2, and the jump targets. CopyFrom reads each field from the XML
 * element without deriving anything.
 */
using System;
using UnityEngine;
using System.Xml.Linq;
using TeldeRia.Common.Data;

/// <summary>
/// 战力界面数据
/// </summary>
[Serializable]
public class NodeFightingView
{
    public int ID;
    public int Type;//激活类型
    public string Name;//战力名称
    public string Icon;//战力图标
    public string Desc;//战力描述
    public int MinLv;//等级区间--min
    public int MaxLv;//等级区间--max
    public int FightP1;//战力与等级y=Kx+B的K值
    public int FightP2;//战力与等级y=Kx+B的B值
    public int[] GotoType;//跳转类型   -1 没有跳转  0 九宫格装备 1进阶面板 2坐骑 3宠物 4征战 5魔灵 6翅膀  10技能                        
    public NodeFightingView()
    {
    }
    public void CopyFrom(XElement xml)
    {
        ID = xml.GetXElementAttributeInt("ID");
        Type = xml.GetXElementAttributeInt("Type");
        Name = xml.GetXElementAttributeStr("Name");
        Icon = xml.GetXElementAttributeStr("Icon");
        Desc = xml.GetXElementAttributeStr("Desc");
        MinLv = xml.GetXElementAttributeInt("MinLv");
        MaxLv = xml.GetXElementAttributeInt("MaxLv");
        FightP1 = xml.GetXElementAttributeInt("FightP1");
        FightP2 = xml.GetXElementAttributeInt("FightP2");
        // Read as an int array, so one row can hold several of the jump type codes noted on the
        // field.
        GotoType = xml.GetXElementAttributeIntArray("GotoType");
    }
}
