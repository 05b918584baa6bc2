/*
 * Indexes the serialized new-player scene rows by MapCode when InitConfigData runs in play mode,
 * and serves lookups from that dictionary. Until indexing has happened, both getters return their
 * fallback, null or -1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeldeRia.Common.Config
{
    /// <summary>
    /// 新手场景Config文件
    /// </summary>
    public class ConfigFreshPlayerCopySceneInfo : ScriptableObject, INodeData<FreshPlayerCopySceneInfoItem>, IConfigBaseData
    {
        /// <summary>
        /// 文件路径
        /// </summary>
        public string NK_CONFIG_PRESHPLAYERCOPYSCENCEINFO = "Config/FreshPlayerCopySceneInfo.Xml";

        /// <summary>
        /// 配置节点
        /// </summary>
        public FreshPlayerCopySceneInfoItem[] _NodeList;

        [HideInInspector]
        public string _pathAsset;

        /// <summary>
        /// 数据字典
        /// </summary>
        public Dictionary<int, FreshPlayerCopySceneInfoItem> FPCSDataItemDic = new Dictionary<int, FreshPlayerCopySceneInfoItem>();

        #region INodeData 的实现

        public bool RuntimeInit { get { return true; } }

        public FreshPlayerCopySceneInfoItem[] NodeList
        {
            get { return this._NodeList; }
            set { this._NodeList = value; }
        }

        public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/FreshPlayerCopySceneInfo.Xml"; } }

        public string PathAsset
        {
            get { return this._pathAsset; }
            set { this._pathAsset = value; }
        }

        /// <summary>
        /// Unlike indexer assignment, Add throws ArgumentException on a repeated MapCode, so the
        /// error log is followed by an exception that stops indexing; a second call in play mode
        /// throws on the first row.
        /// </summary>
        public void InitConfigData()
        {
            if (Application.isPlaying)
            {


                FreshPlayerCopySceneInfoItem node = null;
                int key;
                // NodeList must be non-null here, because the loop reads its Length directly.
                for (int i = 0; i < this.NodeList.Length; i++)
                {
                    node = this.NodeList[i];
                    key = node.MapCode;

                    if (this.FPCSDataItemDic.ContainsKey(key))
                    {
                        NKDebugTool.LogError("存在相同键值，key:" + key);
                    }

                    this.FPCSDataItemDic.Add(key, node);
                }
            }
        }

        /// <summary>
        /// 根据Id获取配置文件
        /// </summary>
        /// <param name="id">键值</param>
        public FreshPlayerCopySceneInfoItem GetFreshPlayerCopySceneInfoItemById(int id)
        {
            FreshPlayerCopySceneInfoItem dataItem = null;

            if (FPCSDataItemDic.ContainsKey(id))
            {
                dataItem = FPCSDataItemDic[id];
            }

            return dataItem;
        }
        /// <summary>
        /// Each entry is stored under its own MapCode, so a hit returns a value equal to id; an id
        /// that is not found returns -1.
        /// </summary>
        public int GetRobotMapCodeByID(int id)
        {

            int robotMapcode = -1;
            if (FPCSDataItemDic.ContainsKey(id))
            {

                robotMapcode = FPCSDataItemDic[id].MapCode;
            }

                return robotMapcode;

        }
        #endregion
    }
}
