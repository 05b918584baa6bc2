/*
 * Plain data holders for the battle: an occupy point with its map position, scene object and
 * display color, plus shop tab and exchange item rows. Each row type fills itself from one XML
 * element's attributes in GetDataFromXelement and returns itself so it can be chained. Integer
 * attributes that are missing read as -1.
 */
using UnityEngine;
using System.Xml.Linq;
using TeldeRia.Common.Data;

public class AncientOccupyPoint
{
    public int keyID;
    public string name;
    public Vector2 pos;

    public GameObject obj_point;

    /// <summary>
    /// Mid-grey at half alpha until a color is assigned.
    /// </summary>
    public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
}

public class AncientBattleShopTab
{
    public int ID;          //ID:标签ID
    public int TabID;
    public string TabName;  //标签名称

    public AncientBattleShopTab GetDataFromXelement(XElement x)
    {
        ID = GameGlobal.GetXElementAttributeInt(x, "ID", -1);
        TabID = GameGlobal.GetXElementAttributeInt(x, "TabID", -1);
        TabName = GameGlobal.GetXElementAttributeStr(x, "TabName");
        return this;
    }
}

public class AncientBattleExChangeItem
{
    public int id;                //ID
    public int goodid;            //道具ID
    public string Name;           //名称
    public int ExchangeUpLimit;   //限制兑换次数
    public string Detail;         //详细
    public int price;             //价格
    public int[] tabIDs;          //所属分类标签
    public int LimitType;         //限制兑换类型

    public AncientBattleExChangeItem GetDataFromXelement(XElement x)
    {
        id = GameGlobal.GetXElementAttributeInt(x, "ID", -1);
        Name = GameGlobal.GetXElementAttributeStr(x, "Name");
        ExchangeUpLimit = GameGlobal.GetXElementAttributeInt(x, "ExchangeUpLimit", -1);
        Detail = GameGlobal.GetXElementAttributeStr(x, "Detail");
        // goodid is the first comma-separated field of Detail. For example, "1001,5" gives 1001,
        // and a first field that is not an integer makes int.Parse throw.
        goodid = int.Parse(Detail.Split(',')[0]);                //道具
        price = GameGlobal.GetXElementAttributeInt(x, "Price", -1);   //价格
        // TabID is split on "*", so one item can belong to several tabs.
        tabIDs = GameGlobal.GetXElementAttributeIntArray(x, "TabID", "*");    //标签
        LimitType = GameGlobal.GetXElementAttributeInt(x, "LimitType", -1);    //限制类型
        return this;
    }
}
