/*
 * Defines a special-effect row with one audio ID, lists of hit and camera-shake IDs, a duration
 * and a SpeedActor value. A ScriptableObject table indexes these rows by ID and by Dec.
 * InitConfigData fills both lookups from the serialized NodeList only in play mode, using Add for
 * IDs. LoadXmlNodes clears both lookups and rebuilds them from the EffectSpecial XML using indexer
 * writes.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;
using TeldeRia.Common.Data;

[System.Serializable]
public class EffectSpecialDataItem
{
    public int ID;
    public string Dec;
    public int LastTime;
    public int AudioId;
    public int[] HitId;
    public int[] ShakeCameraId;
    public float SpeedActor;

    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID",-1);
        this.Dec = GameGlobal.GetXElementAttributeStr(xml, "Dec",string.Empty);
        this.LastTime = GameGlobal.GetXElementAttributeInt(xml, "LastTime",-1);
        // AudioId is a single int here, not an array as in the animation-effect row.
        this.AudioId = GameGlobal.GetXElementAttributeInt(xml, "AudioId",-1);
        // xml.Parent.ToString() renders the full table as text again for each of these two calls,
        // and a parentless element throws NullReferenceException.
        this.HitId = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "HitId");
        this.ShakeCameraId = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "ShakeCameraId");
        this.SpeedActor = GameGlobal.GetXElementAttributeFloat(xml, "SpeedActor",-1);
    }
}


//scriptable引用打包(使用new())
public class Config_EffectSpecialDataItem : ScriptableObject, INodeData<EffectSpecialDataItem>, IConfigBaseData
{
    /// <summary>
    /// Only InitConfigData reads these rows; LoadXmlNodes leaves them as they were.
    /// </summary>
    public EffectSpecialDataItem[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
    #region 表的路径
    /// <summary>
    /// The relative path given to GameGlobal.GetGameXml. As a serialized public field, a value
    /// saved in the asset takes precedence over this initializer.
    /// </summary>
    public string NK_CONFIG_PATH = "Config/AnimationEffect/EffectSpecial.xml";
    #endregion
    //使用直接加载scriptable dictionary 不会预先生成，需要时手动调用init
   public Dictionary<int, EffectSpecialDataItem> _Dict = new Dictionary<int, EffectSpecialDataItem>();
   /// <summary>
   /// The name lookup is keyed by Dec. A missing Dec becomes string.Empty, so only one unnamed row
   /// is kept.
   /// </summary>
   public Dictionary<string, EffectSpecialDataItem> EffectSpecialNameKeyDic = new Dictionary<string, EffectSpecialDataItem>();
#region INodeData
    public Config_EffectSpecialDataItem()
    {
        
    }
    public bool RuntimeInit { get { return true; } }
    public EffectSpecialDataItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/AnimationEffect/EffectSpecial.xml";}
    }

	public string PathAsset
	{
		get { return _pathAsset; }
		set { _pathAsset = value; }
	}
	public void InitConfigData()
	{
	    // Outside play mode nothing is indexed, so both lookups stay empty in the editor unless
	    // LoadXmlNodes runs.
	    if (Application.isPlaying)
	    {
	        EffectSpecialDataItem item = null;
	        for (int i = 0; i < NodeList.Length; i++)
	        {
	            item = NodeList[i];
	            int key = item.ID;
	            _Dict.Add(key, item);
	            // Throws on a duplicate ID or on a repeated call; a duplicate Dec is overwritten by
	            // the later row.
	            EffectSpecialNameKeyDic[item.Dec] = item;
	        }
	    }
	}
	public void LoadXmlNodes()
	{
	    // Both lookups are emptied first, and if the XML or its Item list is missing they remain
	    // empty.
	    _Dict.Clear();
        EffectSpecialNameKeyDic.Clear();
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
        EffectSpecialDataItem item = null;
	    for (int index = 0; index < elementList.Count; ++index)
	    {
	        item = new EffectSpecialDataItem();
	        item.CopyFrom(elementList[index]);
	        _Dict[item.ID] = item;
	        // A duplicate Dec, like a duplicate ID, is overwritten by the later row.
	        EffectSpecialNameKeyDic[item.Dec] = item;
	    }
	}
	#endregion
}
