using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;

/// <summary>
/// One feature of the feature-unlock table: what opens it (TriggerCondition with its parameters, e.g. 1 = level
/// TimeParameters2 at rebirth TimeParameters1, 7 = main task TimeParameters1 done), where its icon goes (Order),
/// and whether the unlock is animated (Cartoon). As a comparer it orders rows by trigger, then by its parameters.
/// </summary>
[Serializable]
public class GongnengNoticeItemData : IComparer<GongnengNoticeItemData>
{
    public int ID;
    public string Name;
    public int Order;
    public int Occupation;
    public int TriggerCondition;
    public int TimeParameters1;
    public int TimeParameters2;
    public int Cartoon;
    public int SpecialOpenType;

    [NonSerialized]
    public bool IsOpened;

    public void ParseXml(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        Name = GameGlobal.GetXElementAttributeStr(xml, "Name");
        Order = GameGlobal.GetXElementAttributeInt(xml, "Order");
        Occupation = GameGlobal.GetXElementAttributeInt(xml, "Occupation");
        TriggerCondition = GameGlobal.GetXElementAttributeInt(xml, "TriggerCondition");
        TimeParameters1 = GameGlobal.GetXElementAttributeInt(xml, "TimeParameters1");
        TimeParameters2 = GameGlobal.GetXElementAttributeInt(xml, "TimeParameters2");
        Cartoon = GameGlobal.GetXElementAttributeInt(xml, "Cartoon");
        SpecialOpenType = GameGlobal.GetXElementAttributeInt(xml, "SpecialOpenType");
    }

    public int Compare(GongnengNoticeItemData x, GongnengNoticeItemData y)
    {
        int result = x.TriggerCondition.CompareTo(y.TriggerCondition);
        if (result == 0)
        {
            result = x.TimeParameters1.CompareTo(y.TimeParameters1);
        }
        return result != 0 ? result : x.TimeParameters2.CompareTo(y.TimeParameters2);
    }
}
