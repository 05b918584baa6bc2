using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Common.Data;

using TeldeRia.Common;
using TeldeRia.Common.Resource;





/// <summary>
/// Loads the online-time reward table; despite its name the collection is a list that keeps the
/// table's row order.
/// </summary>
public class Configtimegoods:ScriptableObject, INodeData<OnlineAwardNode>, IConfigBaseData
{
	public OnlineAwardNode[] _NodeList;
	#region Unity程序自动生成
	public List<OnlineAwardNode> OnlineAwardDic			        = new List<OnlineAwardNode>();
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
	public OnlineAwardNode[] NodeList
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
		get { return "Assets/assetsbundle/config/gameres/Config/Activity/timegoods.xml";}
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
                // A new list is built from the array each time, so repeated calls replace the
                // contents rather than append, and the array is left in place.
                OnlineAwardDic = new List<OnlineAwardNode>(_NodeList);
		}
	}
}
