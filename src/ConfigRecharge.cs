/*
 * Two ScriptableObject tables of FundRecharge records turn a serialized array into an ID-keyed
 * dictionary and answer queries from it; they are identical except for the XML asset path each
 * reports. InitConfigData must run first, and only in play mode: it copies each _NodeList entry
 * into _ChargeDatas under its ID, then clears NodeList, so every later lookup reads the dictionary
 * alone. Single-record lookups return null when nothing matches, and list lookups return a fresh,
 * possibly empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;




public class ConfigRechargeAndrid : UnityEngine.ScriptableObject, INodeData<FundRecharge>,IConfigBaseData
{
    public FundRecharge[] _NodeList = null;

    
 

    // INodeData chufashuju
    public bool RuntimeInit
    {
        get { return true; }

    }

    public FundRecharge[] NodeList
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
            return "Assets/assetsbundle/config/gameres/Config/RechargeAndrid.xml";
        }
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
    /// <summary>
    /// Filled only by InitConfigData; before that call every lookup finds nothing.
    /// </summary>
    public Dictionary<int, FundRecharge> _ChargeDatas = new Dictionary<int, FundRecharge>();

     

    public void InitConfigData()
    {
        // Outside play mode, such as in the editor, the dictionary stays empty and _NodeList is
        // kept.
        if(!Application.isPlaying)
        {
            return;
        }

        FundRecharge frh = null;
        for (int i = 0; i < _NodeList.Length; i++)
        {
            frh = _NodeList[i];
            // Dictionary.Add throws ArgumentException when an ID repeats, so two records sharing
            // an ID stop the loop at the second one.
            _ChargeDatas.Add(frh.ID, frh);
        }


        // Drops the array reference once every record lives in _ChargeDatas, leaving the
        // dictionary as the only copy this object holds.
        NodeList = null;
      
    }
    /// <summary>
    /// 通过Id获取对应的充值选项信息
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public FundRecharge GetRechargeById(int Id)
    {
		// An unknown ID yields null rather than the KeyNotFoundException the indexer alone would
		// throw.
		if (_ChargeDatas.ContainsKey(Id)){
			return _ChargeDatas[Id];
		}
        
        return null;
    }
    /// <summary>
    /// 通过渠道和充值类型获取指定的充值信息
    /// </summary>
    /// <param name="channel"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public FundRecharge GetRechargeByChannelAndType(int channel,int type)
    {
        // Returns the first match met while enumerating the dictionary values. When several
        // records share a channel and type, which one comes back depends on that enumeration
        // order, not on their IDs.
        foreach (FundRecharge frh in _ChargeDatas.Values)
        {
            if (frh.Channel == channel && frh.Type == type)
            {
                return frh;
            }
        }
        return null;
    }
    /// <summary>
    /// 通过类型获取对应的列表
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<FundRecharge> GetRechargeListByType(int type)
    {
        // A new list is built on every call, so callers may modify it without touching the table.
        List<FundRecharge> _charList = new List<FundRecharge>();
        foreach (FundRecharge frh in _ChargeDatas.Values)
        {
            if (frh.Type == type)
            {
                _charList.Add(frh);
            }
        }

        return _charList;
    }
    /// <summary>
    /// 通过类型和渠道获取对应列表
    /// </summary>
    /// <param name="channel"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<FundRecharge> GetRechargeListByChannelAndType(int channel,int type)
    {
        // Same filter as GetRechargeByChannelAndType but collecting every match. For channel 2 and
        // type 1 it returns all records with Channel 2 and Type 1, or an empty list.
        List<FundRecharge> _charList = new List<FundRecharge>();
        foreach (FundRecharge frh in _ChargeDatas.Values)
        {
            if (frh.Channel == channel && frh.Type == type)
            {
                _charList.Add(frh);
            }
        }

        return _charList;
    }
}


/// <summary>
/// Repeats ConfigRechargeAndrid member for member; only PathXML differs, pointing at
/// RechargeItem.xml.
/// </summary>
public class ConfigRechargeItem : UnityEngine.ScriptableObject, INodeData<FundRecharge>, IConfigBaseData
{
    public FundRecharge[] _NodeList = null;




    // INodeData chufashuju
    public bool RuntimeInit
    {
        get { return true; }

    }

    public FundRecharge[] NodeList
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
            return "Assets/assetsbundle/config/gameres/Config/RechargeItem.xml";
        }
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
    public Dictionary<int, FundRecharge> _ChargeDatas = new Dictionary<int, FundRecharge>();



    /// <summary>
    /// Same one-time build as in ConfigRechargeAndrid: skipped outside play mode, throws on a
    /// repeated ID, then releases the array.
    /// </summary>
    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            return;
        }

        FundRecharge frh = null;
        for (int i = 0; i < _NodeList.Length; i++)
        {
            frh = _NodeList[i];
            _ChargeDatas.Add(frh.ID, frh);
        }

        NodeList = null;

        
    }
    /// <summary>
    /// 通过Id获取对应的充值选项信息
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public FundRecharge GetRechargeById(int Id)
    {
        if (_ChargeDatas.ContainsKey(Id))
        {
            return _ChargeDatas[Id];
        }

        return null;
    }
    /// <summary>
    /// 通过渠道和充值类型获取指定的充值信息
    /// </summary>
    /// <param name="channel"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public FundRecharge GetRechargeByChannelAndType(int channel, int type)
    {
        // First match in enumeration order, as in the Andrid table.
        foreach (FundRecharge frh in _ChargeDatas.Values)
        {
            if (frh.Channel == channel && frh.Type == type)
            {
                return frh;
            }
        }
        return null;
    }
    /// <summary>
    /// 通过类型获取对应的列表
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<FundRecharge> GetRechargeListByType(int type)
    {
        List<FundRecharge> _charList = new List<FundRecharge>();
        foreach (FundRecharge frh in _ChargeDatas.Values)
        {
            if (frh.Type == type)
            {
                _charList.Add(frh);
            }
        }

        return _charList;
    }
    /// <summary>
    /// 通过类型和渠道获取对应列表
    /// </summary>
    /// <param name="channel"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<FundRecharge> GetRechargeListByChannelAndType(int channel, int type)
    {
        List<FundRecharge> _charList = new List<FundRecharge>();
        foreach (FundRecharge frh in _ChargeDatas.Values)
        {
            if (frh.Channel == channel && frh.Type == type)
            {
                _charList.Add(frh);
            }
        }

        return _charList;
    }
}
