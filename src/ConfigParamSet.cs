/*
 * Wraps an array of NodeParamItem records in a Unity ScriptableObject asset that satisfies
 * INodeData<NodeParamItem>. NodeList reads and writes the serialized _NodeList field directly.
 * Because InitConfigData is empty and RuntimeInit is false, the array is used exactly as stored.
 */
using System;
using UnityEngine;




public  class ConfigParamSet : UnityEngine.ScriptableObject, INodeData<NodeParamItem>
{
    public static readonly string PATH = "Config/ConfigParamSet.Xml";

    public NodeParamItem[] _NodeList = null;


    // INodeData chufashuju
    public bool RuntimeInit { get { return false; } }

    public NodeParamItem[] NodeList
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

    /// <summary>
    /// Joins Config_ABPath.PathXML with the same relative path that PATH holds.
    /// </summary>
    public string PathXML { get { return Config_ABPath.PathXML + "Config/ConfigParamSet.Xml"; } }
    [HideInInspector]
    public string _pathAsset;
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }
    public void InitConfigData()
    {
    }
}



/// <summary>
/// Each field starts at -1 until serialized data sets it.
/// </summary>
[Serializable]
public class NodeParamItem
{
    /// <summary>
    /// 角色死亡设置
    /// </summary>
    public int RoleDeadSetup = -1;

    /// <summary>
    /// 魔法冷却额外倍速
    /// </summary>
    public int MagicSpeed = -1;

    /// <summary>
    /// 挽回金额
    /// </summary>
    public int DeathPracticeGold = -1;

    /// <summary>
    /// 挽回灵符
    /// </summary>
    public int DeathPracticeDiamond = -1;
}
