/*
 * Turns the fund activity config into typed lists in the editor, and into lookup dictionaries and
 * display records at play time. In the editor, InitConfigData reads the FundMoney, FundMoneyType
 * and CurrencyExchangeRate groups from the first node of _NodeList, fills GrowthFundMoneyList,
 * GrowthFundMoneyTypeList and FundChannelList, and then drops _NodeList. While playing, it walks
 * those lists to build ID dictionaries, a per-Type grouping of FundMoneyType, and FundDesc and
 * FundItem copies. The Get methods read only those dictionaries and return null when a key is
 * absent. FundMoney and FundMoneyType can be filled from either a ConfigPublicItem or an XElement.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
namespace TeldeRia.Common.Config
{
    /// <summary>
    /// The editor branch and the play branch of InitConfigData share state only through the public
    /// lists, which are filled first and read later.
    /// </summary>
    public class ConfigFund : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
    {
        public ConfigPublicItem[] _NodeList;
        public string FoundXml = "Config/Activity/Fund.xml";
        /// <summary>
        /// Filled in the editor. At play time it is the source for GrowthFundMoneyDict and
        /// FundDescList.
        /// </summary>
        public List<FundMoney> GrowthFundMoneyList = new List<FundMoney>();
        public Dictionary<int, FundMoney> GrowthFundMoneyDict = new Dictionary<int, FundMoney>();
        /// <summary>
        /// Filled in the editor. At play time it is the source for GrowthFundMoneyTypeDict,
        /// FundMoneyByType and FundItemList.
        /// </summary>
        public List<FundMoneyType> GrowthFundMoneyTypeList = new List<FundMoneyType>();
        public Dictionary<int, FundMoneyType> GrowthFundMoneyTypeDict = new Dictionary<int, FundMoneyType>();
        public List<FundChannelItem> FundChannelList = new List<FundChannelItem>();
        public List<FundDesc> FundDescList = new List<FundDesc>();
        public List<FundItem> FundItemList = new List<FundItem>();
        /// <summary>
        /// FundMoneyType entries grouped by their Type, in list order. It is filled only through
        /// AddValueFundMoneyTypeList.
        /// </summary>
        public Dictionary<int, List<FundMoneyType>> FundMoneyByType = new Dictionary<int, List<FundMoneyType>>();
        public bool RuntimeInit
        {
            get { return true; }
        }

        public ConfigPublicItem[] NodeList
        {
            get
            {
                return _NodeList;
            }
            set
            {
                _NodeList = value;
            }
        }

        public string PathXML
        {
            get { return "Assets/assetsbundle/config/gameres/Config/Activity/Fund.xml"; }
        }

        [HideInInspector]
        public String _pathAsset;

        public String PathAsset
        {
            get { return _pathAsset; }
            set { _pathAsset = value; }
        }

        public void InitConfigData()
        {
            if (!Application.isPlaying)
            {
                // Only the first node is read. It must carry the fund groups as named child items.
                ConfigPublicItem FundContorl = _NodeList[0];
                if (FundContorl == null)
                {
                    return;
                }
                ConfigPublicItem configPublicItem;
                // If a group is missing or has no children, its list stays empty and the other
                // groups are still read.
                if (FundContorl.getItem("FundMoney", out configPublicItem) && configPublicItem.isExistChild)
                {
                    FundMoney fundMoney;
                    foreach (ConfigPublicItem item in configPublicItem.Child)
                    {
                        fundMoney = new FundMoney();
                        fundMoney.SetNode(item);

                        GrowthFundMoneyList.Add(fundMoney);
                    }
                }

                if (FundContorl.getItem("FundMoneyType", out configPublicItem) && configPublicItem.isExistChild)
                {
                    FundMoneyType fundMoneyType;
                    foreach (ConfigPublicItem item in configPublicItem.Child)
                    {
                        fundMoneyType = new FundMoneyType();
                        fundMoneyType.SetNode(item);
                        GrowthFundMoneyTypeList.Add(fundMoneyType);
                    }
                }
        
                if (FundContorl.getItem("CurrencyExchangeRate", out configPublicItem) && configPublicItem.isExistChild)
                {
                    FundChannelItem fundChannelItem;
                    foreach (ConfigPublicItem item in configPublicItem.Child)
                    {
                        fundChannelItem = new FundChannelItem();
                        // Channel rows have no model class with a SetNode of their own, so their
                        // three attributes are read inline.
                        fundChannelItem.id = item.GetAttributeValue<int>("ID");
                        fundChannelItem.type = item.GetAttributeValue<int>("Type");
                        fundChannelItem.channel = item.GetAttributeValue<string>("Channel");
                        FundChannelList.Add(fundChannelItem);
                    }
                }
       

                // Done after copying, so the typed lists stand in for the raw nodes from here on.
                _NodeList = null;
            }
            else
            {
                // IDs must be unique in GrowthFundMoneyList, because Dictionary.Add throws on a
                // repeated key.
                foreach (var item in GrowthFundMoneyList)
                {
                    GrowthFundMoneyDict.Add(item.ID, item);
                    FundDesc fundDesc = new FundDesc();
                    fundDesc.Desc = item.Desc;
                    fundDesc.Icon = item.Icon;
                    fundDesc.Tittle = item.Tittle;
                    fundDesc.Name = item.Name;
                    fundDesc.ID = item.ID;
                    fundDesc.Type = item.Type;
                    fundDesc.MinLevel = item.Minlevel;
                    fundDesc.MaxLevel = item.Maxlevel;

                    FundDescList.Add(fundDesc);
                }
                foreach (var item in GrowthFundMoneyTypeList)
                {
                    // Uses the indexer, so a later row with the same ID replaces the earlier one
                    // in the dictionary. Both rows still go into FundMoneyByType and FundItemList.
                    GrowthFundMoneyTypeDict[item.ID] = item;
                    //AddValue
                    AddValueFundMoneyTypeList(item);

                    FundItem fundItem = new FundItem();
                    fundItem.Desc = item.Desc;
                    fundItem.Icon = item.Icon;
                    // Numbers are stored as text for display. For example, Diamond 300 becomes
                    // "300".
                    fundItem.Diamond = item.Diamond.ToString();
                    fundItem.Level = item.Level.ToString();
                    fundItem.Type = item.Type;
                    fundItem.ID = item.ID;

                    FundItemList.Add(fundItem);
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown ID, or when the play-time branch has not run yet.
        /// </summary>
        public FundMoney GetFoundMoneyNode(int ID)
        {
            FundMoney fundMoney = null;
            GrowthFundMoneyDict.TryGetValue(ID, out fundMoney);
            return fundMoney;
        }
        /// <summary>
        /// Returns the list held in FundMoneyByType, not a copy, or null when no entry has that
        /// type.
        /// </summary>
        public List<FundMoneyType> GetFoundMoneyTypeList(int type)
        {
            List<FundMoneyType> fundMoneyTypeList = null;
            FundMoneyByType.TryGetValue(type, out fundMoneyTypeList);
            return fundMoneyTypeList;
        }
        public FundMoneyType GetFoundMoneyTypeNode(int ID)
        {
            FundMoneyType fund = null;
            GrowthFundMoneyTypeDict.TryGetValue(ID, out fund);
            return fund;
        }
        /// <summary>
        /// The first entry of a Type creates that Type's list. Later entries append to it, so for
        /// example two Type 1 rows give a list of two in list order.
        /// </summary>
        public void AddValueFundMoneyTypeList(FundMoneyType fundMoneyType)
        {
            if (FundMoneyByType.ContainsKey(fundMoneyType.Type))
            {
                FundMoneyByType[fundMoneyType.Type].Add(fundMoneyType);
            }
            else
            {
                List<FundMoneyType> list = new List<FundMoneyType>();
                list.Add(fundMoneyType);
                FundMoneyByType.Add(fundMoneyType.Type, list);
            }
        }
    }
}

/// <summary>
/// One purchasable fund. Its ID keys GrowthFundMoneyDict.
/// </summary>
[Serializable]
public class FundMoney
{
    public int ID;
    public int Type;
    public string Name;
    public int CostMoney;
    public int Minlevel;
    public int Maxlevel;
    public int BackDiamond;
    public int Add_diamond_type;
    public string Desc;
    public string Tittle;
    public string Icon;
    public string BuyConditionDesc;

    /// <summary>
    /// Numeric values come from GetAttributeValue&lt;int&gt;, and text values come from the item
    /// indexer.
    /// </summary>
    public void SetNode(ConfigPublicItem configPublicItem)
    {
        this.ID = configPublicItem.GetAttributeValue<int>("ID");
        this.Type = configPublicItem.GetAttributeValue<int>("Type");
        this.Name = configPublicItem["Name"];
        this.CostMoney = configPublicItem.GetAttributeValue<int>("CostMoney");
        this.Minlevel = configPublicItem.GetAttributeValue<int>("Minlevel");
        this.Maxlevel = configPublicItem.GetAttributeValue<int>("Maxlevel");
        this.BackDiamond = configPublicItem.GetAttributeValue<int>("BackDiamond");
        this.Add_diamond_type = configPublicItem.GetAttributeValue<int>("Add_diamond_type");
        this.Desc = configPublicItem["Desc"];
        this.Tittle = configPublicItem["Tittle"];
        this.Icon = configPublicItem["Icon"];
        this.BuyConditionDesc = configPublicItem["BuyConditionDesc"];
    }

    /// <summary>
    /// XML variant of SetNode. Missing numbers become -1 and missing text becomes empty.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        //ID
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        //Type
        this.Type = GameGlobal.GetXElementAttributeInt(xml, "Type", -1);
        //Name
        this.Name = GameGlobal.GetXElementAttributeStr(xml, "Name", string.Empty);
        //CostMoney
        this.CostMoney = GameGlobal.GetXElementAttributeInt(xml, "CostMoney", -1);
        //Minlevel
        this.Minlevel = GameGlobal.GetXElementAttributeInt(xml, "Minlevel", -1);
        //Maxlevel
        this.Maxlevel = GameGlobal.GetXElementAttributeInt(xml, "Maxlevel", -1);
        //BackDiamond
        this.BackDiamond = GameGlobal.GetXElementAttributeInt(xml, "BackDiamond", -1);
        //Add_diamond_type
        this.Add_diamond_type = GameGlobal.GetXElementAttributeInt(xml, "Add_diamond_type", -1);
        //Desc
        this.Desc = GameGlobal.GetXElementAttributeStr(xml, "Desc", string.Empty);
        //Tittle
        this.Tittle = GameGlobal.GetXElementAttributeStr(xml, "Tittle", string.Empty);
        //Icon
        this.Icon = GameGlobal.GetXElementAttributeStr(xml, "Icon", string.Empty);

        //BuyConditionDesc
        this.BuyConditionDesc = GameGlobal.GetXElementAttributeStr(xml, "BuyConditionDesc", string.Empty);
    }
}

/// <summary>
/// One reward step within a fund type. Icon and Atlas come from a single combined attribute.
/// </summary>
[Serializable]
public class FundMoneyType
{
    public int ID;
    public int Type;
    public int Level;
    public int Diamond;
    public string Icon;
    public string Atlas;
    public string Desc;
    public bool IsEffect;

    public void SetNode(ConfigPublicItem configPublicItem)
    {
        this.ID = configPublicItem.GetAttributeValue<int>("ID");
        this.Type = configPublicItem.GetAttributeValue<int>("Type");
        this.Level = configPublicItem.GetAttributeValue<int>("Level");
        this.Diamond = configPublicItem.GetAttributeValue<int>("Diamond");
        string icon = configPublicItem["Icon"];
        // Any value other than "0" counts as true.
        this.IsEffect = configPublicItem["IsEffect"] != "0" ? true : false;
        this.Desc = configPublicItem["Desc"];
        
        // Runs after ID is set, so an error logged for a malformed icon names the right row.
        ParseIcon(icon);
    }

    /// <summary>
    /// XML variant of SetNode. Here a missing IsEffect attribute defaults to an empty string, which
    /// is not "0", so it yields true.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        //ID
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        //Type
        this.Type = GameGlobal.GetXElementAttributeInt(xml, "Type", -1);
        //Level
        this.Level = GameGlobal.GetXElementAttributeInt(xml, "Level", -1);
        //Diamond
        this.Diamond = GameGlobal.GetXElementAttributeInt(xml, "Diamond", -1);
        //Icon
        string icon = GameGlobal.GetXElementAttributeStr(xml, "Icon", string.Empty);
        //IsEffect
        this.IsEffect = GameGlobal.GetXElementAttributeStr(xml, "IsEffect", string.Empty) != "0" ? true : false;
        //Desc
        this.Desc = GameGlobal.GetXElementAttributeStr(xml, "Desc", string.Empty);
        ParseIcon(icon);
    }

    /// <summary>
    /// Splits on '|', taking the first part as Atlas and the second as Icon. For example,
    /// "shopAtlas|fund01" gives Atlas "shopAtlas" and Icon "fund01". With fewer than two parts it
    /// logs the ID and leaves both fields unchanged. Any parts after the second are ignored.
    /// </summary>
    private void ParseIcon(string imgPath)
    {
        string[] path = imgPath.Split(new char[] { '|' });
        if (path.Length < 2)
        {
            Debug.LogError("基金Icon配置出错了：" + ID);
            return;
        }
        Atlas = path[0];
        Icon = path[1];
    }
}
