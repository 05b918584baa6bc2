/*
 * Holds the ShanHeTu configuration as a Unity ScriptableObject and answers lookups from it.
 * InitConfigData works in two modes. Outside play mode it walks the parsed node tree in _NodeList,
 * fills the public lists and ID fields from its WaBaoPosition, ZhuanPan and Params sections, then
 * drops the tree. In play mode it only indexes the stored Params entries by Name into the private
 * Dict. GetParamValueByName depends on that play-mode pass, while the other getters read the lists
 * and IDs filled by the editor pass.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System.Xml.Linq;

public class ConfigShanHeTu : ScriptableObject,INodeData<ConfigPublicItem>,IConfigBaseData
{
    /// <summary>
    /// Set from the Params entries named ShanHeTuGoodsID and ZhuanPanGoodsID by the editor pass;
    /// each stays 0 if its entry is absent.
    /// </summary>
    public int m_ShanhetuGoodID = 0;
    public int m_ZhuanPanGoodID = 0;
    #region 挖宝地点
    [Serializable]
    public class WaBaoPosition
    {
        //地图id
        public int mapCode;
        //挖宝交互位置
        public float positionX;
        public float positionY;

        public WaBaoPosition() { }

        public void CopyFrom(XElement xml)
        {
            mapCode = GameGlobal.GetXElementAttributeInt(xml, "Code");
            positionX = GameGlobal.GetXElementAttributeFloat(xml, "X");
            positionY = GameGlobal.GetXElementAttributeFloat(xml, "Y");
        }
    }
    public List<WaBaoPosition> wabaoPositionList = new List<WaBaoPosition>();
    #endregion

    #region 转盘
    [Serializable]
    public class ZhuanPan
    {
        public int goodID;//道具ID

        public ZhuanPan() { }

        public void CopyFrom(XElement xml)
        {
            goodID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        }
    }
    [Serializable]
    public class ZhuanPanNum
    {
        public string goodIDNum;//道具数量

        public ZhuanPanNum() { }
    }
    [Serializable]
    public class zhuanpanShowlimit
    {
        public int Showlimit;//显示的上限级数

        public zhuanpanShowlimit() { } 
    }

    /// <summary>
    /// zhuanpanList, zhuanpanShowlimitList and zhuanpanListNum are parallel: index i in each comes
    /// from the same ZhuanPan child node, so readers must use one index across all three.
    /// </summary>
    public List<ZhuanPan> zhuanpanList = new List<ZhuanPan>();
    public List<zhuanpanShowlimit> zhuanpanShowlimitList = new List<zhuanpanShowlimit>();
    public List<ZhuanPanNum> zhuanpanListNum = new List<ZhuanPanNum>();
    #endregion

    /// <summary>
    /// A Dictionary is not saved by Unity with the asset, so this stays empty until the play-mode
    /// InitConfigData rebuilds it from datas.
    /// </summary>
    private Dictionary<string, NodeSystemParams> Dict = new Dictionary<string, NodeSystemParams>();

    public List<int> goodsIds = new List<int>();

    private readonly string NK_CONFIG_SHANHETU_FILE = "Config/ShanHeTu.xml";


    public List<NodeSystemParams> datas = new List<NodeSystemParams>();

    public bool RuntimeInit
    {
        get { return true; }
    }
    public ConfigPublicItem[] _NodeList;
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

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/ShanHeTu.xml"; }
    }

    [HideInInspector]
    public string _pathAsset;
    public string PathAsset
    {
        get { return this._pathAsset; }
        set { this._pathAsset = value; }
    }

    public void InitConfigData()
    {
        // The editor branch needs _NodeList holding at least one element, with the root at index
        // 0; a null root returns before anything is read.
        if (!Application.isPlaying)
        {
            ConfigPublicItem root = this._NodeList[0];
            if (root == null)
            {
                return;
            }

            ConfigPublicItem itemNodeSystemParams;

            // A missing section, or one without children, is skipped and leaves its list
            // unchanged; children are added in their stored order.
            if (root.getItem("WaBaoPosition", out itemNodeSystemParams) && itemNodeSystemParams.isExistChild)
            {
                for (int i = 0; i < itemNodeSystemParams.Child.Length; i++)
                {
                    WaBaoPosition waBaoPosition = new WaBaoPosition();
                    ConfigPublicItem data = itemNodeSystemParams.Child[i];

                    waBaoPosition.mapCode = data.GetAttributeValue<int>("Code");
                    waBaoPosition.positionX = data.GetAttributeValue<float>("X");
                    waBaoPosition.positionY = data.GetAttributeValue<float>("Y");

                    wabaoPositionList.Add(waBaoPosition);
                }
            }

            if (root.getItem("ZhuanPan", out itemNodeSystemParams) && itemNodeSystemParams.isExistChild)
            {
                for (int i = 0; i < itemNodeSystemParams.Child.Length; i++)
                {
                    ZhuanPan zhuanPan = new ZhuanPan();
                    ZhuanPanNum zhuanPanNum = new ZhuanPanNum();
                    zhuanpanShowlimit zhuanpanNum = new zhuanpanShowlimit();
                    ConfigPublicItem data = itemNodeSystemParams.Child[i];

                    zhuanPan.goodID = data.GetAttributeValue<int>("ID");
                    zhuanpanList.Add(zhuanPan);

                    // Number is kept as raw text and is not parsed here.
                    zhuanPanNum.goodIDNum = data.GetAttributeValue<string>("Number");
                    zhuanpanListNum.Add(zhuanPanNum);

                    zhuanpanNum.Showlimit = data.GetAttributeValue<int>("Showlimit");
                    zhuanpanShowlimitList.Add(zhuanpanNum);
                }
            }

            if (root.getItem("Params", out itemNodeSystemParams) && itemNodeSystemParams.isExistChild)
            {
                NodeSystemParams item;
                for (int i = 0; i < itemNodeSystemParams.Child.Length; i++)
                {
                    ConfigPublicItem data = itemNodeSystemParams.Child[i];

                    item = new NodeSystemParams();
                    item.Name = data["Name"];
                    item.Value = data["Value"];
                    // Every Params child is stored in datas; three names are also decoded into
                    // fields. GoodsIDs is a comma list, e.g. "101,102" gives [101, 102]; an empty
                    // piece, such as one left by a trailing comma, makes int.Parse throw.
                    if (item.Name == "GoodsIDs")
                    {
                        List<int> list = new List<int>();
                        string[] sArray = item.Value.Split(',');
                        for (int j = 0; j < sArray.Length; j++)
                        {
                            list.Add(int.Parse(sArray[j]));
                        }
                        goodsIds = list;
                    }

                    if (item.Name== "ShanHeTuGoodsID")
                    {
                        m_ShanhetuGoodID = int.Parse(item.Value);
                    }

                    if (item.Name == "ZhuanPanGoodsID")
                    {
                        m_ZhuanPanGoodID = int.Parse(item.Value);
                    }

                    datas.Add(item);
                }
            }
            // The tree is released after the editor pass, so it must be assigned again before
            // another editor call.
            this._NodeList = null;

        }

        else
        {
            for (int i = 0; i < datas.Count; i++)
            {
                // With two entries of the same Name, the later one wins because the indexer
                // overwrites.
                Dict[datas[i].Name] = datas[i];
            }
        }
        
    }   

    public string GetParamValueByName(string name)
    {
        // Returns string.Empty both for an unknown name and when Dict has not been built yet.
        string result = string.Empty;
        NodeSystemParams value = null;
        Dict.TryGetValue(name, out value);
        if (value != null)
        {
            result = value.Value;
        }
        return result;
    }

    //返回寻宝需要的材料的道具ID
    public List<int> GetProcessGoodsIDs()
    {
        // Returns the live list, so changes made by callers alter the config itself.
        return goodsIds;
    }

    //返回山河图的ID
    public int GetShanHetuIDs()
    {
        return m_ShanhetuGoodID;
    }

    public int GetZhuanPanIDs()
    {
        return m_ZhuanPanGoodID;
    }

    //记录山河图是否是自动寻宝找到的
    bool m_ShanhetuIsAutoFind = false;
    /// <summary>
    /// The flag is a private field, so Unity does not save it with the asset; it holds whatever the
    /// last setShanhetuIsAutoFind call gave, false by default.
    /// </summary>
    public bool getShanhetuIsAutoFind()
    {
        return m_ShanhetuIsAutoFind;
    }
    public void setShanhetuIsAutoFind(bool v)
    {
        m_ShanhetuIsAutoFind = v;
    }

    // 通过地图查找挖宝地点集合
    public List<WaBaoPosition> GetWaBaoPosition(int mapCode)
    {
        // Linear scan that returns a new list, empty when no position has this map code, holding
        // the same WaBaoPosition objects as wabaoPositionList.
        List<WaBaoPosition> result = new List<WaBaoPosition>();
        for (int i = 0; i < wabaoPositionList.Count; ++i)
        {
            if (mapCode == wabaoPositionList[i].mapCode)
            {
                result.Add(wabaoPositionList[i]);
            }
        }
        return result;
    }

    //通过表字段读取转盘奖励信息
    public List<ZhuanPan> GetZhuanPanGoodIDs()
    {
        // These three getters hand out the parallel lists themselves; read them with a shared
        // index.
        return zhuanpanList;
    }
    public List<ZhuanPanNum> GetZhuanPanGoodIDsNum()
    {
        return zhuanpanListNum;
    }
    public List<zhuanpanShowlimit> GetzhuanpanShowlimit()
    {
        return zhuanpanShowlimitList;
    }
}
