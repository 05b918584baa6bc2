/*
 * Holds activity prompt rules. Each PromptNode ties an ActivityTipId to a level range, the asset
 * indexes the rows by that id in m_Cache at play time, and IsOpen checks the current role's level
 * against the range.
 */
using TeldeRia.Common.Data;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

[System.Serializable]
public class PromptNode
{
    public int ActivityTipId;
    public int[] LevelRange;
    public int AliveLogIn;

    /// <summary>
    /// Reads the three fields from attributes of the same names, passing -1 to the integer readers
    /// and "*" to the array reader.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        this.ActivityTipId = GameGlobal.GetXElementAttributeInt(xml, "ActivityTipId", -1);
        this.LevelRange = GameGlobal.GetXElementAttributeIntArray(xml, "LevelRange", "*");
        this.AliveLogIn = GameGlobal.GetXElementAttributeInt(xml, "AliveLogIn", -1);
    }
}

public class ConfigPrompt : ScriptableObject, INodeData<PromptNode>, IConfigBaseData
{

    public PromptNode[] _NodeList;
    private readonly string configPath = "Config/Activity/Prompt.xml";
    public Dictionary<int, PromptNode> m_Cache = new Dictionary<int, PromptNode>();
    [HideInInspector]
    public string _pathAsset;


    #region INodeData<PromptNode> 成员

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    public PromptNode[] NodeList
    {
        get
        {
            return this._NodeList;
        }
        set
        {
            this._NodeList = value;
        }
    }

    #endregion

    #region file
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Activity/Prompt.xml"; }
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
    #endregion

    #region IScriptableObjectData 成员

    public void InitConfigData()
    {
        if (!Application.isPlaying)
            return;

        PromptNode node = null;
        for (int i = 0; i < this.NodeList.Length; i++)
        {
            node = NodeList[i];
            int key = node.ActivityTipId;
            // A repeated id is logged, but the later row still replaces the earlier one.
            if (m_Cache.ContainsKey(key))
            {
                NKDebugTool.LogError("存在相同键值，key:" + key);
            }
            m_Cache[key] = node;
        }
        NodeList = null;
    }

    #endregion

    public bool IsOpen(int activityTipId)
    {
        bool result = false;

        // With no role data the tip is reported as closed.
        if (GameGlobal.Data.roleData == null) { return result; }

        PromptNode node = null;

        if (m_Cache.TryGetValue(activityTipId, out node))
        {
            int myLevel = GameGlobal.Data.roleData.Level;
            
            // The range is inclusive at both ends: with LevelRange [10, 30], levels 10 and 30 pass
            // and 31 fails. LevelRange needs at least two entries, or the indexing throws.
            result = myLevel >= node.LevelRange[0] && myLevel <= node.LevelRange[1];

        }
        else
        {
            // A tip id with no row counts as open, so only configured tips are restricted.
            result = true;
        }

        return result; 
    }

}
