/*
 * Converts the Jingdongka config into card records in two stages. Outside play mode,
 * InitConfigData takes the first ConfigPublicItem as the root, turns each child of its CardInfo
 * item into a NodeJDCard appended to DataList, and reads MaxExchangeNum from Params. During play,
 * it indexes DataList by ID into Datas, which GetNode then queries.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common;
namespace TeldeRia.Common.Config
{
    public class ConfigJDCard:ScriptableObject,INodeData<ConfigPublicItem>,IConfigBaseData
    {
        #region Xml 数据
        private string ConfigFileName = "Config/Jingdongka.xml";
        public ConfigPublicItem[] _NodeList = null;
        public ConfigPublicItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
        /// <summary>
        /// ID, NodeJDCard
        /// </summary>
        public Dictionary<int, NodeJDCard> Datas = new Dictionary<int, NodeJDCard>();
        public List<NodeJDCard> DataList = new List<NodeJDCard>();
        /// <summary>
        /// 最大兑换次数
        /// </summary>
        public int MaxExchangeNum = 0;
        #endregion

        #region IConfigBaseData 接口定义
        [HideInInspector]
        public string _pathAsset;
        public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Jingdongka.xml"; } }
        public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }
		public bool RuntimeInit
		{
			get { return true; }
		}
		/// <summary>
		/// Returns null for an ID not in Datas, including any call made before the play-time
		/// InitConfigData fills it.
		/// </summary>
		public NodeJDCard GetNode(int ID)
        {
              NodeJDCard node = null;
              Datas.TryGetValue(ID, out node);
              return node;
        }
		
        public void InitConfigData()
        {
            #region 游戏运行环境下，清除无用数据
            if (!Application.isPlaying)
            {
                // _NodeList must hold at least one item; a null or empty array throws before the
                // root null check is reached.
                ConfigPublicItem root = _NodeList[0];
                if (root == null)
                    return;
                ConfigPublicItem node;
                NodeJDCard jDCard;
                // Cards are read only when CardInfo exists and has children; otherwise DataList
                // stays as it was.
                if (root.getItem("CardInfo", out node) && node.isExistChild)
                {
                    ConfigPublicItem child;
                    for (int i = 0; i < node.Child.Length; i++)
                    {
                        child = node.Child[i];
                        jDCard = new NodeJDCard();
                        jDCard.SetNode(child);
                        if (Datas.ContainsKey(jDCard.ID))
                        {
                            NKDebugTool.LogError("CardInfo存在相同key：" + jDCard.ID);
                        }

                        DataList.Add(jDCard);
                    }
                }

                ConfigPublicItem param;
                if (root.getItem("Params", out node) && node.getItem("MaxExchangeNum", out param))
                {
                    // MaxExchangeNum keeps its prior value, 0 unless set, when Params or its
                    // MaxExchangeNum entry is missing.
                    MaxExchangeNum = param.GetAttributeValue<int>("Value");
                }

            }
            #endregion

            #region 游戏运行环境下，初始化运行数据
            else
            {
                for (int i = 0; i < DataList.Count; i++)
                {
                    // Indexer assignment, so for a repeated ID the later entry in DataList
                    // replaces the earlier one.
                    Datas[DataList[i].ID] = DataList[i];
                }

            }
            #endregion
        }
        #endregion
        /// <summary>
        /// Reads MaxExchangeNum from the Value attribute of the MaxExchangeNum child of an
        /// XElement, the XML counterpart of the Params lookup above.
        /// </summary>
        void ParseFixedParameter(XElement xml)
        {
            xml = GameGlobal.GetXElement(xml, "MaxExchangeNum");
            MaxExchangeNum = GameGlobal.GetXElementAttributeInt (xml, "Value", -1, false);
        }
    }
    
}
