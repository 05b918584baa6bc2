/*
 * Holds the player table. The asset carries PlayerNode rows, and in play mode only InitConfigData
 * prepares each row with its InitConfigItem and indexes it twice: by Id in PlayerXmlNodeDict and
 * by Occupation in PlayerOccupationNodeDict. It then clears NodeList, and the two getters read
 * those dictionaries and return null on a miss.
 */
using TeldeRia.Common.Data;
using System.Collections.Generic;
using UnityEngine;

public class ConfigPlayer : ScriptableObject, INodeData<PlayerNode>, IConfigBaseData
{
    public PlayerNode[] _NodeList;

    //文件路径
    public string NK_CONFIG_PLAYER_FILE               = "Config/Player.xml";
    public string NK_CONFIG_PLAYER_FILE_BINARY        = "Config/Player.txt";

    public Dictionary<int, PlayerNode> PlayerXmlNodeDict = new Dictionary<int, PlayerNode>();
    public Dictionary<int, PlayerNode> PlayerOccupationNodeDict = new Dictionary<int, PlayerNode>();

    #region INodeData<PlayerNode> 成员
    public PlayerNode[] NodeList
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
    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }
    #endregion

    #region file
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Player.xml"; }
    }

    [HideInInspector]
    public string _pathAsset;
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
        PlayerNode Node = null;
        for (int i = 0; i < NodeList.Length; i++)
        {
            Node = NodeList[i];
            // Called before the row is stored, so both dictionaries hold only rows that have
            // already been through InitConfigItem.
            Node.InitConfigItem();

            
            int key = Node.Id;
            // Add throws ArgumentException on a repeated key, so both Id and Occupation must be
            // unique across rows. A throw here leaves the dictionaries partly filled and NodeList
            // not cleared.
            PlayerXmlNodeDict.Add(key, Node);
            PlayerOccupationNodeDict.Add(Node.Occupation, Node);
        }
        NodeList = null;
    }

    #endregion

    /// <summary>
    /// 根据Id获取职业配置表数据
    /// </summary>
    /// <param name="id">职业Id</param>
    public PlayerNode GetPlayerXmlNodeByID(int id)
    {
        // Ids of zero or below return null without a lookup; the occupation getter has no such
        // guard.
        if (id <= 0)
        {
            return null;
        }
        PlayerNode node = null;
        if (PlayerXmlNodeDict.TryGetValue(id, out node))
        {
            return node;
        }
        return null;
    }

    /// <summary>
    /// 根据职业ID获取职业配置表数据
    /// </summary>
    /// <param name="occupation">职业Id</param>
    public PlayerNode GetPlayerXmlNodeByOccupation(int occupation)
    {
        PlayerNode node = null;
        if (PlayerOccupationNodeDict.TryGetValue(occupation, out node))
        {
            return node;
        }
        return null;
    }

}
