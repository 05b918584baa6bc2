/*
 * Sorts gem-combination config rows into display lists for an item, filtered by the item's
 * category and the player's occupation. InitConfigData works in two modes. Outside play mode it
 * keeps only the level-1 rows in nodeList, ordered by how many gem subtypes each row needs. In
 * play mode it indexes every row by ID, and by subtype key and then level. GetListByGoodsData
 * draws its candidates from nodeList and uses the dictionaries to find the active combination and
 * to check the player's bag, so it relies on both modes' results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using System.Linq;
using TeldeRia.Common.Manager;

public class ConfigGemCombination : ScriptableObject, INodeData<GemCombinationNode>, IConfigBaseData {
	public GemCombinationNode[] _NodeList = null;
	[HideInInspector]
	public string _pathAsset = null;
	#region 各种数据模块的缓存集合
	public string GemCombinationPath = "Config/GemHole/GemCombination.xml";
	public Dictionary<int, GemCombinationNode> GemCombinationXmlDic=new Dictionary<int, GemCombinationNode>();
	/// <summary>
	/// Keyed first by GetSubTypeKey of a row's subtypes and category, then by Level. A later row
	/// with the same key and level overwrites the earlier one.
	/// </summary>
	public Dictionary<int,Dictionary<int,GemCombinationNode>> gemComBinationDic = new Dictionary<int, Dictionary<int, GemCombinationNode>>();
	/// <summary>
	/// Holds level-1 rows only. It is filled outside play mode and left in ascending SubTypeneed
	/// length by OrderByNodeList; the play-mode branch does not touch it.
	/// </summary>
	public List<GemCombinationNode> nodeList = new List<GemCombinationNode>();
	#endregion


	
	public bool RuntimeInit {
		get { return true; }
	}

	public GemCombinationNode[] NodeList {
		get { return _NodeList; }
		set { _NodeList = value; }
	}
	
	public string PathXML {
		get { return "Assets/assetsbundle/config/gameres/Config/GemHole/GemCombination.xml"; }
	}
	public string PathAsset {
		get { return _pathAsset; }
		set { _pathAsset = value; }
	}
	public void InitConfigData() {
		GemCombinationNode node=null;
		if (!Application.isPlaying) {
			for (int i = 0; i < NodeList.Length; i++)
			{
				node = NodeList[i];
				int id=node.ID;
				if (node.Level == 1)
				{
					nodeList.Add (node);
				}
			}
		OrderByNodeList ();	
		}
		else {
			for (int i = 0; i < NodeList.Length; i++)
			{  
				node = NodeList[i];
				GemCombinationXmlDic [node.ID] = node;
				int gemID=GetSubTypeKey (node.SubTypeneed, node.Categoriy);
				if (!gemComBinationDic.ContainsKey(gemID))
				{
					gemComBinationDic[gemID] = new Dictionary<int, GemCombinationNode>();
				}
				gemComBinationDic[gemID][node.Level] = node;

			}

		}
	}


	/// <summary>
	/// Packs the subtypes into decimal digits, with the first subtype lowest and the category one
	/// digit above the last. Example: subtypes {3,5} with category 2 give 3 + 5*10 + 2*100 = 253,
	/// while {5,3} give 235, so order matters. Null subtypes yield the category itself.
	/// </summary>
	public int GetSubTypeKey(int[] subTypes,int categoriy){
		int subNum=0; 
		if (subTypes!=null) {
			for (int i = 0; i < subTypes.Length; i++) {
				subNum += subTypes [i] * (int)Mathf.Pow (10, i);
			}
		}
		subNum += (int)Mathf.Pow (10, subTypes != null ? subTypes.Length : 0)*categoriy;
		return subNum;
	}
	/// <summary>
	/// Returns two new lists. bufferHaveList holds combinations that share a gem type with the
	/// item. bufferNotList holds the rest: first those where the player owns at least one needed
	/// gem, shortest recipes first, then those where none is owned.
	/// </summary>
	public void GetListByGoodsData(GoodsData good, out List<GemCombinationNode>bufferHaveList, out List<GemCombinationNode> bufferNotList){
		bufferHaveList = new List<GemCombinationNode> ();
		bufferNotList = new List<GemCombinationNode> ();
		bufferHaveList.Clear ();
		bufferNotList.Clear ();
		GoodNode goodNode = good == null ? null : DataTableManager.Get<ConfigGoods> ().GetGoodsXmlNodeByID (good.GoodsID);
		List<int> typeList = DataTableManager.Get<ConfigGemattribute> ().GetStoneTypeList (good);
		// Nothing counts as shared here, so every matching combination goes to the not-list split.
		// If the item itself is null, goodNode is null and both lists stay empty.
		if (good == null || good.HoleStates == null || good.HoleStates.Count == 0 || typeList.Count==0) {
			List<GemCombinationNode> buffer;
			buffer= new List<GemCombinationNode> ();
			ScreeningStoneListToBackHave (goodNode,bufferHaveList,ref bufferNotList,ref buffer);
			bufferNotList=bufferNotList.OrderBy(info=>info.SubTypeneed.Length).ToList();
			bufferNotList.AddRange (buffer);
			return;
		}
		ScreeningStoneListToGemHave (good,goodNode,typeList, ref bufferHaveList);
		List<GemCombinationNode> buffer1;
		buffer1= new List<GemCombinationNode> ();
		ScreeningStoneListToBackHave (goodNode,bufferHaveList,ref bufferNotList,ref buffer1);
		bufferNotList=bufferNotList.OrderBy(info=>info.SubTypeneed.Length).ToList();
		bufferNotList.AddRange (buffer1);
	}
	//筛选机制2分支
	private void ScreeningStoneListToGemHave(GoodsData goodsData,GoodNode goodNode,List<int> typeList,ref List<GemCombinationNode> bufferHaveList){
		if (GameGlobal.Data.roleData == null)
			return;
		Dictionary<int,List<GemCombinationNode>> dictionary1=new Dictionary<int, List<GemCombinationNode>>();
		for (int i = 0; i < nodeList.Count; i++) {
			if (nodeList [i] == null ||  nodeList[i].SubTypeneed==null) {
				continue;
			}
			if (nodeList [i].Categoriy != goodNode.Categoriy) {
				continue;
			}
			if (!nodeList [i].ToOccupation.ToList ().Contains (GameGlobal.Data.roleData.Occupation))
				continue;
			List<int> typeList1 = nodeList [i].SubTypeneed.ToList();
			// missingTypeCount is the number of the item's gem types that this combination lacks. Below
			// typeList.Count means at least one type is shared.
			int missingTypeCount=typeList.Except (typeList1).Count();
			if (missingTypeCount<typeList.Count) {
				if (!dictionary1.ContainsKey(missingTypeCount)) {
					dictionary1[missingTypeCount]=new List<GemCombinationNode>();
				}
				dictionary1[missingTypeCount].Add(nodeList[i]);
			}
		}
		// Groups are appended from zero missing types upward, each sorted by recipe length.
		// Example with item types {1,2,3}: {1,2,3,4} misses 0 and comes before {1,2}, which misses
		// 1; {4} misses 3 and was never grouped.
		for (int i = 0; i < typeList.Count; i++)
		{
			if (!dictionary1.ContainsKey(i))
			{
				continue;
			}
			bufferHaveList.AddRange(dictionary1[i].OrderBy(info => info.SubTypeneed.Length).ToList());
		}
		// The item's active combination may be a higher-level row that is not in nodeList. It is
		// therefore matched to the level-1 entry by subtype key rather than by ID, and that entry
		// is moved to the front.
		if (goodsData!=null && goodsData.GemCombinationEff!=null ) {
			GemCombinationNode gemCombinationNode=null;
			if (GemCombinationXmlDic.TryGetValue (goodsData.GemCombinationEff.GemConId, out gemCombinationNode)) {
				int subNum = GetSubTypeKey (gemCombinationNode.SubTypeneed, gemCombinationNode.Categoriy); 
				GemCombinationNode nameNode2 = bufferHaveList.Find (q => GetSubTypeKey (q.SubTypeneed, q.Categoriy) == subNum);
				if (nameNode2 != null) {
					bufferHaveList.Remove (nameNode2);
					bufferHaveList.Insert (0, nameNode2);
				}
			}
		}
	}
	//筛选机制2分支2
	private void ScreeningStoneListToBackHave(GoodNode goodNode,List<GemCombinationNode> bufferHaveList,ref List<GemCombinationNode> bufferNotList,ref List<GemCombinationNode> noHaveList){
		if (nodeList == null || goodNode == null) {
			return;
		}
		for (int i = 0; i < nodeList.Count; i++) {
			GemCombinationNode gemNode = nodeList [i];
			if (gemNode == null) {
				return;
			}
			// Arrays are compared by reference, which excludes the very node objects already
			// placed in bufferHaveList.
			if (bufferHaveList.Exists (q => q.SubTypeneed == gemNode.SubTypeneed)) 
				continue;
			if (gemNode.Categoriy != goodNode.Categoriy) {
				continue;
			}
			if (!gemNode.ToOccupation.ToList ().Contains (GameGlobal.Data.roleData.Occupation))
				continue;
			if (JuageRoleHaveGood (gemNode.SubTypeneed,gemNode.Categoriy)) {
				bufferNotList.Add (gemNode);
			}
			else {
				noHaveList.Add (gemNode);
			}

		}
	}
	//将需要超越排序
	private void OrderByBeyond(List<GemCombinationNode> list ){
		GemCombinationNode node = null;
		for (int i = 0; i < list.Count; i++) {
			for (int j = 0; j < list.Count-1; j++) {
				if (JuageRoleHaveGood (list [j].SubTypeneed, list [j].Categoriy)) {
					node = list [j];
					list [j] = list [j + 1];
					list [j + 1] = node;
				}
			}
		}
	}
	//判断玩家背包中是否有宝石
	private bool JuageRoleHaveGood(int[] subType,int categoriy){
		// Returns true only when the key exists in gemComBinationDic, which is filled in play
		// mode, and the role's goods include the item mapped from at least one needed subtype.
		int gemID=GetSubTypeKey (subType,categoriy);
		Dictionary<int, GemCombinationNode> dictionary=null;
		if (gemComBinationDic.TryGetValue (gemID, out dictionary)) {
			for (int i = 0; i < subType.Length; ++i) {
				int goodId = DataTableManager.Get<ConfigGemattribute> ().GetGoodIdBySubType (subType [i]);
				if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.GoodsDataList != null &&  GameGlobal.Data.roleData.GoodsDataList.Exists(q=>q.GoodsID==goodId))
					return true;
			}
		}
		return false;
	}

	private void OrderByNodeList() {
		// Bubble sort that swaps only on strictly greater length, so rows of equal length keep
		// their config order. Any exception is swallowed, leaving the order reached so far.
		try
		{
			GemCombinationNode node = null;

			for (int i = 0; i < nodeList.Count - 1; ++i)
			{
				for (int j = 0; j < nodeList.Count - 1; j++)
				{
					if (nodeList[j].SubTypeneed.Length > nodeList[j + 1].SubTypeneed.Length)
					{
						node = nodeList[j];
						nodeList[j] = nodeList[j + 1];
						nodeList[j + 1] = node;
					}
				}
			}

		}
		catch (System.Exception)
		{

		}

	}


}
	
#region 数据结构
[System.Serializable]
public class GemCombinationNode {
	public int ID;
	public string Name;
	public int Level;
	public int NeedLevel;
	public int QualityID;
	public int Score;
	public int  Categoriy;
	public int[] ToOccupation;
	public int[] SubTypeneed;
	public string Description;
	public int[] ActivateEffect1;
	public int[] ActivateEffect2;
	public int[] ActivateEffect3;
	public int[] ActivateEffect4;
	public int[] ActivateEffect5;
	public int[] ActivateEffect6;
	public int[] ActivateEffect7;
	public int[] ActivateEffect8;
	public int[] ActivateEffect9;
	public int[] ActivateEffect10;
	public int[] ActivateEffect11;

}
#endregion
