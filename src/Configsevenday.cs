/*
 * Holds the rows of the sevenday table asset. Only while the game is playing, it turns them into a
 * map from zero-based day index to goodsid and a list of day numbers, then drops the rows.
 * InitConfigData needs _NodeList filled first. Afterwards NodeList is null, and only
 * OnWeekAwardDic and OnWeekAwardList carry the data.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Common.Data;

using TeldeRia.Common;
using TeldeRia.Common.Resource;

public class Configsevenday:ScriptableObject, INodeData<Sevenday>, IConfigBaseData
{
	public Sevenday[] _NodeList;
	#region Unity程序自动生成
	public Dictionary<int,string> OnWeekAwardDic				= new Dictionary<int,string>();
	public List<int> OnWeekAwardList						= new List<int>();
	#endregion

	/// <summary>
	/// 运行时 是否直接 初始化NodeList
	/// </summary>
	public bool RuntimeInit
	{
		get { return true;}
	}
	
	/// <summary>
	/// 表格资源 节点数组
	/// </summary>
	public Sevenday[] NodeList
	{
		get
		{
			return _NodeList;
		}
		set
		{
			_NodeList = value;
		}
	}
    [HideInInspector]
	public string _pathAsset;
	/// <summary>
	/// 表格 XML 路径
	/// </summary>
	public string PathXML
	{
		get { return "Assets/assetsbundle/config/gameres/Config/Activity/sevenday.xml";}
	}

	/// <summary>
	/// 表格 资源 路径
	/// </summary>
	public string PathAsset
	{
		get { return _pathAsset; }
		set{ _pathAsset = value; }
	}
	
	/// <summary>
	/// 从表格中加载的数据 初始化 ScriptData
	/// </summary>
	public void InitConfigData()
	{
        
		if(Application.isPlaying)
		{
			Sevenday node = null;
			
			int _key;  //  主键 int
			for(int i =0;i<_NodeList.Length;i++)
			{
				node = _NodeList[i];
                // Shifts the one-based day to a zero-based key, so day 1 becomes key 0 and day 7
                // becomes key 6.
                _key = node.day - 1;
				
				// A repeated key is only logged. The indexer assignment below overwrites it, so
				// the later row's goodsid wins, while OnWeekAwardList still gets both days.
				if(OnWeekAwardDic.ContainsKey( _key))
				{
					NKDebugTool.LogError("存在相同键值，key:" + _key);
				}

                OnWeekAwardList.Add(node.day);
				OnWeekAwardDic[ _key]			= node.goodsid;
			}
		
			NodeList       		= null;
		}
	}
}
