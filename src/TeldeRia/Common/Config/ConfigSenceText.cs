/*
 * Loads task-triggered tip rows from TaskTriggerSenceText.xml and indexes them by tip ID. Rows
 * reach SenceTextList by one of two paths. On the asset path, InitConfigData copies the serialized
 * NodeList in the editor and builds SenceTextDict at play time. On the other path, the coroutine
 * PreCacheSenceTextXmlNodes parses Tasks/Task elements and yields at intervals to spread the work
 * over frames. The coroutine does not parse again once the list has rows. SenceTextObj is a
 * separate data holder for scene tip placement and effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using UnityEngine;

namespace TeldeRia.Common.Config
{
    [Serializable]
    public class TaskTriggerSenceTextNode
    {
        /// <summary>
        /// 元素名：TaskTriggerSenceText
        /// </summary>

        /// <summary>
        /// 属性ID，提示语ID
        /// </summary>
        public int ID;
        /// <summary>
        /// 任务ID
        /// </summary>
        public int TaskID;
        /// <summary>
        /// 任务类型字段为了兼容1.5任务系统
        /// </summary>
        public int TaskClasses;
        /// <summary>
        /// 提示内容
        /// </summary>
        public string Tip;
        /// <summary>
        /// 报错条件  0 使用通用资源，1 只能用专用资源，2 隐藏所有提示。
        /// </summary>
        public int Condition;

        /// <summary>
        /// Reads the five attributes of one Task element by name; TaskClasses and Condition are
        /// stored as plain integers with no range check here.
        /// </summary>
        public void CopyFrom(XElement xml)
        {
            this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
            this.TaskID = GameGlobal.GetXElementAttributeInt(xml, "TaskID");
            this.TaskClasses = GameGlobal.GetXElementAttributeInt(xml, "TaskClasses");
            this.Tip = GameGlobal.GetXElementAttributeStr(xml, "Tip", string.Empty, false);
            this.Condition = GameGlobal.GetXElementAttributeInt(xml, "Condition");
        }
    }

    public  class ConfigSenceText : ScriptableObject, INodeData<TaskTriggerSenceTextNode>, IConfigBaseData
    {
        public  TaskTriggerSenceTextNode[] _NodeList;
        public  string GAME_CONFIG_TaskTriggerSenceText = "Config/TaskTriggerSenceText.xml";

        /// <summary>
        /// Ordered rows; a non-empty list is what tells PreCacheSenceTextXmlNodes the data is
        /// already loaded.
        /// </summary>
        public List<TaskTriggerSenceTextNode> SenceTextList = new List<TaskTriggerSenceTextNode>();

        /// <summary>
        /// Runtime lookup by ID; Unity does not serialize it, so it is rebuilt from SenceTextList
        /// at play time.
        /// </summary>
        public Dictionary<int, TaskTriggerSenceTextNode> SenceTextDict = new Dictionary<int, TaskTriggerSenceTextNode>();

        #region Config Part
        [HideInInspector]
        public string _pathAsset;
        public bool RuntimeInit
        {
            get { return true; }
        }
        public TaskTriggerSenceTextNode[] NodeList
        {
            get { return _NodeList; }
            set { _NodeList = value; }
        }

        public string PathXML
        {
            get { return "Assets/assetsbundle/config/gameres/Config/TaskTriggerSenceText.xml"; }
        }

        public string PathAsset
        {
            get { return _pathAsset; }
            set { _pathAsset = value; }
        }

        public void InitConfigData()
        {
            // In the editor, rows move from the serialized array into the serialized list and the
            // array is dropped. In play mode the list is indexed by ID, and a later row replaces
            // an earlier one that shares its ID.
            if (!Application.isPlaying)
            {
                for (int i = 0; i < NodeList.Length; i++)
                {
                    var t = NodeList[i];
                    SenceTextList.Add(t);
                }
                NodeList = null;
            }
            else
            {
                for (int i = 0; i < SenceTextList.Count; i++)
                {
                    SenceTextDict[SenceTextList[i].ID] = SenceTextList[i];
                }
            }
        }

        #endregion

        #region load runtime
        public IEnumerator PreCacheSenceTextXmlNodes()
        {
            // Skips parsing when rows already exist, for example after InitConfigData ran from the
            // asset or after an earlier run of this coroutine.
            if (SenceTextList.Count > 0)
            {
                yield break;
            }
            var startTime = Time.realtimeSinceStartup;
            NKDebugTool.Log("[TaskTriggerSenceText] --ReadBinarySerialize start...");
            var xml = GameGlobal.GetGameXml(GAME_CONFIG_TaskTriggerSenceText);
            // Each missing level (the file, Tasks, or any Task) ends the coroutine quietly with
            // nothing added.
            if (xml == null) yield break;
            var tasksNode = GameGlobal.GetXElement(xml, "Tasks");
            if (tasksNode == null) yield break;
            var xmlNodeList = GameGlobal.GetXElementList(tasksNode, "Task");
            if (xmlNodeList == null || xmlNodeList.Count <= 0) yield break;

            TaskTriggerSenceTextNode goodNode = null;
            for (int i = 0; i < xmlNodeList.Count; ++i)
            {
                goodNode = new TaskTriggerSenceTextNode();
                goodNode.CopyFrom(xmlNodeList[i]);
                SenceTextList.Add(goodNode);
                // Add throws ArgumentException on a repeated ID, ending the coroutine with the
                // earlier rows already in both collections; InitConfigData overwrites instead.
                SenceTextDict.Add(goodNode.ID, goodNode);
                // Yields one frame whenever i is a multiple of LoadConfgRunCount, including i = 0;
                // with a count of 50, pauses follow the rows at 0, 50, 100 and so on.
                if (i % Util.Helper.LoadConfgRunCount == 0)
                    yield return null;
            }

            NKDebugTool.Log("TaskTriggerSenceText end, used: " + (Time.realtimeSinceStartup - startTime) + ", Item count=" + xmlNodeList.Count);
            
        }


        #endregion

     
    }


    /// <summary>
    /// Plain data holder for a scene tip: where it shows, its flight and camera path, trigger area
    /// and effects; it has no parsing or behaviour of its own.
    /// </summary>
    public class SenceTextObj
    {
        /// <summary>
        ///SceneID
        /// </summary>
        public int ID;
        /// <summary>
        /// 提示内容
        /// </summary>
        public string Tip;


        /// <summary>
        /// 在指定地图显示
        /// </summary>
        public int MapCode;
        /// <summary>
        /// 飞行方向
        /// </summary>
        public Vector3 ToDirection;
        /// <summary>
        /// 出生点
        /// </summary>
        public Vector3 BirthPoint;
        /// <summary>
        /// 触发范围
        /// </summary>
        public Vector3 Radius;
        /// <summary>
        /// 镜头路径偏移
        /// </summary>
        public string FilmPath;
        /// <summary>
        /// 触发效果
        /// </summary>
        public string TriggerEffect;
        /// <summary>
        /// 飞行路径特效
        /// </summary>
        public string PathEffect;
        /// <summary>
        /// 是否只触发一次
        /// </summary>
        public int IsTriggerOnce;
        /// <summary>
        /// 特效出生点
        /// </summary>
        public Vector3 EffectPoint;
        /// <summary>
        /// 角度
        /// </summary>
        public Vector3 Quation;
        /// <summary>
        /// 目标点
        /// </summary>
        public Vector3 TargetPoint;
        /// <summary>
        /// 减速距离
        /// </summary>
        public int SubSpeed;
        /// <summary>
        /// 1.60新加， 0兼容老提示
        /// </summary>
        public int TriggerType;

        /// <summary>
        /// 限定id
        /// </summary>
        public int TaskOnlyID;
        /// <summary>
        /// 只要触发过的都显示  导航到任务的也属于此类型
        /// </summary>
        public int Forver;

        // 避免多次加载，保存第一次生成的GameObject
        public GameObject effectObj;
    }
}
