/*
 * Holds named system parameters as a Unity asset. In play mode InitConfigData indexes the
 * serialized NodeSystemParams rows by Name into Dict and copies three of them into int fields. The
 * other accessors read values through GetValueByName and parse them on first use. They cache the
 * result either in an instance field, with -1 as the unread marker, or in a static list. Each
 * static list is shared by every instance and is built only while it is still null, from whatever
 * Dict held at that moment.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Data;
public class ConfigSystemParams : ScriptableObject, INodeData<NodeSystemParams>, IConfigBaseData
{
    public string FileName="SystemParams";

    public string PATH = "Config/SystemParams.Xml";

    public int freeTime;

    public int freeCount;

    public int useCount;

    /// <summary>
    /// -1 marks the value as not yet read; GetCancelAutoMatchTime fills it.
    /// </summary>
    public int CancelAutoMatchTime = -1;

    /// <summary>
    /// -1 until GetDressUnlockLevel parses FashionUseLevel.
    /// </summary>
    private int UnLockDressLevel = -1;

    public Dictionary<string, NodeSystemParams> Dict = new Dictionary<string, NodeSystemParams>();

    public NodeSystemParams[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    public NodeSystemParams[] NodeList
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
            return "Assets/assetsbundle/config/gameres/Config/SystemParams.Xml";
        }
    }

    public string PathAsset
    {
        get
        {
            return _pathAsset;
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
            NodeSystemParams infoNode = null;
            string index;
            for (int i = 0; i < NodeList.Length; i++)
            {
                infoNode = NodeList[i];
                index = infoNode.Name;
                // A duplicate Name is logged, and the later row wins.
                if (Dict.ContainsKey(index))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + index);
                }
                Dict[index] = infoNode;
                // int.Parse throws on a value that is not an integer, which stops the indexing of
                // the remaining rows.
                if (infoNode.Name == "timestop")
                {
                    freeTime = int.Parse(infoNode.Value);
                }
                if (infoNode.Name == "jingyan")
                {
                    freeCount= int.Parse(infoNode.Value);
                }
                if (infoNode.Name == "usegoods")
                {
                    useCount = int.Parse(infoNode.Value);
                }
            }
        }
    }

    private static List<int> m_ForceBlockSkillIDs;

    private static List<int> s_AutoAddMagicVGoodsIDs;

    public List<int> GetAutoAddMagicVGoodsIDs()
    {
        if (s_AutoAddMagicVGoodsIDs == null)
        {
            s_AutoAddMagicVGoodsIDs = new List<int>();
            // A missing key returns an empty string; as in ForceBlockSkillIDs, empty entries
            // are skipped here.
            string rawValue = GetValueByName("AutoAddMagicVGoodsIDs");
            string[] IDs = rawValue.Split(new char[]
            {
                ','
            });
            foreach (string id in IDs)
            {
                if (!string.IsNullOrEmpty(id))
                {
                    s_AutoAddMagicVGoodsIDs.Add(int.Parse(id));
                }
            }
        }
        return s_AutoAddMagicVGoodsIDs;
    }

    private static List<int> s_AutoAddLifeVGoodsIDs;

    private static List<int> s_SpecialGoodsIDs;
    /// <summary>
    /// If RecycleSecondConfirm is absent, the cache stays null, so every call retries the parse and
    /// returns false.
    /// </summary>
    public bool IsGoodsSpecial(int goodsID)
    {
        if (s_SpecialGoodsIDs == null)
        {
            TryParseSpecialGoodsIDs();
        }

        if (s_SpecialGoodsIDs != null)
        {
            return s_SpecialGoodsIDs.Contains(goodsID);
        }

        return false;
    }

    /// <summary>
    /// 尝试解析并缓存系统参数中的物品ID列表
    /// </summary>
    private void TryParseSpecialGoodsIDs()
    {
        // Every comma-separated entry must be an integer, since empty entries are not skipped
        // here. For example, '5,7' gives [5, 7], while '5,' makes int.Parse throw. The list is
        // assigned before parsing, so after a throw the partly filled list stays cached.
        NodeSystemParams param = null;
        if (Dict.TryGetValue("RecycleSecondConfirm", out param) && param != null)
        {
            s_SpecialGoodsIDs = new List<int>();
            var rawIDs = param.Value.Split(new char[] { ',' });
            foreach (string id in rawIDs)
            {
                s_SpecialGoodsIDs.Add(int.Parse(id));
            }
        }
    }
    
    /// <summary>
    /// Empty entries are skipped, so a missing key yields an empty list, which stays cached.
    /// </summary>
    public List<int> GetAllAutoAddLifeVGoodsIDs()
    {
        if (s_AutoAddLifeVGoodsIDs == null)
        {
            s_AutoAddLifeVGoodsIDs = new List<int>();
            string rawValue = GetValueByName("AutoAddLifeVGoodsIDs");
            string[] parseRes = rawValue.Split(',');
            foreach (string id in parseRes)
            {
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }
                var realID = int.Parse(id);
                s_AutoAddLifeVGoodsIDs.Add(realID);
            }
        }
        return s_AutoAddLifeVGoodsIDs;
    }


    public List<int> ForceBlockSkillIDs
    {
        get
        {
            // Built on the first read only; a missing key gives an empty list.
            if (m_ForceBlockSkillIDs == null)
            {
                string rawString = GetValueByName("ForceBlockSkill");
                string[] value = rawString.Split(',');

                m_ForceBlockSkillIDs = new List<int>();
                foreach (string s in value)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        m_ForceBlockSkillIDs.Add(int.Parse(s));
                    }
                }
            }
            return m_ForceBlockSkillIDs;
        }
        private set
        {
            m_ForceBlockSkillIDs = value;
        }
    }

    /// <summary>
    /// 获取时装解锁等级
    /// </summary>
    /// <returns></returns>
    public float GetDressUnlockLevel()
    {
        // While the level is unread, a missing or empty FashionUseLevel logs an error and -1 is
        // returned, and the lookup is tried again on the next call.
        if (UnLockDressLevel < 0)
        {
            string strValue = GetValueByName("FashionUseLevel");
            if (string.IsNullOrEmpty(strValue))
            {
                UnityEngine.Debug.LogError("can not find FashionUseLevel in SystemParams please check!");
            }
            else
            {
                UnLockDressLevel = int.Parse(strValue);
            }
        }
        return UnLockDressLevel;
    }

    /// <summary>
    /// 缓存取消自动匹配的时间（秒为单位）
    /// </summary>
    public float GetCancelAutoMatchTime()
    {
        // The key must exist and hold an integer: a missing key gives an empty string, and
        // int.Parse throws on it.
        if (CancelAutoMatchTime < 0)
        {
            CancelAutoMatchTime = int.Parse(GetValueByName("CancelAutomationMatching"));
        }
        return CancelAutoMatchTime;
    }

    /// <summary>
    /// Returns String.Empty for an unknown name; a null name makes Dictionary.TryGetValue throw.
    /// </summary>
    public string GetValueByName(string name)
    {
        string strValue = String.Empty;
        NodeSystemParams value;
        Dict.TryGetValue(name, out value);
        if (value != null)
        {
            strValue = value.Value;
        }
        return strValue;
    }
}
