/*
 * Holds trade-goods price rows and builds the diamond-market list from XML config nodes. In the
 * editor, InitConfigData walks the first node of NodeList and turns each grandchild into a
 * TradeGoodsData whose PropTab1 comes from its parent's BigButton attribute. It appends each row
 * to dizmondMarketList and then drops NodeList. At play time the same method indexes that list by
 * GoodsID into diamondMarketDict. The Find methods query TradeGDatasList with LINQ, first calling
 * DataTableManager.Get<ConfigGoodsType>() when the list is null or empty.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// 当前原始数据来自于 GoodsType.XML
/// 
/// </summary>
public class ConfigTradeGoodsData :ScriptableObject,INodeData<ConfigPublicItem>,IConfigBaseData
{
    /// <summary>
    /// Raw nodes handed in through NodeList. Only element 0 is read, and InitConfigData clears the
    /// array after an editor pass.
    /// </summary>
    public ConfigPublicItem[] _NodeList;
    public string _pathAsset;
    public string CONFIG_TRADEGOODS_FILE = "GoodsType.Xml";
    public string CONFIG_DiamondMarket_FILE = "DiamondMarket.Xml";
    

    public ConfigTradeGoodsData()
    {
        
    }

    /// <summary>
    /// One tradable row. The same shape serves both trade-goods lookups and diamond-market entries.
    /// </summary>
    [Serializable]
    public class TradeGoodsData
    {
        public int ID;  //购买物品的ID
        public int GoodsID; //物品的ID
        /// <summary>
        /// Defaults to -3, so a row that never gets a value matches an occupation query only when
        /// -3 itself is passed.
        /// </summary>
        public int ToOccupation = -3; //购买者职业
        public int PropTab1;    //购买物品类型
        public int PropTab2;    //购买物品子类型
        public int EquipType1;  //装备类型1
        public int EquipType2;  //装备类型2
        public int PropType;    //道具类型
        public int EquipLevel;  //等级
        public int EquipColour; //颜色
        public int ManualInput; //是否当前价格为手动输入
        public string GoodsName = string.Empty; //名称
        public int MinPrice;    //最低销售价格
        public int BasicPrice;  //建议售价
        public int MaxPrice;    //最高销售价格
        public int MaxRaise;    //最大加价
        public int MinRaise;    //最小加价
        public int Float;       //涨落百分比
    }
    /// <summary>
    /// Source for every Find method. Nothing in this class adds to it, so queries see only rows
    /// already placed in it.
    /// </summary>
    public List<TradeGoodsData> TradeGDatasList = new List<TradeGoodsData>();


    /// <summary>
    /// 根据物品 ID 查找 物品交易对象
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public TradeGoodsData FindTradeGoodsDataById(int id)
    {
        TradeGoodsData tData = new TradeGoodsData();
        if (TradeGDatasList == null || TradeGDatasList.Count <= 0)
        {
            DataTableManager.Get<ConfigGoodsType>();
        }
        // Matches on GoodsID, not ID, and returns the first match in list order, or null when none
        // match. When several rows share a GoodsID, FindGoodsDatasByGoodsId returns all of them.
        tData = TradeGDatasList.Where(m => m.GoodsID == id).FirstOrDefault();
        return tData;
    }
    /// <summary>
    /// 根据物品ID 查找 物品交易对象
    /// 可能会存在多个类型的改物品，但是ID是相同的。比如 晶钻
    /// </summary>
    /// <param name="goodsId"></param>
    /// <returns></returns>
    public List<TradeGoodsData> FindGoodsDatasByGoodsId(int goodsId)
    {
        List<TradeGoodsData> tdatasList = null;
        if (TradeGDatasList == null || TradeGDatasList.Count <= 0)
        {
            DataTableManager.Get<ConfigGoodsType>();
        }
        // Returns every row with this GoodsID in list order. An unknown id gives an empty list,
        // not null.
        tdatasList = TradeGDatasList.Where(m => m.GoodsID == goodsId).ToList();
        
        return tdatasList;
    }

    /// <summary>
    /// 根据职业查找
    /// </summary>
    /// <param name="Occupation"></param>
    /// <returns></returns>
    public List<TradeGoodsData> FindTradeGoodsDatasByOccupation(int Occupation)
    {
        List<TradeGoodsData> tdatasList = null;
        if (TradeGDatasList == null || TradeGDatasList.Count <= 0)
        {
            DataTableManager.Get<ConfigGoodsType>();
        }
        // Rows with ToOccupation -1 are included for any argument, so for Occupation 2 the result
        // holds rows marked 2 and rows marked -1, in list order.
        tdatasList = TradeGDatasList.Where(m => m.ToOccupation == Occupation || m.ToOccupation == -1).ToList();
        return tdatasList; ;
    }

    /// <summary>
    /// 利用物品名字（可能是方块汉子）进行搜索
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public List<TradeGoodsData> FindTradeGoodsDataBystring(string value)
    {
        List<TradeGoodsData> tdatasList = null;
        if (TradeGDatasList == null || TradeGDatasList.Count <= 0)
        {
            DataTableManager.Get<ConfigGoodsType>();
        }
        // Each GoodsName is first passed through GameGlobal.GetLang and then searched as a
        // substring with string.IndexOf(string), which compares by the current culture. An empty
        // value gives index 0 for every row and so returns the whole list.
        tdatasList = TradeGDatasList.Where(m => GameGlobal.GetLang(m.GoodsName).IndexOf(value) != -1).ToList();
        return tdatasList;
    }
   

    public bool RuntimeInit
    {
        // Always true; no condition is checked.
        get { return true; }
    }
    

    #region 钻石市场
    /// <summary>
    /// Filled by the editor branch of InitConfigData and read by its play-time branch. Items are
    /// appended, so an earlier list is kept and extended.
    /// </summary>
    public List<TradeGoodsData> dizmondMarketList = new List<TradeGoodsData>();
    public Dictionary<int, TradeGoodsData> playerShopDict = new Dictionary<int, TradeGoodsData>();
    /// <summary>
    /// Keyed by GoodsID. When the list holds the same GoodsID twice, the first row wins because
    /// later ones are skipped.
    /// </summary>
    public Dictionary<int, TradeGoodsData> diamondMarketDict = new Dictionary<int, TradeGoodsData>();
    #endregion 钻石市场

    #region interface
    public ConfigPublicItem[] NodeList
    {
        get
        {
            return this._NodeList;
        }
        set
        {
            this._NodeList = value;
        }
    }

    public string PathAsset
    {
        get
        {
            return this._pathAsset;
        }
        set
        {
            this._pathAsset = value;
        }
    }


    public string PathXML
    {
        // This is the diamond-market file, the same one named in CONFIG_DiamondMarket_FILE.
        get { return "Assets/assetsbundle/config/gameres/Config/DiamondMarket.Xml"; }
    }

    public void InitConfigData()
    {
        //这里是钻石商城的数据
        if (!Application.isPlaying)
        {
            // Without nodes there is nothing to parse. NodeList is set to null after a pass, so a
            // second editor call with no new nodes also ends here.
            if (_NodeList == null || _NodeList.Length == 0)
            {
                return;
            }
            // Only the first root node is read; any further entries in _NodeList are not visited.
            ConfigPublicItem itemNode = _NodeList[0];

            ConfigPublicItem itemTypeNode, childNode;
            //读取子节点
            for (int i = 0; i < itemNode.Child.Length; i++)
            {
                // Children for which getNode reports false are skipped without touching their own
                // children.
                if (itemNode.getNode(i, out itemTypeNode))
                {
                    // The category node's BigButton value is read once and copied into PropTab1 of
                    // each of its child rows.
                    int BigButton = itemTypeNode.GetAttributeValue<int>("BigButton");

                    //遍历节点
                    for (int j = 0; j < itemTypeNode.Child.Length; j++)
                    {
                        ConfigTradeGoodsData.TradeGoodsData tdata = new ConfigTradeGoodsData.TradeGoodsData();
                        childNode = itemTypeNode.Child[j];

                        //都是点券交易
                        //Client 中没有ID,后台才有ID，所以数据需要跟后台保持一致
                        tdata.ID = -1;
                        tdata.GoodsID = childNode.GetAttributeValue<int>("GoodsID");

                        tdata.ToOccupation = childNode.GetAttributeValue<int>("ToOccupation");
                        tdata.PropTab1 = BigButton;
                        tdata.PropTab2 = childNode.GetAttributeValue<int>("PropTab2");
                        tdata.EquipType1 = childNode.GetAttributeValue<int>("EquipType1");
                        tdata.EquipType2 = childNode.GetAttributeValue<int>("EquipType2");
                        tdata.PropType = childNode.GetAttributeValue<int>("PropType");
                        tdata.EquipLevel = childNode.GetAttributeValue<int>("EquipLevel");
                        tdata.EquipColour = childNode.GetAttributeValue<int>("EquipColour");
                        tdata.ManualInput = childNode.GetAttributeValue<int>("ManualInput");
                        tdata.MinPrice = childNode.GetAttributeValue<int>("MinPrice");
                        tdata.BasicPrice = childNode.GetAttributeValue<int>("BasicPrice");
                        tdata.MaxPrice = childNode.GetAttributeValue<int>("MaxPrice");
                        tdata.MaxRaise = childNode.GetAttributeValue<int>("MaxRaise");
                        tdata.MinRaise = childNode.GetAttributeValue<int>("MinRaise");
                        tdata.Float = childNode.GetAttributeValue<int>("Float");
                        // The display name comes from the ColumnName attribute, not from an
                        // attribute called GoodsName.
                        tdata.GoodsName = childNode.GetAttributeValue<string>("ColumnName");

                        dizmondMarketList.Add(tdata);
                    }
                }
            }
            // Clearing the nodes after parsing keeps a repeated call from appending the same nodes
            // to dizmondMarketList a second time.
            NodeList = null;
        }
        else
        {
           

            // At play time nothing is parsed. The dictionary is built only from rows already in
            // dizmondMarketList, such as rows serialized into the asset by the editor branch.
            foreach (ConfigTradeGoodsData.TradeGoodsData m in dizmondMarketList)
            {

                if (!diamondMarketDict.ContainsKey(m.GoodsID))
                {
                    diamondMarketDict.Add(m.GoodsID, m);
                }
            }
            
        }

    }


    #endregion interface

}
