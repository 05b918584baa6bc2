/*
 * Holds the effect-speed table as a ScriptableObject and indexes its AE_EffectSpeedDataItem rows
 * by ID in _Dict. InitConfigData fills _Dict from the serialized NodeList, and only in play mode.
 * LoadXmlNodes instead clears _Dict and refills it from the XML at NK_CONFIG_PATH, leaving
 * NodeList untouched.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;
using TeldeRia.Common.Data;

//scriptable引用打包(使用new())
public class Config_AE_EffectSpeedDataItem : ScriptableObject, INodeData<AE_EffectSpeedDataItem>, IConfigBaseData
{
    public AE_EffectSpeedDataItem[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
    #region 表的路径
    /// <summary>
    /// LoadXmlNodes passes this relative path to GameGlobal.GetGameXml, while PathXML gives the
    /// full asset path of the same table. Unity serializes public fields, so a value saved in the
    /// asset takes precedence over this initializer.
    /// </summary>
    public string NK_CONFIG_PATH = "Config/AnimationEffect/AE_EffectSpeed.xml";
    #endregion
    //使用直接加载scriptable dictionary 不会预先生成，需要时手动调用init
   public Dictionary<int, AE_EffectSpeedDataItem> _Dict = new Dictionary<int, AE_EffectSpeedDataItem>();
#region INodeData
    public Config_AE_EffectSpeedDataItem()
    {
        
    }
    public bool RuntimeInit { get { return true; } }
    public AE_EffectSpeedDataItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/AnimationEffect/AE_EffectSpeed.xml";}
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
	        AE_EffectSpeedDataItem item = null;
	        for (int i = 0; i < NodeList.Length; i++)
	        {
	            item = NodeList[i];
	            int key = item.ID;
	            // Add throws on a duplicate ID, and _Dict is not cleared first, so a second call
	            // with a non-empty NodeList also throws.
	            _Dict.Add(key, item);
	        }
	    }
	}
	public void LoadXmlNodes()
	{
		_Dict.Clear ();
		XElement element = GameGlobal.GetGameXml (NK_CONFIG_PATH);
		if(element == null)
		{
			NKDebugTool.LogError("表数据为空");
			return ;
		}
		List<XElement> elementList = GameGlobal.GetXElementList (element, "Item");
		if(elementList == null || elementList.Count <= 0)
		{
			NKDebugTool.LogError("表数据为空");
			return ;
		}
		AE_EffectSpeedDataItem item = null;
		for(int index = 0; index < elementList.Count; ++ index)
		{
			item = new AE_EffectSpeedDataItem();
			item.CopyFrom(elementList[index]);
			// The indexer write lets a later row with the same ID replace the earlier one.
			_Dict[item.ID] = item;
		}
	}
	#endregion
}
