using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

/// <summary>
/// One outfit of the clothes table. RenewOption, Money and ShopRenew list, separated by '|', the renew options
/// (numbered from 1), their prices in diamonds and the mall goods of each option.
/// </summary>
[Serializable]
public class ClothesNode
{
    public int ID;
    public int GoodsId;
    public string RenewOption;
    public int Quality;
    public int Level;
    public int Time;
    public string Money;
    public string Name;
    public string Desc;
    public string Icon;
    public string Model;
    public string ShopRenew;

    [NonSerialized]
    public List<int> RenewOptions;
    [NonSerialized]
    public List<int> DiamondNums;
    [NonSerialized]
    public List<int> ShopRenewIDs;

    /// <summary>
    /// The goods row of this outfit.
    /// </summary>
    public GoodNode GoodData
    {
        get { return DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(GoodsId); }
    }

    /// <summary>
    /// The goods category of this outfit (400 head, 401 body), or -1 when its goods row is missing.
    /// </summary>
    public int Categoriy
    {
        get
        {
            GoodNode good = GoodData;
            return good == null ? -1 : good.Categoriy;
        }
    }

    public void InitConfigItem()
    {
        RenewOptions = Ints(RenewOption);
        DiamondNums = Ints(Money);
        ShopRenewIDs = Ints(ShopRenew);
    }

    public void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        GoodsId = GameGlobal.GetXElementAttributeInt(xml, "GoodsId");
        RenewOption = GameGlobal.GetXElementAttributeStr(xml, "RenewOption");
        Quality = GameGlobal.GetXElementAttributeInt(xml, "Quality");
        Level = GameGlobal.GetXElementAttributeInt(xml, "Level");
        Time = GameGlobal.GetXElementAttributeInt(xml, "Time");
        Money = GameGlobal.GetXElementAttributeStr(xml, "Money");
        Name = GameGlobal.GetXElementAttributeStr(xml, "Name");
        Desc = GameGlobal.GetXElementAttributeStr(xml, "Desc");
        Icon = GameGlobal.GetXElementAttributeStr(xml, "Icon");
        Model = GameGlobal.GetXElementAttributeStr(xml, "Model");
        ShopRenew = GameGlobal.GetXElementAttributeStr(xml, "ShopRenew");
        InitConfigItem();
    }

    private static List<int> Ints(string text)
    {
        return string.IsNullOrEmpty(text) ? new List<int>() : new List<int>(Array.ConvertAll(text.Split('|'), int.Parse));
    }
}
