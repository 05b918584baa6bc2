/*
 * One shop item row: goods ID, names, a first-level tab and its sub-tabs, icon, prices,
 * description, a time limit and per-player buy limits. CopyFrom reads the columns from an XML
 * element, and TabID, Tabname and BuyLimit come back as arrays from the array helpers.
 */
using System;
using UnityEngine;
using System.Xml.Linq;
using TeldeRia.Common.Data;

/// <summary>
/// 商城数据
/// </summary>
[Serializable]
public class NodeMall
{
    public int ID;//商城商品ID
    public int GoodsID;
    public string MallName;//名称
    public string Property;//属性
    public int FirstTabID;//一级标签ID
    public string FirstTabName;//一级标签
    public int[] TabID;//标签ID
    public string[] Tabname;//标签
    public string Ico;//图标
    public int giftswitch;//显示价格
    public int OrigPrice;//原价
    public int Price;//现价
    public int ZhenQi;
    public int SinglePurchase;//单次购买数量
    public int FullPurchase;//全服购买数量
    public string Description;//描述
    public int LimitTime;//剩余时间
    public int[] BuyLimit;//玩家购买限制

    public NodeMall()
    {
    }
    public void CopyFrom(XElement xml)
    {
        ID = xml.GetXElementAttributeInt("ID");
        GoodsID = xml.GetXElementAttributeInt("GoodsID");
        MallName = xml.GetXElementAttributeStr("MallName");
        Property = xml.GetXElementAttributeStr("Property");
        FirstTabID = xml.GetXElementAttributeInt("FirstTabID");
        FirstTabName = xml.GetXElementAttributeStr("FirstTabName");
        TabID = xml.GetXElementAttributeIntArray("TabID");
        Tabname = xml.GetXElementAttributeStrArray("Tabname");
        Ico = xml.GetXElementAttributeStr("Ico");
        // The field giftswitch is read from the capitalized column "Giftswitch"; XML attribute
        // names are case-sensitive, so renaming either side breaks the link.
        giftswitch = xml.GetXElementAttributeInt("Giftswitch");
        OrigPrice = xml.GetXElementAttributeInt("OrigPrice");
        Price = xml.GetXElementAttributeInt("Price");
        Description = xml.GetXElementAttributeStr("Description");
        LimitTime = xml.GetXElementAttributeInt("LimitTime");
        BuyLimit = xml.GetXElementAttributeIntArray("BuyLimit");
    }
}
