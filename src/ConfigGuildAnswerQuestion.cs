/*
 * At play time, indexes the serialized ExaminationsNode array by each node's ID and hands the
 * resulting dictionary to ConfigExaminations; outside play mode InitConfigData does nothing.
 * PathXML names the XML source and PathAsset carries the asset path through the IConfigBaseData
 * interface.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;

public class ConfigGuildAnswerQuestion:ScriptableObject,INodeData<ExaminationsNode>,IConfigBaseData 
{
    #region Xml 数据
    public ExaminationsNode[] _NodeList = null;
    public  ExaminationsNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    /// <summary>
    /// ExaminationsNode字典
    /// </summary>
    private Dictionary<int, ExaminationsNode> GuildAnswerXmlNodeDict = new Dictionary<int, ExaminationsNode>();

    #endregion

    #region IConfigBaseData 接口定义
    [HideInInspector]
    public string _pathAsset;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/GuildAnswerQuestion.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }
	public bool RuntimeInit
	{
		get { return true; }
	}

    public void InitConfigData()
    {
        #region 游戏运行环境下，初始化运行数据
        if (Application.isPlaying)
        {
            {
                ExaminationsNode node = null;
                // _NodeList must be set before this runs, or reading Length throws. A repeated ID
                // is logged first, then Dictionary.Add throws ArgumentException, so the loop stops
                // at that node.
                for (int i = 0; i < _NodeList.Length; i++)
                {
                    node = _NodeList[i];
                    int key = node.ID;
                    if (GuildAnswerXmlNodeDict.ContainsKey(key))
                    {
                        NKDebugTool.LogError("存在相同键值，key:" + key);
                    }
                    GuildAnswerXmlNodeDict.Add(key, node);
                }
            }
            // Hands the filled dictionary to ConfigExaminations; this runs only after the loop, so
            // it already holds every node.
            ConfigExaminations.GuildAnswerXmlNodeDict = GuildAnswerXmlNodeDict;
        }
        #endregion
    }
    #endregion
}
