/*
 * Two row types for the cheat tables, each filled from one XML element. NodeCheats holds a tab
 * entry with its unlock requirements and jump target, and NodeCheatsList holds one item entry of a
 * list. Each type has an empty constructor and a CopyFrom that overwrites every field from the
 * element's attributes, with no checks between fields. Callers construct an object first and then
 * call CopyFrom once per row.
 */
using System;
using System.Xml.Linq; 
using UnityEngine;
using TeldeRia.Common.Data;

/// <summary>
/// 秘籍表
/// </summary>
[Serializable]
public class NodeCheats
{
    public int ID;
    public int TabType;//标签类型  1、变强   2、赚钱   3、活动
    public string Name;
    public string ShortcutButton;//快捷插入按钮  如果不为空则激活
    public string Image;//标签图标
    public int Star;
    public string Depict;
    public int Type;
    public int NeedZhuanSheng;
    public int NeedLevel;
    public int NeedTask;
    public int NeedVIPLevel;
    public string Link;//跳转到哪个界面
    public string GoTo;//如果跳到主界面的Tab则填此列

    public NodeCheats()
    {
    }
    /// <summary>
    /// Attribute names are looked up exactly as written, and XML attribute names are
    /// case-sensitive, so a column renamed in the data no longer reaches its field.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        ID = xml.GetXElementAttributeInt("ID");
        TabType = xml.GetXElementAttributeInt("TabType");
        Name = xml.GetXElementAttributeStr("Name");
        Image = xml.GetXElementAttributeStr("Image");
        ShortcutButton = xml.GetXElementAttributeStr("ShortcutButton");
        Star = xml.GetXElementAttributeInt("Star");
        Depict = xml.GetXElementAttributeStr("Depict");
        Type = xml.GetXElementAttributeInt("Type");
        NeedZhuanSheng = xml.GetXElementAttributeInt("NeedZhuanSheng");
        NeedLevel = xml.GetXElementAttributeInt("NeedLevel");
        NeedTask = xml.GetXElementAttributeInt("NeedTask");
        NeedVIPLevel = xml.GetXElementAttributeInt("NeedVIPLevel");
        Link = xml.GetXElementAttributeStr("Link");
        GoTo = xml.GetXElementAttributeStr("GoTo");
    }
}

/// <summary>
/// 秘籍列表
/// </summary>
[Serializable]
public class NodeCheatsList
{
    public int ID;
    public int Goodsicon;
    public string Goodsname;
    public int shortcut;
    public string OutputID;
    public string shortcut1;//绑钻跳转传参

    public NodeCheatsList()
    {
    }
    public void CopyFrom(XElement xml)
    {
        ID = xml.GetXElementAttributeInt("ID");
        Goodsicon = xml.GetXElementAttributeInt("Goodsicon");
        Goodsname = xml.GetXElementAttributeStr("Goodsname");
        // The int column "shortcut" and the string column "shortcut1" are separate attributes, and
        // neither is derived from the other.
        shortcut = xml.GetXElementAttributeInt("shortcut");
        OutputID = xml.GetXElementAttributeStr("OutputID");
        shortcut1 = xml.GetXElementAttributeStr("shortcut1");
    }
}
