/*
 * Holds Transfiguration rows keyed by ID for lookup during skill handling. Rows enter
 * dicTransfigure in three ways. InitConfigData copies them from serialized nodes. The
 * PreCacheTransfigureXmlNodes coroutine reads the resource XML over several frames and skips the
 * work if anything is cached. LoadTransfigureXmlNodes clears the dictionary and reloads
 * synchronously through GameGlobal.GetGameXml. GetTransfigureNodeByID reads only the dictionary.
 */
using TeldeRia.Common;
using TeldeRia.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 易筋化形表的条目
    /// </summary>
    [Serializable]
    public class TransfigueNode
    {
        public int ID;
        public string ResName;
        public int PlayerID;
        public string AudioTo;
        public string AudioBack;
        public string SkillSet;
        public int EffectTo;
        public int EffectBack;
        /// <summary>
        /// Derived from BeShake and not serialized, so ParseXml and InitConfigData each recompute
        /// it.
        /// </summary>
        [NonSerialized]
        public bool IsBeShake;
        public int BeShake;
        public void ParseXml(XElement xElement)
        {
            ID = GameGlobal.GetXElementAttributeInt(xElement, "ID", -1,false);
            ResName = GameGlobal.GetXElementAttributeStr(xElement, "ResName", string.Empty);
            PlayerID = GameGlobal.GetXElementAttributeInt(xElement, "PlayerID", -1, false);
            AudioTo = GameGlobal.GetXElementAttributeStr(xElement, "AudioTo", string.Empty);
            AudioBack = GameGlobal.GetXElementAttributeStr(xElement, "AudioBack", string.Empty);
            SkillSet = GameGlobal.GetXElementAttributeStr(xElement,"SkillSet",string.Empty);
            EffectTo = GameGlobal.GetXElementAttributeInt(xElement, "EffectTo", -1, false);
            EffectBack = GameGlobal.GetXElementAttributeInt(xElement, "EffectBack", -1, false);
            // BeShake defaults to 1, so a row without the attribute shakes. Any other value, such
            // as 0 or 2, sets IsBeShake false.
            BeShake = GameGlobal.GetXElementAttributeInt(xElement, "BeShake", 1, false);
            IsBeShake = BeShake == 1;
        }
    }
    public class ConfigTransfigure : ScriptableObject, INodeData<TransfigueNode>, IConfigBaseData
    {

        public TransfigueNode[] _NodeList;
        [HideInInspector]
        public string _pathAsset;
        private string file_name = "Config/Transfiguration.xml";
        private Dictionary<int, TransfigueNode> dicTransfigure = new Dictionary<int, TransfigueNode>();

        #region interface
        public bool RuntimeInit { get { return true; } }

        #region interface
        public TransfigueNode[] NodeList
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
            get
            {
                return "Assets/assetsbundle/config/gameres/Config/Transfiguration.xml";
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
                _pathAsset = value;
            }
        }
        public void InitConfigData()
        {
            if (Application.isPlaying)
            {
                TransfigueNode node = null;

                int key;
                for (var i = 0; i < this.NodeList.Length; i++)
                {
                    node = this.NodeList[i];
                    key = node.ID;
                    // A repeated ID is logged and then replaced, so the last row wins.
                    if (dicTransfigure.ContainsKey(key))
                    {
                        NKDebugTool.LogError("存在相同键值，key:" + key);
                    }

                    // Needed because IsBeShake is not stored with the node; without it every
                    // deserialized node would read false.
                    initItemOther(node);

                    dicTransfigure[key] = node;
                }
            }
        }
        #endregion interface

        /// <summary>
        /// 初始化条目其他相关数据
        /// </summary>
        /// <param name="node"></param>
        private void initItemOther(TransfigueNode node)
        {
            node.IsBeShake = node.BeShake == 1;
        }
        #endregion interface


        /// <summary>
        /// 用以技能解析
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public TransfigueNode GetTransfigureNodeByID(int id)
        {

            // Zero and negative IDs return null without a lookup, which also covers the -1 that
            // ParseXml stores when ID is missing.
            if (id <= 0)
            {
                return null;
            }
            TransfigueNode node = null;
            if (dicTransfigure.TryGetValue(id, out node))
            {
                return node;
            }
            return null;
        }

        public IEnumerator PreCacheTransfigureXmlNodes()
        {
            // Skips the load when any node is already present, including nodes put there by
            // InitConfigData.
            if (dicTransfigure.Count > 0)
            {
                yield break;
            }

            float startTime = Time.realtimeSinceStartup;
            NKLog.Debug("PreCacheTransfigureXmlNodes start...");

            XElement xml = GameGlobal.GetGameResXml(file_name);//可能有的文件信息不再发布配置里面，先从D目录下寻找，找不到在从A里面寻找 
            if (xml == null)
            {
                yield break;
            }

            // Only elements named Transfiguration become nodes.
            List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Transfiguration");
            if (xmlNodeList == null || xmlNodeList.Count <= 0)
            {
                yield break;
            }

            TransfigueNode transNode = null;
            for (int i = 0; i < xmlNodeList.Count; i++)
            {
                transNode = new TransfigueNode();
                transNode.ParseXml(xmlNodeList[i]);

                // A repeated ID replaces the earlier node without a log.
                dicTransfigure[transNode.ID] = transNode;

                // Yields a frame after item 0 and after each further LoadConfgRunCount items.
                if (i % Helper.LoadConfgRunCount == 0)
                {
                    yield return null;
                }
            }

            // Logs elapsed real time since start, which includes the frames spent waiting at the
            // yields.
            NKLog.Debug("PreCacheTransfigureXmlNodes end, used: " + (Time.realtimeSinceStartup - startTime) + ", Item count=" + xmlNodeList.Count);
        }


        public void LoadTransfigureXmlNodes()
        {
            // The dictionary is cleared before the file is read. If the file is missing or has no
            // Transfiguration elements, the error is logged and the table is left empty.
            dicTransfigure.Clear();
            // Unlike the coroutine, this reads through GameGlobal.GetGameXml and finishes in one
            // call.
            XElement xml = GameGlobal.GetGameXml(file_name);
            if (xml == null) { NKDebugTool.LogError("表数据为空"); return; }
            List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Transfiguration");
            if (xmlNodeList == null || xmlNodeList.Count <= 0) { NKDebugTool.LogError("表数据为空"); return; }
            TransfigueNode transNode = null;
            for (int i = 0; i < xmlNodeList.Count; i++)
            {
                transNode = new TransfigueNode();
                transNode.ParseXml(xmlNodeList[i]);

                dicTransfigure[transNode.ID] = transNode;
            }

        }
    }
}
