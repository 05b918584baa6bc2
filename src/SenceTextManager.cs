/*
 * Builds invisible trigger volumes for scene text from a per-map SenceTextCollision.xml, and
 * replays their objects when watched tasks are received or completed. InitSenceTextCollision first
 * calls Clear to destroy the previous map's objects. It then creates one GameObject per
 * TextCollision element, each carrying a MovePosToTriggerSenceTextEvent that is kept in _textList.
 * TriggerSenceText records which scene text object is current and which task its config row points
 * to. The task handlers registered in Init read that shared state and, depending on the row's
 * Condition value, switch the stored object off and on.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Config;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 场景内跑任务碰撞
/// </summary>
public class SenceTextManager
{
    static SenceTextManager instance;
    /// <summary>
    /// Components created by InitSenceTextCollision; their game objects are destroyed by Clear.
    /// </summary>
    List<MovePosToTriggerSenceTextEvent> _textList = new List<MovePosToTriggerSenceTextEvent>();
    /// <summary>
    /// Config row matched through TaskOnlyID in the last TriggerSenceText call with a true flag;
    /// GetNewTask and TaskComplete read its Condition.
    /// </summary>
    TaskTriggerSenceTextNode currentNode;
    public bool isTrigger = false;

    SenceTextObj currentTextObj;
    /// <summary>
    /// Task id taken from the matched config row, or -1 when no row matched or the trigger was
    /// released.
    /// </summary>
    int currentTriggerTaskId = -1;
    public static SenceTextManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SenceTextManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Hooks task receipt and task completion to the handlers that replay the current scene text
    /// object.
    /// </summary>
    public void Init()
    {
        LogicEvnetSystem.Subscribe<int>("EVE_GetNew_TASK", "EVE_GROUP_TASK", GetNewTask);
        LogicEvnetSystem.Subscribe<int>("EVE_COMPLETE_TASK", "EVE_GROUP_TASK", TaskComplete);
    }

    /// <summary>
    /// Destroys the game object behind each tracked component, then empties the list; Unity's
    /// overloaded null check also skips components whose objects were already destroyed.
    /// </summary>
    public void Clear()
    {
        if (null == this._textList || this._textList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < this._textList.Count; i++)
        {
            if (null == this._textList[i])
            {
                continue;
            }

            UnityEngine.Object.Destroy(this._textList[i].gameObject);
        }
        this._textList.Clear();
    }
    /// <summary>
    /// A true flag records the object and resolves its config row through TaskOnlyID; a false flag
    /// resets all four fields, so the task handlers return at their first check.
    /// </summary>
    public void TriggerSenceText(SenceTextObj TextObj, bool istrigger)
    {
        if (istrigger == true)
        {
            isTrigger = istrigger;
            currentTextObj = TextObj;
            // The dictionary is keyed by the object's TaskOnlyID; the row supplies both the task
            // id to watch and the Condition value.
            if (DataTableManager.Get<ConfigSenceText>().SenceTextDict.ContainsKey(currentTextObj.TaskOnlyID))
            {
                currentTriggerTaskId = DataTableManager.Get<ConfigSenceText>().SenceTextDict[currentTextObj.TaskOnlyID].TaskID;
                currentNode = DataTableManager.Get<ConfigSenceText>().SenceTextDict[currentTextObj.TaskOnlyID];
            }
            else
            {
                currentTriggerTaskId = -1;
            }
        }
        else
        {
            currentTextObj = null;
            currentTriggerTaskId = -1;
            isTrigger = istrigger;
            currentNode = null;
        }
    }

    /// <summary>
    /// Runs when a task is received; it acts only while a trigger is recorded whose config row
    /// names this task.
    /// </summary>
    void GetNewTask(int TaskId)
    {
        if (!isTrigger)
            return;
        if (currentTriggerTaskId != TaskId)
            return;
        if (currentNode == null)
        {
            return;
        }
        if (currentTextObj == null)
        {
            NKDebugTool.LogError("—————————SenceTextManager：：currentTextObj == null  TaskID == " + TaskId);
            return;
        }
        if (currentTriggerTaskId == TaskId && currentNode != null)
            if (currentNode.Condition == 1)
            {
                // Rows with Condition 1 replay on task receipt. Switching the object off and then
                // on makes Unity run its disable and enable callbacks again, which restarts
                // whatever those callbacks start.
                currentTextObj.effectObj.gameObject.SetActive(false);
                currentTextObj.effectObj.gameObject.SetActive(true);
            }
    }

    /// <summary>
    /// Same guard chain as GetNewTask, but for task completion; rows with Condition 3 replay here.
    /// </summary>
    public void TaskComplete(int TaskId)
    {
        if (!isTrigger)
            return;
        if (currentTriggerTaskId != TaskId)
            return;
        if (currentTextObj == null)
        {
            NKDebugTool.LogError("—————————SenceTextManager：：currentTextObj == null  TaskID == " + TaskId);
            return;
        }
        if (currentTriggerTaskId == TaskId)
            if (currentNode.Condition == 3)
            {
                // Same off-then-on switch, so the object's enable callbacks run again.
                currentTextObj.effectObj.gameObject.SetActive(false);
                currentTextObj.effectObj.gameObject.SetActive(true);
            }
    }

    /// <summary>
    /// Reads BirthPoint for one TextCollision entry of a map and converts it to world units; an
    /// empty or missing attribute yields Vector3.zero.
    /// </summary>
    public Vector3 GetTriggerTargetPos(int mapColde, int targetId)
    {
        string mainSubSpeedString = GetTextConfigXelement(mapColde, targetId, "BirthPoint");
        if (string.IsNullOrEmpty(mainSubSpeedString))
            return Vector3.zero;

        string[] speedArr = mainSubSpeedString.Split(',');
        // Coordinates are stored as integers in thousandths: "1500,0,-2500" becomes (1.5, 0,
        // -2.5). Fewer than three parts, or a part that is not an integer, makes int.Parse or the
        // indexing throw.
        Vector3 MainSubPosition = new Vector3(int.Parse(speedArr[0]) * 0.001f, int.Parse(speedArr[1]) * 0.001f, int.Parse(speedArr[2]) * 0.001f);
        return MainSubPosition;

    }

    /// <summary>
    /// Loads the map's SenceTextCollision.xml, picks the TextCollision element whose ID attribute
    /// matches targetID, and returns the requested attribute, with an empty string as the default.
    /// </summary>
    public string GetTextConfigXelement(int mapCode, int targetID, string targetRoot)
    {
        string collisionXmlPath = StringUtils.substitute("SenceTextCollision.xml");
        XElement gameMapSettingsXml = GameGlobal.GetGameMapSettingsXml(mapCode, collisionXmlPath);
        XElement XmlEl = GameGlobal.GetXElement(gameMapSettingsXml, "TextCollision", "ID", targetID.ToString());
        string valueStr = GameGlobal.GetXElementAttributeStr(XmlEl, targetRoot, string.Empty);

        return valueStr;
    }

    /// <summary>
    /// Rebuilds all scene text triggers for a map; if the file is missing it reports an error and
    /// the list stays empty after Clear.
    /// </summary>
    public void InitSenceTextCollision(int mapcode)
    {
        // Clear must run first so that triggers from the previous map are destroyed before new
        // ones are added.
        Clear();
        string collisionXmlPath = StringUtils.substitute("SenceTextCollision.xml");
        XElement gameMapSettingsXml = GameGlobal.GetGameMapSettingsXml(mapcode, collisionXmlPath);
        if (gameMapSettingsXml == null)
        {
            GameErrorInfo.AddErrMsg(string.Format(GameGlobal.GetLang("加载地图传送点文件失败: {0}"), collisionXmlPath));
            return;
        }
        List<XElement> trapXmlDataCenterArr = GameXmlManager.GetXElementList(gameMapSettingsXml, "TextCollision");
        if (trapXmlDataCenterArr == null)
            return;
        for (int i = 0; i < trapXmlDataCenterArr.Count; i++)
        {
            XElement element = trapXmlDataCenterArr[i];
            SenceTextObj Text = new SenceTextObj();
            Text.ID = GameGlobal.GetXElementAttributeInt(element, "ID");
            // On low-memory devices, entries with these four IDs are skipped and no object is
            // created for them.
            if (GameGlobal.ISLowMemory)
            {
                if (Text.ID == 4 || Text.ID == 5 || Text.ID == 6 || Text.ID == 9)
                    continue;
            }
            Text.Tip = GameGlobal.GetXElementAttributeStr(element, "Tip", string.Empty);
            Text.MapCode = GameGlobal.GetXElementAttributeInt(element, "MapCode");
            string ToDirecStr = GameGlobal.GetXElementAttributeStr(element, "ToDirection", string.Empty);

            // ToDirection, BirthPoint, Radius, Quation and TargetPoint must each split into at
            // least three integer parts; otherwise parsing throws and the remaining entries are
            // not built.
            string[] centor = ToDirecStr.Split(',');
            Vector3 ToDirection = new Vector3(int.Parse(centor[0]) * 0.001f, int.Parse(centor[1]) * 0.001f, int.Parse(centor[2]) * 0.001f);
            Text.ToDirection = ToDirection;

            string birPointStr = GameGlobal.GetXElementAttributeStr(element, "BirthPoint", string.Empty);
            string[] birPoint = birPointStr.Split(',');
            Vector3 birthPointPos = new Vector3(int.Parse(birPoint[0]) * 0.001f, int.Parse(birPoint[1]) * 0.001f, int.Parse(birPoint[2]) * 0.001f);
            Text.BirthPoint = birthPointPos;

            string radiusStr = GameGlobal.GetXElementAttributeStr(element, "Radius", string.Empty);
            string[] radiu = radiusStr.Split(',');
            Vector3 radiuPos = new Vector3(int.Parse(radiu[0]) * 0.001f, int.Parse(radiu[1]) * 0.001f, int.Parse(radiu[2]) * 0.001f);
            Text.Radius = radiuPos;


            string EffectPointStr = GameGlobal.GetXElementAttributeStr(element, "EffectPoint", string.Empty);
            string[] effecPoint = EffectPointStr.Split(',');

            // EffectPoint is optional; with fewer than three parts the field keeps its default.
            if (effecPoint.Length >= 3)
            {
                Vector3 EffectPointPos = new Vector3(int.Parse(effecPoint[0]) * 0.001f, int.Parse(effecPoint[1]) * 0.001f, int.Parse(effecPoint[2]) * 0.001f);
                Text.EffectPoint = EffectPointPos;
            }

            string quationStr = GameGlobal.GetXElementAttributeStr(element, "Quation", string.Empty);
            string[] quation = quationStr.Split(',');
            Vector3 quationPos = new Vector3(int.Parse(quation[0]) * 0.001f, int.Parse(quation[1]) * 0.001f, int.Parse(quation[2]) * 0.001f);
            Text.Quation = quationPos;

            string TargetPointStr1 = GameGlobal.GetXElementAttributeStr(element, "TargetPoint", string.Empty);
            string[] TargetPoint1 = TargetPointStr1.Split(',');
            Vector3 TargetPosition1 = new Vector3(int.Parse(TargetPoint1[0]) * 0.001f, int.Parse(TargetPoint1[1]) * 0.001f, int.Parse(TargetPoint1[2]) * 0.001f);
            Text.TargetPoint = TargetPosition1;

            Text.PathEffect = GameGlobal.GetXElementAttributeStr(element, "PathEffect", string.Empty);
            Text.FilmPath = GameGlobal.GetXElementAttributeStr(element, "FilmPath", string.Empty);

            Text.SubSpeed = GameGlobal.GetXElementAttributeInt(element, "SubSpeed");

            Text.IsTriggerOnce = GameGlobal.GetXElementAttributeInt(element, "IsTriggerOnce");
            Text.TriggerType = GameGlobal.GetXElementAttributeInt(element, "TriggerType");
            Text.TaskOnlyID = GameGlobal.GetXElementAttributeInt(element, "TaskOnlyID");
            Text.TriggerEffect = GameGlobal.GetXElementAttributeStr(element, "TriggerEffect", string.Empty);
            Text.Forver = GameGlobal.GetXElementAttributeInt(element, "Forver");

            GameObject obj = new GameObject();
            // The birth point becomes the object's position, and ToDirection is used as Euler
            // angles in degrees for its rotation.
            obj.transform.position = birthPointPos;

            obj.transform.rotation = Quaternion.Euler(ToDirection);

            // Entries with TriggerType 6 get no collider; all others get a trigger box sized by
            // Radius, so "2000,3000,2000" gives a 2 by 3 by 2 box.
            if (Text.TriggerType != 6)
            {
                BoxCollider bc = obj.AddComponent<BoxCollider>();
                bc.size = radiuPos;
                bc.isTrigger = true;
            }
           
            obj.name = "SenceText" + Text.ID;

            // The trigger object itself is stored as effectObj, so the task handlers switch this
            // same object.
            Text.effectObj = obj;
            MovePosToTriggerSenceTextEvent boy = obj.AddComponent<MovePosToTriggerSenceTextEvent>();
            boy.InitTextCollision(Text);
            // Puts the object and its children on the SceneApha layer before the component is
            // tracked.
            GameUtility.ReplaceLayerInChildren(obj, LayerMask.NameToLayer("SceneApha"));
            _textList.Add(boy);
        }
    }
}
