/*
 * Outside play mode, InitConfigData reads two integer settings, minLevel and EveryDaylimitNumber,
 * from the guild XML into public fields and then drops the node array. In play mode InitConfigData
 * does nothing, so minLevel and limitNumber hold whatever values the asset already carries.
 */
using UnityEngine;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common;

public class ConfigGuildZhanLongTang:ScriptableObject,INodeData<ConfigPublicItem>,IConfigBaseData
    {
    #region Xml 数据
	public string NK_CONFIG_GUILDZHANGLONGTANG = "Config/Guildotherconfig/GuildZhanLongTang.Xml";
	public int minLevel;
	public int limitNumber;
    public ConfigPublicItem[] _NodeList = null;
    public ConfigPublicItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    #endregion

	//缓存XML源数据
	private void  PreCacheGoodsXmlNodes()
	{
		XElement xml = null;
	        // The Windows editor loads the file through GameXmlManager, and every other platform
	        // goes through GameGlobal.GetGameResXml; both use the same relative path,
	        // NK_CONFIG_GUILDZHANGLONGTANG.
	        if (Application.platform == RuntimePlatform.WindowsEditor)
	        {
	            xml = GameXmlManager.GetGameXml(NK_CONFIG_GUILDZHANGLONGTANG);
	        }
	        else
	        {
	            xml =  GameGlobal.GetGameResXml(NK_CONFIG_GUILDZHANGLONGTANG);
	        }
	    // If the loader returns no XML, both fields keep their earlier values.
	    if (xml == null)
	        {
	            return;
	        }
xml = GameGlobal.GetXElement(xml, "configuration");
// The XML attribute EveryDaylimitNumber feeds limitNumber; the names differ, so renaming the
// attribute means changing this string.
minLevel = GameGlobal.GetXElementAttributeInt(xml, "minLevel", -1, false);
limitNumber = GameGlobal.GetXElementAttributeInt(xml, "EveryDaylimitNumber", -1, false);
	}

    #region IConfigBaseData 接口定义
    [HideInInspector]
    public string _pathAsset;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Guildotherconfig/GuildZhanLongTang.Xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }

    public void InitConfigData()
    {
        #region 游戏运行环境下，初始化运行数据
        if (!Application.isPlaying)
        {
			PreCacheGoodsXmlNodes();
			//清除无用数据
			_NodeList = null;
        }
        #endregion
	}
	#endregion
}
