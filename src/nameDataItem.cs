/*
 * Holds one row of four name-part strings, each copied by CopyFrom from the XML attribute of the
 * same name, with string.Empty passed as the third argument.
 */
using System;
using System.Xml.Linq;
using UnityEngine;
using TeldeRia.Common.Data;

[Serializable]
public class nameDataItem
{
    public string nan;
    public string nv;
    public string xing;
    public string qianzhui;

    public nameDataItem() { }

    public void CopyFrom(XElement xml)
    {
        nan = GameGlobal.GetXElementAttributeStr(xml, "nan", string.Empty, false);
        nv = GameGlobal.GetXElementAttributeStr(xml, "nv", string.Empty, false);
        xing = GameGlobal.GetXElementAttributeStr(xml, "xing", string.Empty, false);
        qianzhui = GameGlobal.GetXElementAttributeStr(xml, "qianzhui", string.Empty, false);
    }

}
