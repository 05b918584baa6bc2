/*
 * Holds NodeKingHonor rows from NewKingHonor.xml and, at play time, fills the public
 * KingHonorXmlNodeDict keyed by each node's fubenID rather than a plain ID. Outside play mode
 * InitConfigData leaves the dictionary empty.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common;

public class ConfigKingHonor : ScriptableObject
    , INodeData<NodeKingHonor>
    , IConfigBaseData
{
    #region Xml 数据
    public NodeKingHonor[] _NodeList = null;
    public NodeKingHonor[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
	/// <summary>
	/// KingHonorXmlNodeDict字典
	/// </summary>
	public Dictionary<int, NodeKingHonor> KingHonorXmlNodeDict = new Dictionary<int, NodeKingHonor>();

	public string NK_CONFIG_KINGHONOR_FILE = "Config/NewKingHonor.Xml";
    #endregion


    #region IConfigBaseData 接口定义
    [HideInInspector]
    public string _pathAsset;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/NewKingHonor.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }

    /// <summary>
    /// Calling this twice in play mode rewrites the same keys, so the dictionary count does not
    /// change.
    /// </summary>
    public void InitConfigData()
    {
        #region 游戏运行环境下，初始化运行数据
        if (Application.isPlaying)
        {
            {

                NodeKingHonor node = null;
                // NodeList must not be null here, or Length throws.
                for (int i = 0; i < NodeList.Length; i++)
                {
                    node = NodeList[i];
                    int key = node.fubenID;
                    // A repeated fubenID is logged. The indexer assignment below then keeps the
                    // last node for that key, and initialisation carries on.
                    if (KingHonorXmlNodeDict.ContainsKey(key))
                    {
                        NKDebugTool.LogError("存在相同键值，key:" + key);
                    }
                    KingHonorXmlNodeDict[key] = node;
                }
            }
        }
        #endregion
    }
    #endregion
}
