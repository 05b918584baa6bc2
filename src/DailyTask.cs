using TeldeRia.Common.Data;
using System;
using System.Linq.Expressions;
using System.Xml.Linq;

[Serializable]
public class NodeSevenTarget
{
    public int ID;
    public string Desc;
    public int Type;
    public string TypeGoto;
    public int MaxCount;
    public int DayId;
    public int Liveness;
    public string Rewards;
    public int Exp;
    public int Bindgold;
    public int gold;
    public int Crystal;
    public int Diamonds;
    public string Icon;
    public int SortID;
    public NodeSevenTarget()
    {

    }
    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        this.Desc = GameGlobal.GetXElementAttributeStr(xml, "Desc", string.Empty, false);
        this.TypeGoto = GameGlobal.GetXElementAttributeStr(xml, "TypeGoto", string.Empty, false);
        this.Type = GameGlobal.GetXElementAttributeInt(xml, "Type", -1, false);
        this.MaxCount = GameGlobal.GetXElementAttributeInt(xml, "MaxCount", -1, false);
        this.DayId = GameGlobal.GetXElementAttributeInt(xml, "DayId", -1, false);
        this.Liveness = GameGlobal.GetXElementAttributeInt(xml, "Liveness", -1, false);
        // Rewards stays raw text. The fixed currency amounts below are read from their own
        // attributes alongside it.
        this.Rewards = GameGlobal.GetXElementAttributeStr(xml, "Rewards", string.Empty, false);
        this.Exp = GameGlobal.GetXElementAttributeInt(xml, "Exp", -1, false);
        this.Bindgold = GameGlobal.GetXElementAttributeInt(xml, "Bindgold", -1, false);
        // Attribute lookups are case-sensitive, so this reads only the lowercase "gold" attribute.
        this.gold = GameGlobal.GetXElementAttributeInt(xml, "gold", -1, false);
        this.Crystal = GameGlobal.GetXElementAttributeInt(xml, "Crystal", -1, false);
        this.Diamonds = GameGlobal.GetXElementAttributeInt(xml, "Diamonds", -1, false);
        this.Icon = GameGlobal.GetXElementAttributeStr(xml, "Icon", string.Empty, false);
        this.SortID = GameGlobal.GetXElementAttributeInt(xml, "SortID", -1, false);
    }
}


[Serializable]
public class NodeSevenDiamondReward
{
    public int ID;
    public int RewardLevel;
    public int Diamonds;
    public NodeSevenDiamondReward()
    {

    }
    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        this.RewardLevel = GameGlobal.GetXElementAttributeInt(xml, "RewardLevel", -1, false);
        this.Diamonds = GameGlobal.GetXElementAttributeInt(xml, "Diamonds", -1, false);
    }
}


[Serializable]
public class NodeSevenType
{
    public int ID;
    public string Desc;
    public int Minlevel;
    public string Hint;
    public NodeSevenType()
    {

    }
    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        this.Desc = GameGlobal.GetXElementAttributeStr(xml, "Desc", string.Empty, false);
        this.Minlevel = GameGlobal.GetXElementAttributeInt(xml, "Minlevel", -1, false);
        this.Hint = GameGlobal.GetXElementAttributeStr(xml, "Hint", string.Empty, false);
    }
}
