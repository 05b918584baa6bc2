/*
 * Loads the popularity-exchange shop config. In the editor it reads a parsed XML tree into
 * serialized lists of exchange items and shop tabs. At play time it indexes the exchange items by
 * ID for lookup. NodeLolipop and NodeLolipopShopTab each fill themselves from one ConfigPublicItem
 * through SetNode, and ConfigLollipopShop.InitConfigData drives both. Play mode indexes only what
 * the editor pass put into DataNodesList, so that pass must have run on the asset before runtime
 * lookups return anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NodeLolipop
{
    public int ID;            //兑换项ID号
    public string Name;            //兑换名称
    public int Tap;        //对应商城标签
    public int GoodsID;    //兑换的商品ID
    public bool IsBinding;    //=0表示不绑定，>0表示绑定
    public int Num;        //兑换的商品数量 
    public int LimitType;        //限制类型，0不限制， 1日限制， 2周限制，3月限制，4历史限制 5活动限制
    public int ExchangeUpLimit;    //兑换次数上限，0表示无限制
    public int Price;        //兑换价格

    public NodeLolipop() { }
    /// <summary>
    /// Reads one exchange-item element. ID, Tab, LimitType, ExchangeUpLimit and Price are read as
    /// ints, and the single Goods attribute fills GoodsID, Num and IsBinding together.
    /// </summary>
    public void SetNode(ConfigPublicItem configPublicItem)
    {
        ID = configPublicItem.GetAttributeValue<int>("ID");
        string good = configPublicItem["Goods"];
        ParseGoodSrc(good);
        Name = configPublicItem["Name"];
        Tap = configPublicItem.GetAttributeValue<int>("Tab");
        LimitType = configPublicItem.GetAttributeValue<int>("LimitType");
        ExchangeUpLimit = configPublicItem.GetAttributeValue<int>("ExchangeUpLimit");
        Price = configPublicItem.GetAttributeValue<int>("Price");
    }

    private void ParseGoodSrc(string goodSrc)
    {
        // Goods has the form "goodsId,count,binding". For "1001,5,1" this gives GoodsID 1001, Num
        // 5 and IsBinding true, and a third field of 0 gives false. Fewer than three fields throw
        // IndexOutOfRangeException, and non-numeric fields throw FormatException.
        string[] param = goodSrc.Split(',');
        GoodsID = Convert.ToInt32(param[0]);
        Num = Convert.ToInt32(param[1]);
        IsBinding = Convert.ToInt32(param[2]) > 0;
    }
}

/// <summary>
/// 商城标签页
/// </summary>
[Serializable]
public class NodeLolipopShopTab
{
    public int ID;            //标签项ID号
    public string TabName;            //标签名
    public int TabID;        //对应商城标签

    public NodeLolipopShopTab() { }
    /// <summary>
    /// Reads one shop-tab element, taking ID and TabID as ints and TabName as the raw attribute
    /// string.
    /// </summary>
    public void SetNode(ConfigPublicItem configPublicItem)
    {
        ID = configPublicItem.GetAttributeValue<int>("ID");
        TabID = configPublicItem.GetAttributeValue<int>("TabID");
        TabName = configPublicItem["TabName"];
    }
}

/// <summary>
/// 人气兑换商店配置
/// </summary>
public class ConfigLollipopShop : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{

    public ConfigPublicItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset = null;

    /// <summary>
    /// ID-to-item index rebuilt from DataNodesList at play time. Unity does not serialize
    /// Dictionary fields, so it stays empty until InitConfigData runs in play mode.
    /// </summary>
    private Dictionary<int, NodeLolipop> DataNodes = new Dictionary<int, NodeLolipop>();

    //兑换列表
    public List<NodeLolipop> DataNodesList = new List<NodeLolipop>();

    //商城标签列表
    public List<NodeLolipopShopTab> DataNodeShopItems = new List<NodeLolipopShopTab>();

    public bool RuntimeInit
    {
        get { return true; }
    }
    /// <summary>
    /// 获取人气兑换项
    /// </summary>
    public NodeLolipop GetLolipopItem(int ID)
    {
        // Returns null when the ID is unknown or the play-mode index has not been built yet.
        NodeLolipop node = null;
        DataNodes.TryGetValue(ID, out node);
        return node;
    }

    public List<NodeLolipop> GetLolipopItemList()
    {
        // Returns the live list, not a copy, so a caller's changes alter the config itself.
        return DataNodesList;
    }

    public List<NodeLolipopShopTab> GetLollipopShopTabList()
    {
        // Also returns the live list held by the asset.
        return DataNodeShopItems;
    }

    #region INodeData
    /// <summary>
    /// 用于从XML初始化时存储的数据
    /// </summary>
    public ConfigPublicItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Bangbang.xml"; }
    }

    /// <summary>
    /// 配置数据路径
    /// </summary>
    public string PathAsset
    {
        get
        {
            return _pathAsset;
        }
        set
        {
            _pathAsset = value;
        }
    }

    public void InitConfigData()
    {
        // Play mode indexes only the serialized exchange items, and a later duplicate ID replaces
        // the earlier one. Shop tabs need no index and are read straight from DataNodeShopItems.
        if (Application.isPlaying)
        {
            for (int i=0; i<DataNodesList.Count; i++)
            {
                DataNodes[DataNodesList[i].ID] = DataNodesList[i];
            }
            NodeList = null;
            return;
        }

        // In editor mode the first element of _NodeList is the XML root, so _NodeList must hold at
        // least one element. Parsed entries are appended to whatever the lists already hold.
        ConfigPublicItem root = _NodeList[0];
        if (root == null)
            return;
        
        //获取人气兑换项列表
        ConfigPublicItem config;
        // A missing Bangbang element, or one without children, leaves the exchange list as it was.
        if (root.getItem("Bangbang", out config) && config.isExistChild)
        {
            for (int i = 0; i < config.Child.Length; i++)
            {
                NodeLolipop node = new NodeLolipop();
                ConfigPublicItem item = config.Child[i];
                node.SetNode(item);
                DataNodesList.Add(node);
            }
        }

        //获取商城标签列表
        if (root.getItem("ShopTab", out config) && config.isExistChild)
        {
            for (int i = 0; i < config.Child.Length; i++)
            {
                ConfigPublicItem item = config.Child[i];
                NodeLolipopShopTab node = new NodeLolipopShopTab();
                node.SetNode(item);
                DataNodeShopItems.Add(node);
            }
        }

        // Releases the raw XML tree once its contents have been copied into the typed lists.
        NodeList = null;
    }
    #endregion
}
