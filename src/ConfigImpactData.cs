using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

/// <summary>
/// Prepares ImpactLogicData entries in two stages. Outside play mode, InitConfigData calls
/// InitConfigItem on each node. During play, it indexes the nodes by Id and gives that dictionary
/// to the ConfigSkill table obtained from DataTableManager. NodeList and _NodeList name the same
/// array, so the loops may use either.
/// </summary>
public class ConfigImpactData:ScriptableObject,INodeData<ImpactLogicData>,IConfigBaseData
    {
        /// <summary>
        /// ImpactLogicData字典
        /// </summary>
        private Dictionary<int, ImpactLogicData> impactLogicDataMgr = new Dictionary<int, ImpactLogicData>();

    #region Xml 数据
    public ImpactLogicData[] _NodeList = null;
    public  ImpactLogicData[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    #endregion

    #region IConfigBaseData 接口定义
    [HideInInspector]
    public string _pathAsset;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Skill/ImpactData.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }
	public bool RuntimeInit
	{
		get { return true; }
	}

    public void InitConfigData()
    {
        #region 游戏运行环境下，清除无用数据
        if (!Application.isPlaying)
        {
            ImpactLogicData node = null;
            // Runs in the editor, not during play; a null _NodeList throws on Length.
            for (int i = 0; i < _NodeList.Length; i++)
            {
                node = NodeList[i];
                node.InitConfigItem();
            }
        }
        #endregion

        #region 游戏运行环境下，初始化运行数据
        else
        {
            {
                ImpactLogicData node = null;
                for (int i = 0; i < _NodeList.Length; i++)
                {
                    node = NodeList[i];
                  // A repeated Id is logged, then Dictionary.Add throws ArgumentException and the
                  // remaining nodes are not indexed.
                  int key = node.Id;
                    if (impactLogicDataMgr.ContainsKey(key))
                    {
                        NKDebugTool.LogError("存在相同键值，key:" + key);
                    }
                    impactLogicDataMgr.Add(key, node);
                }
            }
				// Sets impactLogicDataMgr on the ConfigSkill instance, and only after every node
				// was added.
				DataTableManager.Get<ConfigSkill>().impactLogicDataMgr=impactLogicDataMgr;
        }
        #endregion
    }
    #endregion
}
