/*
 * Holds one row read by ParseXml from a single XML element: two integer attributes with -1 as
 * default, and the Effect attribute as a float, also with -1 as default.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;

[Serializable]

public class ExtraAgileEffectNode
{
    public int QualityID;
    public int AgileNum;
    public float Effect;

    public void ParseXml(XElement xml)
    {
        QualityID = GameGlobal.GetXElementAttributeInt(xml, "QualityID", -1, false);
        AgileNum = GameGlobal.GetXElementAttributeInt(xml, "AgileNum", -1, false);
        Effect = GameGlobal.GetXElementAttributeFloat(xml, "Effect", -1f, false);
    }
}
