/*
 * Builds NPC action trigger areas for a map from its NpcActionTrigger.xml settings. Each Collision
 * element becomes a new GameObject holding a trigger BoxCollider and a SenceNpcActionCollide
 * component. That component gets the once-flag, NPC ID and action names, while position, rotation
 * and size are read as comma-separated integers in thousandths.
 */
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Config;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Util;
using TeldeRia.Client.Scene;
using JalraNia.TeldeRiaEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using System;
using TeldeRia.Client;

public class NpcActionTrigger : MonoBehaviour
{
    /// <summary>
    /// Created on first access to Instance and reused after that.
    /// </summary>
    private static NpcActionTrigger _Instance = null;
    public static NpcActionTrigger Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new NpcActionTrigger();
            return _Instance;
        }
    }
    void Start()
    {

    }
    /// <summary>
    /// Returns without creating anything when the map has no such XML or no Collision list. Each
    /// element is turned into one trigger object, and a missing or malformed coordinate makes
    /// int.Parse or the index access throw.
    /// </summary>
    public void InitActionTrigger(int MapCode)
    {
        string filepath = StringUtils.substitute("NpcActionTrigger.xml");
        XElement npcActionXML = GameGlobal.GetGameMapSettingsXml(MapCode, filepath);

        if (null == npcActionXML)
            return;

        List<XElement> collisionXml = GameXmlManager.GetXElementList(npcActionXML, "Collision");

        if (null == collisionXml)
            return;
        for (int i = 0; i < collisionXml.Count; i++)
        {
            XElement gameobj = collisionXml[i];

            int ID = GameGlobal.GetXElementAttributeInt(gameobj, "ID");
            int mapCode = GameGlobal.GetXElementAttributeInt(gameobj, "MapCode");
            string birthPoint = GameGlobal.GetXElementAttributeStr(gameobj, "BirthPoint");
            string[] bpoint = birthPoint.Split(',');
            // Example: BirthPoint "1500,0,-2000" becomes (1.5, 0, -2).
            Vector3 birthPoint_ = new Vector3(int.Parse(bpoint[0]) * 0.001f, int.Parse(bpoint[1]) * 0.001f, int.Parse(bpoint[2]) * 0.001f);

            string toDirection = GameGlobal.GetXElementAttributeStr(gameobj, "ToDirection");
            // Direction values may also be split on the full-width comma; the results are Euler
            // angles in thousandths of a degree.
            string[] tdirection = toDirection.Split(',', '，');
            Vector3 toDirection_ = new Vector3(int.Parse(tdirection[0]) * 0.001f, int.Parse(tdirection[1]) * 0.001f, int.Parse(tdirection[2]) * 0.001f);

            string radius = GameGlobal.GetXElementAttributeStr(gameobj, "Radius");
            string[] rdus = radius.Split(',');
            Vector3 radius_ = new Vector3(int.Parse(rdus[0]) * 0.001f, int.Parse(rdus[1]) * 0.001f, int.Parse(rdus[2]) * 0.001f);

            int isTriggerOnce = GameGlobal.GetXElementAttributeInt(gameobj, "IsTriggerOnce");
            int NpcID = GameGlobal.GetXElementAttributeInt(gameobj, "NpcID");
            string ActionName = GameGlobal.GetXElementAttributeStr(gameobj, "ActionName");
            string EndAction = GameGlobal.GetXElementAttributeStr(gameobj, "EndAction");

            //添加碰撞体组件
            GameObject triggerColiider = new GameObject();
            triggerColiider.transform.position = birthPoint_;
            triggerColiider.transform.rotation = Quaternion.Euler(toDirection_);

            BoxCollider triggerBoxCollider = triggerColiider.AddComponent<BoxCollider>();
            // Radius is used as the full box size, not as a half-extent.
            triggerBoxCollider.size = radius_;
            triggerBoxCollider.isTrigger = true;
            // The config ID in the name tells the trigger objects apart.
            triggerColiider.name = "SenceActionTriggerl" + ID.ToString();
            //添加碰撞体事件
            SenceNpcActionCollide senceText = triggerColiider.AddComponent<SenceNpcActionCollide>();
            senceText.initData(isTriggerOnce, NpcID, ActionName, EndAction);
        }
    }
    void Update()
    {

    }
}
