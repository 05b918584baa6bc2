/*
 * Builds an ID-keyed robot table from serialized RobotDataItem records and answers lookups by ID.
 * In play mode InitConfigData adds each record to RobotDataItemDic and then clears NodeList.
 * Before that, or outside play mode, the dictionary is empty and both lookups report a miss.
 * RobotDataItem.CopyFrom fills one record from the attributes of an XML element.
 */
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;


namespace TeldeRia.Common.Config
{
    public class ConfigRobot : ScriptableObject, INodeData<RobotDataItem>, IConfigBaseData
    {
        public string NK_CONFIG_ROBOT = "Config/Robot.Xml";
        public RobotDataItem[] _NodeList = null;

        public bool RuntimeInit { get { return true; } }
        public RobotDataItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
        public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Robot.Xml"; } }
        [HideInInspector]
        public string _pathAsset;
        public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }
        public void InitConfigData()
        {
            if (Application.isPlaying)
            {
                RobotDataItem node = null; ;
                int key;
                for (int i = 0; i < NodeList.Length; i++)
                {
                    node = NodeList[i];
                    key = node.ID;
                    // A repeated ID is logged, and Add then throws ArgumentException for that key,
                    // ending the loop before NodeList is cleared.
                    if (RobotDataItemDic.ContainsKey(key))
                    {
                        NKDebugTool.LogError("存在相同键值，key:" + key);
                    }
                    RobotDataItemDic.Add(key, node);
                }

                NodeList = null;
            }
        }
        /// <summary>
        /// Public and filled only by InitConfigData; keys are RobotDataItem.ID.
        /// </summary>
        public Dictionary<int, RobotDataItem> RobotDataItemDic = new Dictionary<int, RobotDataItem>();
        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public RobotDataItem GetRobotItemById(int id)
        {
            RobotDataItem item = null;
            if (RobotDataItemDic.ContainsKey(id))
            {
                item = RobotDataItemDic[id];
            }
            return item;
        }
        /// <summary>
        /// Gives -1 for an unknown ID, the same value CopyFrom passes as the default for MapCode.
        /// </summary>
        public int GetRobotMapCodeByID(int id)
        {
            int code = -1;
            if (RobotDataItemDic.ContainsKey(id))
            {
                code = RobotDataItemDic[id].MapCode;
            }
            return code;
        }

    }
}

[Serializable]
public class RobotDataItem 
{
    public int ID;
    public string Name;
    public int Level;
    public int Occupation;
    public int Sex;
    public int MapCode;
    public int PosX;
    public int PosY;
    public float Direction;
    public int RobotCamp;
    public int MaxLifeV;
    public int MaxMagicV;


    /// <summary>
    /// Reads each attribute with a default: -1 for numbers, including the float Direction, and an
    /// empty string for Name. Fields are overwritten in place, so calling it on an existing record
    /// replaces all twelve values.
    /// </summary>
    public void CopyFrom(XElement xml)
    {

        ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        Name = GameGlobal.GetXElementAttributeStr(xml, "Name", string.Empty);
        Level = GameGlobal.GetXElementAttributeInt(xml, "Level", -1);
        Occupation = GameGlobal.GetXElementAttributeInt(xml, "Occupation", -1);
        Sex = GameGlobal.GetXElementAttributeInt(xml, "Sex", -1);
        MapCode = GameGlobal.GetXElementAttributeInt(xml, "MapCode", -1);
        PosX = GameGlobal.GetXElementAttributeInt(xml, "PosX", -1);
        PosY = GameGlobal.GetXElementAttributeInt(xml, "PosY", -1);
        Direction = GameGlobal.GetXElementAttributeFloat(xml, "Direction", -1);
        RobotCamp = GameGlobal.GetXElementAttributeInt(xml, "RobotCamp", -1);
        MaxLifeV = GameGlobal.GetXElementAttributeInt(xml, "MaxLifeV", -1);
        MaxMagicV = GameGlobal.GetXElementAttributeInt(xml, "MaxMagicV", -1);
    }

}
