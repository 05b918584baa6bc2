/*
 * Holds NPC rows and answers per-NPC queries by ID. In play mode, InitConfigData prepares each row
 * with SetTask2Dic and indexes it twice: in NPCVODict by ID, and in NPCsNamesDict from name to ID.
 * Outside play mode, it only calls InitConfigItem on each row. Every getter goes through
 * GetNPCVOByID and returns a fixed fallback when the ID is unknown.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using UnityEngine;

/// <summary>
/// 通过excel生成的文件
/// </summary>
public class ConfigNPCs : UnityEngine.ScriptableObject, INodeData<NPCInfoNode>, IConfigBaseData
{
    public string NK_CONFIG_NPCS_FILE = "Config/npcs.Xml";    //NPCXML文件名
    public string NK_CONFIG_NPCS_FILE_BINARY = "Config/npcs.txt";   //NPCXML文件二进制名
    public string NK_CONFIG_NPCS_NAME = "Confignpcs";   //NPC配置名

    //键值为NPCID
    public Dictionary<int, NPCInfoNode> NPCVODict = new Dictionary<int, NPCInfoNode>();
    //键值为NPC名字
    public Dictionary<string, int> NPCsNamesDict = new Dictionary<string, int>();
    public Dictionary<int, XElement> XmlNodeDic = new Dictionary<int, XElement>();

    public NPCInfoNode[] _NodeList;
    public NPCInfoNode[] NodeList  {get { return _NodeList;}  set { _NodeList = value; }   }  
    [HideInInspector]
    public string _pathAsset;

    public bool RuntimeInit
    {
        get { return true; }
    }
    public string PathXML
    {
        get
        {
            // Resolves to Assets/assetsbundle/config/XmlRes/gameres/Config/npcs.Xml.
            return
                "Assets/assetsbundle/config/XmlRes/gameres/" + "Config/npcs.Xml"; ;
        }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
		NPCInfoNode item = null;
        if (Application.isPlaying)
        {
            for (int index = 0; index < _NodeList.Length; index++)
            {
                item = _NodeList[index];
                item.SetTask2Dic();
                // Duplicate IDs or names are overwritten silently, so the last row wins. If two
                // NPCs share a name, only the later ID remains in NPCsNamesDict.
                NPCVODict[item.ID] = item;
                NPCsNamesDict[item.SName] = item.ID;
            }
        }
        else
        {
            for (int index = 0; index < _NodeList.Length; index++)
            {
                item = _NodeList[index];
                item.InitConfigItem();
            }
        }
    }

    /// <summary>
    /// 获取NPC名字
    /// </summary>
    /// <param name="npcID"></param>
    /// <returns></returns>
    public string GetNPCNameByID(int npcID)
    {
        NPCInfoNode t;
        if (NPCVODict.TryGetValue(npcID, out t))
        {
            return t.SName;
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取NPC数据
    /// </summary>
    public NPCInfoNode GetNPCVOByID(int npcID)
    {
        NPCInfoNode tempVO = null;
        if (NPCVODict.TryGetValue(npcID, out tempVO))
        {
            return tempVO;
        }
        return null;    //不存在指定NPC
    }

    public string GetNPC3DResNameByID(int npcID)
    {
        NPCInfoNode vo = GetNPCVOByID(npcID);
        if (vo == null)
        {
            return string.Empty;
        }
        return vo.ResName;
    }

    //NPC缩放
    public double GetNPC3DResScaleByID(int npcID)
    {
        NPCInfoNode vo = GetNPCVOByID(npcID);
        if (vo == null)
        {
            // An unknown NPC gets a scale of 1.
            return 1;
        }
        float scaleRate = vo.Scale;
        // Only negative values are reset: a Scale of -0.5 becomes 1, but 0 is returned as 0. The
        // float is widened to double on return.
        if (scaleRate < 0)
        {     
            scaleRate = 1;  //非法值重置
        }
        return scaleRate;
    }

    public string GetNPCSoundByID(int npcID)
    {
        NPCInfoNode vo = GetNPCVOByID(npcID);
        if (vo == null)
        {
            return string.Empty;
        }
        return vo.PlaySound;
    }
    public float GetNPCSoundIntervalByID(int npcID)
    {
        NPCInfoNode vo = GetNPCVOByID(npcID);
        if (vo == null)
        {
            return 0;
        }
        return vo.Interval;
    }
    public int GetNPCMapCode(int npcID)
    {
        NPCInfoNode vo = GetNPCVOByID(npcID);
        if (vo == null)
        {
            // An unknown NPC gives -1, while the sound getters above fall back to an empty string
            // and an interval of 0.
            return -1;
        }
        return vo.MapCode;
    }
}
