/*
 * Holds error-hint texts by ID in a static dictionary shared by every instance. The dictionary is
 * filled either from the ScriptableObject's serialized _NodeList through InitConfigData or from
 * the ErrorHint XML through the PreParseXml coroutine. The XML path skips parsing whenever the
 * dictionary already has entries, so whichever source fills it first is what GetNode and
 * GetAllDatas serve. NodeErrorHint keeps only an ID and a hint text per entry.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using TeldeRia.Common.Data;
using System.Collections;
namespace TeldeRia.Common
{

    public class ConfigErrorData : ScriptableObject, INodeData<NodeErrorHint>, IConfigBaseData
    {
        // XML读取路径
        static XElement RootXElement = null;
        private const string ConfigFileName = "Config/ErrorHint/ErrorHint.xml";

        // 键为错误提示ID的字典
        static Dictionary<int, NodeErrorHint> Datas = new Dictionary<int, NodeErrorHint>();

        // 错误提示结点
        public NodeErrorHint[] _NodeList;

        // 该组编辑数据文件路径
        [HideInInspector]
        public string _pathAsset;

        public bool RuntimeInit { get { return false; } }

        /// <summary>
        /// 获取错误提示结点
        /// </summary>
        public NodeErrorHint[] NodeList
        {
            get { return _NodeList; }
            set { _NodeList = value; }
        }

        /// <summary>
        /// 错误提示XML文件路径完整名字
        /// </summary>
        public string PathXML
        {
            get
            {
                // The constant prefix joined with ConfigFileName gives
                // Assets/assetsbundle/config/gameres/Config/ErrorHint/ErrorHint.xml.
                return "Assets/assetsbundle/config/gameres/" + ConfigFileName;
            }
        }

        /// <summary>
        /// 编辑文件路径
        /// </summary>
        public string PathAsset
        {
            get { return _pathAsset; }
            set { _pathAsset = value; }
        }

        // 初始化配置数据
        public void InitConfigData()
        {

            NodeErrorHint node = null;
            Int32 id = 0;

            // A null NodeList throws here; a duplicate ID is logged, but the later node still
            // replaces the earlier one.
            int count = NodeList.Length;
            for (int i = 0; i < count; ++i)
            {
                node = NodeList[i];
                id = node.ID;

                if (Datas.ContainsKey(id))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + id);
                }


                Datas[id] = node;
            }

        }

        // 获取错误提示
        public static NodeErrorHint GetNode(int ID)
        {

            NodeErrorHint node = null;
            // A missing ID logs an error and returns null, so callers must check the result.
            Datas.TryGetValue(ID, out node);
            if (node == null)
            {
                Debug.LogError("Can Not GetNode in PkConfigLogic:" + ID);
            }
            return node;
        }

        /// <summary>
        /// 获取所有的配置数据
        /// </summary>
        public static Dictionary<int, NodeErrorHint> GetAllDatas()
        {
            // Returns the live dictionary, not a copy, so changes made by callers alter what
            // GetNode returns.
            return Datas;
        }


        public static IEnumerator PreParseXml()
        {
            yield return null;
            // After waiting one frame, it loads through GameXmlManager in the Windows editor and
            // through GameGlobal.GetGameResXml on every other platform.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                RootXElement = GameXmlManager.GetGameXml(ConfigFileName);
            }
            else
            {
                RootXElement = GameGlobal.GetGameResXml(ConfigFileName);
            }
            if (RootXElement == null)
            {
                yield break;
            }
            // Yielding the nested enumerator lets a Unity coroutine run ParseErrorHint to its end
            // before this one finishes.
            yield return ParseErrorHint();
        }

        static IEnumerator ParseErrorHint()
        {
            yield return null;
            if (Datas.Count > 0)
            {
                yield break;
            }
            XElement xmlNode = GameGlobal.GetXElement(RootXElement, "ErrorHints");
            List<XElement> xmlNodeList = GameGlobal.GetXElementList(xmlNode, "ErrorHint");
            if (xmlNodeList == null || xmlNodeList.Count <= 0)
            {
                yield break;
            }
            NodeErrorHint node = null;
            for (int i = 0; i < xmlNodeList.Count; i++)
            {
                XElement xml = xmlNodeList[i];
                node = new NodeErrorHint();
                node.CopyFrom(xml);

                // A repeated ID silently overwrites the earlier element, unlike InitConfigData,
                // which logs the clash.
                Datas[node.ID] = node;
            }

        }

    }

    [Serializable]
    public class NodeErrorHint
    {
        public Int32 ID;
        string m_Name;
        public string Hint;

        public NodeErrorHint()
        {

        }

        public void CopyFrom(XElement xml)
        {
            ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
            Hint = GameGlobal.GetXElementAttributeStr(xml, "Hint", string.Empty, false);
        }
    }


}
