/*
 * Loads per-map settings into SettingNode records and indexes them by map code. In the editor,
 * InitConfigData walks the Maps children of the first serialized config item, fills the
 * serializable mapNodeDSetting list and then drops the raw item array. At play time the same
 * method rebuilds mapNodeDic from that list. ReadSetting is a second route that parses
 * Settings.xml straight into mapNodeDic, and it returns at once if the dictionary already holds
 * any entry.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using UnityEngine;

/// <summary>
/// Marked serializable so a list of these can be stored inside the ConfigSetting asset and carried
/// into play mode; every field is public, so Unity serializes each one.
/// </summary>
[System.Serializable]
public class SettingNode
{
    public int Code;

    public string Name;

    public int Level;

    public int FitLevel;

    public int PicCode;

    public string Music;

    public int AutoStart;

    /// <summary>
    /// 灭星场景 编号 ，目前没有用到...
    /// </summary>
    public string ResName;

    /// <summary>
    /// 地形分割
    /// </summary>
    public int SliceTerrain;

    /// <summary>
    /// 复活类型
    /// </summary>
    public int RealiveType;

    /// <summary>
    /// loading界面图片位置
    /// </summary>
    public int loadingImage;

    /// <summary>
    /// 商品离开地图会自动卖掉
    /// </summary>
    public string Goods;
    /// <summary>
    /// 地图宽度
    /// </summary>
    public int MapWidth;

    /// <summary>
    /// 地图高度
    /// </summary>
    public int MapHeight;
    /// <summary>
    /// 是否为安全区
    /// </summary>
    public int Anquanqu;

    public int Mount;
    /// <summary>
    /// 主城中的pk地图
    /// </summary>
    public int PkMap;
    /// <summary>
    /// 孢子喷发ID
    /// </summary>
    public int SporeBloom;
    /// <summary>
    /// 是否允许3D操作视角
    /// </summary>
    public int ViewThreeD;

    /// <summary>
    ///  空闲状态下镜头指向的点。
    /// </summary>
    public string FirstJingTou;

    /// <summary>
    /// Copies one map entry's attributes into this node by attribute name; the names must match the
    /// config item's keys exactly, including case such as loadingImage.
    /// </summary>
    public void SetNode(ConfigPublicItem configPublicItem)
    {
        Code = configPublicItem.GetAttributeValue<int>("Code");
        Name = configPublicItem.GetAttributeValue<string>("Name");
        Level = configPublicItem.GetAttributeValue<int>("Level");
        FitLevel = configPublicItem.GetAttributeValue<int>("FitLevel");
        PicCode = configPublicItem.GetAttributeValue<int>("PicCode");
        Music = configPublicItem.GetAttributeValue<string>("Music");
        AutoStart = configPublicItem.GetAttributeValue<int>("AutoStart");
        ResName = configPublicItem.GetAttributeValue<string>("ResName");
        SliceTerrain = configPublicItem.GetAttributeValue<int>("SliceTerrain");
        RealiveType = configPublicItem.GetAttributeValue<int>("RealiveType");
        loadingImage = configPublicItem.GetAttributeValue<int>("loadingImage");
        Goods = configPublicItem.GetAttributeValue<string>("Goods");
        MapWidth = configPublicItem.GetAttributeValue<int>("MapWidth");
        MapHeight = configPublicItem.GetAttributeValue<int>("MapHeight");
        Anquanqu = configPublicItem.GetAttributeValue<int>("Anquanqu");
        Mount = configPublicItem.GetAttributeValue<int>("Mount");
        PkMap = configPublicItem.GetAttributeValue<int>("PkMap");
        // The attribute is named SporeBloomID while the field is SporeBloom, and ReadSetting uses
        // the same attribute name; renaming one side alone loses the value.
        SporeBloom = configPublicItem.GetAttributeValue<int>("SporeBloomID");
        ViewThreeD = configPublicItem.GetAttributeValue<int>("ViewThreeD");
        FirstJingTou = configPublicItem.GetAttributeValue<string>("FirstJingTou");
    }

}
/// <summary>
/// ScriptableObject asset for map settings: mapNodeDSetting is the serialized copy written in the
/// editor, and mapNodeDic is the runtime lookup built from it.
/// </summary>
public class ConfigSetting : ScriptableObject,INodeData<ConfigPublicItem>, IConfigBaseData
{
	//Asset 的config 映射
	public ConfigPublicItem[] _NodeList;

	/// <summary>
	/// Runtime lookup from map code to node. Unity does not serialize Dictionary fields, so this
	/// starts empty in a loaded asset until InitConfigData or ReadSetting fills it.
	/// </summary>
	public Dictionary<int, SettingNode> mapNodeDic = new Dictionary<int, SettingNode>();

	/// <summary>
	/// Serialized list that carries parsed nodes from the editor pass into play mode, where
	/// InitConfigData copies it into mapNodeDic.
	/// </summary>
	public List<SettingNode> mapNodeDSetting = new List<SettingNode>();

	public string _PathAsset = string.Empty;

   # region Config Part

    public bool RuntimeInit
    {
        get { return true; }
    }
    public ConfigPublicItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    public string PathAsset
    {
        get { return _PathAsset; }
        set { _PathAsset = value; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Settings.Xml"; }
    }
    public void InitConfigData()
    {

        // The editor pass parses the raw config items. The play pass in the else branch only
        // indexes the already-parsed list, so it touches no XML at runtime.
        if (!Application.isPlaying)
        {
            // Only the first item is read, and the Maps element is looked up beneath it; a null
            // first item leaves the list unchanged.
            var settings = _NodeList[0];
            if (settings == null)
            {
				return;
            }
            //"Maps"
            {
                ConfigPublicItem map;
                // Both conditions must hold before map.Child is iterated; otherwise no nodes are
                // added, but _NodeList is still cleared.
                if (settings.getItem("Maps", out map) && map.isExistChild)
                {
                    foreach (var mapchild in map.Child)
                    {
                        SettingNode mapNode = new SettingNode();
                        mapNode.SetNode(mapchild);
                        mapNodeDSetting.Add(mapNode);
                    }

                }
            }
            //滞空对象
            _NodeList = null;
        }
        else
        {
            // Indexer assignment rather than Add, so a later node with the same Code replaces the
            // earlier one instead of throwing. Example: codes 5, 7, 5 leave two keys, and key 5
            // points at the third node.
            SettingNode node = null;
            for (int i = 0; i < mapNodeDSetting.Count; i++)
            {
                node = mapNodeDSetting[i];
                mapNodeDic[node.Code] = node;
            }
        }
    }

    #endregion

    /// <summary>
    /// 读取已经配好的系统配置文件信息
    /// 为优化做出准备，每一个配置类单独配置一个asset文件
    /// 逐步分离
    /// </summary>
    public void ReadSetting()
    {
        // A non-empty dictionary means the maps were already loaded, by this method or by
        // InitConfigData at play time, so the XML is not read again.
        if (mapNodeDic.Count > 0)
        {
            return;
        }
        // Reads the Settings data by its relative game-resource path rather than by the Assets
        // path in PathXML.
        XElement mSoundXmlObject = GameGlobal.GetGameResXml("Config/Settings.xml");

        //"Maps"
        {
            XElement xml = GameGlobal.GetXElement(mSoundXmlObject, "Maps");

            List<XElement> xmlNodes = GameGlobal.GetXElementList(xml, "Map");

            for (int i = 0; i < xmlNodes.Count; ++i)
            {
                //int, 地图ID
                int code = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "Code");
                //string, 地图名称
                string name = GameGlobal.GetXElementAttributeStr(xmlNodes[i], "Name");
                //int, 地图等级
                int level = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "Level");
                //int, 建议等级
                int fitLevel = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "FitLevel");
                //int, 一级地图菜单显示的图标
                int picCode = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "PicCode");
                //string, 背景音乐
                string music = GameGlobal.GetXElementAttributeStr(xmlNodes[i], "Music");
                //int, 自动开始
                int autoStart = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "AutoStart");
                //string, 资源目录
                string resName = GameGlobal.GetXElementAttributeStr(xmlNodes[i], "ResName");
                //int, 地形分割
                int sliceTerrain = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "SliceTerrain");

                //int, 复活类型
                int realiveType = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "RealiveType");

                //int,loading界面图片位置
                int loadingImage = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "loadingImage");

                //string,离开地图会自动卖掉的商品
                string goods = GameGlobal.GetXElementAttributeStr(xmlNodes[i], "Goods");

                int mapWidth = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "MapWidth");
                int mapHeight = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "MapHeight");
                int anquanqu = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "Anquanqu");

                int mount = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "Mount");
                int pkMap = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "PkMap");
                // ViewThreeD and FirstJingTou are not read on this path, so nodes built here keep
                // 0 and null for those fields.
                int sporebloom = GameGlobal.GetXElementAttributeInt(xmlNodes[i], "SporeBloomID");
                SettingNode node = new SettingNode();
                node.Code = code;
                node.Name = name;
                node.Level = level;
                node.FitLevel = fitLevel;
                node.PicCode = picCode;
                node.Music = music;
                node.AutoStart = autoStart;
                node.ResName = resName;
                node.SliceTerrain = sliceTerrain;
                node.RealiveType = realiveType;
                node.loadingImage = loadingImage;
                node.Goods = goods;

                node.MapWidth = mapWidth;
                node.MapHeight = mapHeight;
                node.Anquanqu = anquanqu;
                node.Mount = mount;
                node.PkMap = pkMap;
                node.SporeBloom = sporebloom;

                // Add throws ArgumentException if a Code repeats, which stops the loop with the
                // earlier maps already stored; the play-time InitConfigData path overwrites
                // instead.
                mapNodeDic.Add(code, node);
            }
        }
    }
}
