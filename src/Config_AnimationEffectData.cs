/*
 * Defines an animation-effect row that ties a duration to lists of effect, audio, hit and
 * camera-shake IDs plus single shadow and dissolution IDs. It also defines a ScriptableObject
 * table that indexes rows two ways: by ID in _Dict and by Dec in AnimationNameKeyDic.
 * InitConfigData fills both maps from the serialized NodeList during play. LoadXmlNodes clears
 * both maps and refills them from the AnimationEffect XML.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;
using TeldeRia.Common.Data;

[System.Serializable]
public class AnimationEffectDataItem
{
    public int ID;
    public string Dec;
    public int LastTime;
    public int AnimationQueueId;
    public int[] EffectId;
    public int[] AudioId;
    public int[] HitId;
    public int ShadowsId;
    public int DissolutionId;
    public int[] ShakeCameraId;
    public float SpeedActor;

    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID",-1);
        this.Dec = GameGlobal.GetXElementAttributeStr(xml, "Dec",string.Empty);
        this.LastTime = GameGlobal.GetXElementAttributeInt(xml, "LastTime",-1);
        this.AnimationQueueId = GameGlobal.GetXElementAttributeInt(xml, "AnimationQueueId",-1);
        // Each StrToIntGroup call receives xml.Parent.ToString(), the whole table rendered as XML
        // text. With four such reads, each row renders it four times, and xml must have a parent.
        this.EffectId = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "EffectId");
        this.AudioId = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "AudioId");
        this.HitId = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "HitId");
        this.ShadowsId = GameGlobal.GetXElementAttributeInt(xml, "ShadowsId",-1);
        this.DissolutionId = GameGlobal.GetXElementAttributeInt(xml, "DissolutionId",-1);
        this.ShakeCameraId = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "ShakeCameraId");
        this.SpeedActor = GameGlobal.GetXElementAttributeFloat(xml, "SpeedActor",-1);
    }
}


//scriptable引用打包(使用new())
public class Config_AnimationEffectDataItem : ScriptableObject, INodeData<AnimationEffectDataItem>, IConfigBaseData
{
    /// <summary>
    /// These serialized rows are used by InitConfigData; LoadXmlNodes does not write them.
    /// </summary>
    public AnimationEffectDataItem[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
    #region 表的路径
    /// <summary>
    /// The relative path given to GameGlobal.GetGameXml. As a serialized public field, a value
    /// saved in the asset takes precedence over this initializer.
    /// </summary>
    public string NK_CONFIG_PATH = "Config/AnimationEffect/AnimationEffect.xml";
    #endregion
    //使用直接加载scriptable dictionary 不会预先生成，需要时手动调用init
   public Dictionary<int, AnimationEffectDataItem> _Dict = new Dictionary<int, AnimationEffectDataItem>();
   /// <summary>
   /// Keyed by Dec. Rows without Dec all get string.Empty as their key, so only one such row is
   /// kept.
   /// </summary>
   public Dictionary<string, AnimationEffectDataItem> AnimationNameKeyDic = new Dictionary<string, AnimationEffectDataItem>();
#region INodeData
    public Config_AnimationEffectDataItem()
    {
        
    }
    public bool RuntimeInit { get { return true; } }
    public AnimationEffectDataItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/AnimationEffect/AnimationEffect.xml";}
    }

	public string PathAsset
	{
		get { return _pathAsset; }
		set { _pathAsset = value; }
	}
	public void InitConfigData()
	{
	    if (Application.isPlaying)
	    {
	        AnimationEffectDataItem item = null;
	        for (int i = 0; i < NodeList.Length; i++)
	        {
	            item = NodeList[i];
	            int key = item.ID;
	            // This is an indexer write, not Add as in the other tables, so duplicate IDs or a
	            // repeated call do not throw, and each key keeps the last row.
	            _Dict[key] = item;
	            // A later row with the same ID or Dec replaces the earlier one.
	            AnimationNameKeyDic[item.Dec] = item;
	        }
	    }
	}
	public void LoadXmlNodes()
	{
	    // Both maps are cleared so that a reload leaves no rows from a previous load in either
	    // lookup.
	    _Dict.Clear();
	    AnimationNameKeyDic.Clear();
	    XElement element = GameGlobal.GetGameXml(NK_CONFIG_PATH);
	    if (element == null)
	    {
	        NKDebugTool.LogError("������Ϊ��");
	        return;
	    }
	    List<XElement> elementList = GameGlobal.GetXElementList(element, "Item");
	    if (elementList == null || elementList.Count <= 0)
	    {
	        NKDebugTool.LogError("������Ϊ��");
	        return;
	    }
        AnimationEffectDataItem item = null;
	    for (int index = 0; index < elementList.Count; ++index)
	    {
	        item = new AnimationEffectDataItem();
	        item.CopyFrom(elementList[index]);
	        _Dict[item.ID] = item;
	        // Like the ID indexer above, a later row with the same Dec replaces the earlier one.
	        AnimationNameKeyDic[item.Dec] = item;
	    }
	}
	#endregion
}
