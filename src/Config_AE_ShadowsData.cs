/*
 * Defines a shadow-effect row with timing, interval, intensity and two colour int arrays, plus a
 * ScriptableObject table that indexes these rows by ID in _Dict. InitConfigData fills _Dict from
 * the serialized NodeList only while playing. LoadXmlNodes clears _Dict and refills it from the
 * AE_Shadows XML, creating each row through CopyFrom.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;
using TeldeRia.Common.Data;

[System.Serializable]
public class AE_ShadowsDataItem
{
    public int ID;
    public int StartTime;
    public int EndTime;
    public float Interval;
    public float Intension;
    public int[] MainColor;
    public int[] RimColor;

    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID",-1);
        this.StartTime = GameGlobal.GetXElementAttributeInt(xml, "StartTime",-1);
        this.EndTime = GameGlobal.GetXElementAttributeInt(xml, "EndTime",-1);
        this.Interval = GameGlobal.GetXElementAttributeFloat(xml, "Interval",-1f);
        this.Intension = GameGlobal.GetXElementAttributeFloat(xml, "Intension",-1f);
        // Here the separator is passed to GetXElementAttributeIntArray as the string ",", whereas
        // the float-array reads in the other rows pass the char ','.
        this.MainColor = GameGlobal.GetXElementAttributeIntArray(xml, "MainColor",",");
        this.RimColor = GameGlobal.GetXElementAttributeIntArray(xml, "RimColor",",");
    }
}


//scriptable引用打包(使用new())
public class Config_AE_ShadowsDataItem : ScriptableObject, INodeData<AE_ShadowsDataItem>, IConfigBaseData
{
    public AE_ShadowsDataItem[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
    #region 表的路径
    /// <summary>
    /// The relative path given to GameGlobal.GetGameXml. Because it is a serialized public field, a
    /// value saved in the asset takes precedence over this initializer.
    /// </summary>
    public string NK_CONFIG_PATH = "Config/AnimationEffect/AE_Shadows.xml";
    #endregion
    //使用直接加载scriptable dictionary 不会预先生成，需要时手动调用init
   public Dictionary<int, AE_ShadowsDataItem> _Dict = new Dictionary<int, AE_ShadowsDataItem>();
#region INodeData
    public Config_AE_ShadowsDataItem()
    {
        
    }
    public bool RuntimeInit { get { return true; } }
    public AE_ShadowsDataItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/AnimationEffect/AE_Shadows.xml";}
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
	        AE_ShadowsDataItem item = null;
	        for (int i = 0; i < NodeList.Length; i++)
	        {
	            item = NodeList[i];
	            int key = item.ID;
	            // Add throws on a duplicate ID, and nothing clears _Dict before the loop, so a
	            // second call throws too.
	            _Dict.Add(key, item);
	        }
	    }
	}
	public void LoadXmlNodes()
	{
	    _Dict.Clear();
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
        AE_ShadowsDataItem item = null;
	    for (int index = 0; index < elementList.Count; ++index)
	    {
	        item = new AE_ShadowsDataItem();
	        item.CopyFrom(elementList[index]);
	        // The indexer write means the last row with a given ID wins.
	        _Dict[item.ID] = item;
	    }
	}
	#endregion
}
