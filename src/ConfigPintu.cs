/*
 * Holds the Pintu table. PintuNode is one serializable row of string values keyed by an integer
 * ID, and ConfigPintu is the asset that carries the rows. In play mode InitConfigData copies each
 * row into PintuXmlDic by ID and clears NodeList; outside play mode it does nothing.
 * GetPintuValueById and GetEraseValueById then read one string field of a row, picked by a
 * PintuType value.
 */
using TeldeRia.Common.Data;
using System.Collections.Generic;

public class ConfigPintu : UnityEngine.ScriptableObject, INodeData<PintuNode>, IConfigBaseData
{
    public PintuNode[] _NodeList;
    [UnityEngine.HideInInspector]
    public string _pathAsset;
    private readonly string Pintu = "Config/Pintu.xml";

    /// <summary>
    /// Lookup by PintuNode.ID, filled by InitConfigData. Both getters read only from here, so they
    /// return empty strings until it has run in play mode.
    /// </summary>
    public Dictionary<int, PintuNode> PintuXmlDic = new Dictionary<int, PintuNode>();

    #region INodeData<PintuNode> 成员

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    public PintuNode[] NodeList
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
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/Pintu.xml";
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
    #endregion

    #region IScriptableObjectData 成员

    public void InitConfigData()
    {
        if (!UnityEngine.Application.isPlaying)
            return;

        PintuNode Node = null;
        for (int i = 0; i < NodeList.Length; i++)
        {
            Node = NodeList[i];
            int key = Node.ID;
            // A duplicate ID is logged as an error but not rejected. The assignment below still
            // replaces the earlier row, so the last row with that ID wins.
            if (PintuXmlDic.ContainsKey(key))
            {
                NKDebugTool.LogError("存在相同键值，key:" + key);
            }
            PintuXmlDic[key] = Node;
        }
        // Clears the array after indexing, so InitConfigData has to run once, while NodeList still
        // holds the rows.
        NodeList = null;
    }
    #endregion

    #region Api
    /// <summary>
    /// 获取拼图的值信息
    /// </summary>
    public string GetPintuValueById(int id, PintuType type)
    {
        // Stays string.Empty when id is not in PintuXmlDic or type matches none of the eight
        // cases; otherwise it takes the row field named like the case.
        string result = string.Empty;
        PintuNode node = null;

        if (PintuXmlDic.TryGetValue(id, out node))
        {
            switch (type)
            {
                case PintuType.Pictuer:
                    {
                        result = node.Pictuer;
                    }
                    break;
                case PintuType.Piece:
                    {
                        result = node.Piece;
                    }
                    break;
                case PintuType.Start_Pos:
                    {
                        result = node.Start_Pos;
                    }
                    break;
                case PintuType.End_Pos:
                    {
                        result = node.End_Pos;
                    }
                    break;
                case PintuType.Finish:
                    {
                        result = node.Finish;
                    }
                    break;
                case PintuType.Fly:
                    {
                        result = node.Fly;
                    }
                    break;
                case PintuType.EffectName:
                    {
                        result = node.EffectName;
                    }
                    break;
                case PintuType.Pintumusic:
                    {
                        result = node.Pintumusic;
                    }
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// 获取拼图找东西的值
    /// </summary>
    public string GetEraseValueById(int id, PintuType type)
    {
        // Same lookup and same eight-way field mapping as GetPintuValueById, so for equal
        // arguments both methods return the same string.
        string result = string.Empty;
        PintuNode node = null;

        if (PintuXmlDic.TryGetValue(id, out node))
        {
            switch (type)
            {
                case PintuType.Pictuer:
                    {
                        result = node.Pictuer;
                    }
                    break;
                case PintuType.Piece:
                    {
                        result = node.Piece;
                    }
                    break;
                case PintuType.Start_Pos:
                    {
                        result = node.Start_Pos;
                    }
                    break;
                case PintuType.End_Pos:
                    {
                        result = node.End_Pos;
                    }
                    break;
                case PintuType.Finish:
                    {
                        result = node.Finish;
                    }
                    break;
                case PintuType.Fly:
                    {
                        result = node.Fly;
                    }
                    break;
                case PintuType.EffectName:
                    {
                        result = node.EffectName;
                    }
                    break;
                case PintuType.Pintumusic:
                    {
                        result = node.Pintumusic;
                    }
                    break;
            }
        }

        return result;
    }
    #endregion
}

/// <summary>
/// One row of the table. The getters return its string fields unchanged, and ID is the dictionary
/// key.
/// </summary>
[System.Serializable]
public class PintuNode
{
    public int ID;
    public string Pictuer;
    public string Piece;
    public string Start_Pos;
    public string End_Pos;
    public string Finish;
    public string Fly;
    public string EffectName;
    public string Pintumusic;
}
