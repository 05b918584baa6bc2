/*
 * Defines a highlight row (ID, StartTime, EndTime, colour ints) and a ScriptableObject table that
 * indexes such rows by ID. Rows reach _Dict in one of two ways: InitConfigData takes them from the
 * serialized NodeList in play mode, and LoadXmlNodes reads the AE_HighLight XML and builds fresh
 * rows with CopyFrom.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;
using TeldeRia.Common.Data;

[System.Serializable]
public class AE_HighLightDataItem
{
    public int ID;
    public int StartTime;
    public int EndTime;
    public int[] HightLightColor;


    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID",-1);
        this.StartTime = GameGlobal.GetXElementAttributeInt(xml, "StartTime",-1);
        this.EndTime = GameGlobal.GetXElementAttributeInt(xml, "EndTime",-1);
        // xml.Parent.ToString() renders the whole parent element as XML text, every sibling row
        // included, on each call. An element with no parent throws NullReferenceException here.
        this.HightLightColor = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "HightLightColor");
    }

}


//scriptable引用打包(使用new())
public class Config_AE_HighLightDataItem : ScriptableObject, INodeData<AE_HighLightDataItem>, IConfigBaseData
{
    public AE_HighLightDataItem[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
    #region 表的路径
    public string NK_CONFIG_PATH = "Config/AnimationEffect/AE_HighLight.xml";
    #endregion
    //使用直接加载scriptable dictionary 不会预先生成，需要时手动调用init
   public Dictionary<int, AE_HighLightDataItem> _Dict = new Dictionary<int, AE_HighLightDataItem>();
#region INodeData
    public Config_AE_HighLightDataItem()
    {
        
    }
    public bool RuntimeInit { get { return true; } }
    public AE_HighLightDataItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/AnimationEffect/AE_HighLight.xml";}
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
	        AE_HighLightDataItem item = null;
	        for (int i = 0; i < NodeList.Length; i++)
	        {
	            item = NodeList[i];
	            int key = item.ID;
	            // Add throws on a duplicate ID, and _Dict is not cleared first, so this must run
	            // only once per instance.
	            _Dict.Add(key, item);
	        }
	    }
	}
	public void LoadXmlNodes()
	{
	    // Clearing first makes a reload start fresh, and on either empty-data return below _Dict
	    // stays empty.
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
        AE_HighLightDataItem item = null;
	    for (int index = 0; index < elementList.Count; ++index)
	    {
	        item = new AE_HighLightDataItem();
	        item.CopyFrom(elementList[index]);
	        // A later row with the same ID replaces the earlier one without any error.
	        _Dict[item.ID] = item;
	    }
	}
	#endregion
}
