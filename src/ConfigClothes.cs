/*
 * Loads clothing config into lists and dictionaries and answers queries about clothes, suits,
 * closet unlock costs, renewal days and mall sale status. In the editor, InitConfigData turns the
 * generic ConfigPublicItem tree into typed lists and drops the tree; in play mode it indexes those
 * lists by ID and goods ID. PreCacheWholeClothesXml is a separate coroutine path that reads the
 * XML file directly into the same fields. The mall queries take ShopRenewIDs from a node and check
 * each entry with ConfigMall.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class ConfigClothes : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
	[Serializable]
	public class SuitIDsListData
	{
		public List<int> data = new List<int>();
	}
	[Serializable]
	public class UlockClosetConditionData
	{
		public List<ConfigClothes.ClothesItem> data = new List<ConfigClothes.ClothesItem>();
	}
	[Serializable]
	public class ClothesItem
	{
		public int ID;
		public int Nums;
	}
	public int[] ConstDressPart = new int[]
	{
		400,
		401
	};
	public string NK_CONFIG_ACTION_FILE = "Config/Clothes.xml";
	public bool IsOpenHead;
	public bool IsOpenBody;
	public bool IsOpenWeapon;
	public List<ClothesConfigurationNode> ClothesPositionConfigurationList = new List<ClothesConfigurationNode>();
	public List<ClothesNode> ClothesXmlNodeList = new List<ClothesNode>();
	/// <summary>
	/// Keyed by ClothesNode.ID; a repeated ID keeps the last node.
	/// </summary>
	public Dictionary<int, ClothesNode> ClothesXmlNodeDict = new Dictionary<int, ClothesNode>();
	/// <summary>
	/// Keyed by GoodsId, which every goods-based query uses; a repeated goods ID keeps the last
	/// node.
	/// </summary>
	public Dictionary<int, ClothesNode> ClothesXmlNodeDictByGoogsID = new Dictionary<int, ClothesNode>();
	/// <summary>
	/// Each entry is one suit's member IDs, in the order ParseSuitIDs read them.
	/// </summary>
	public List<ConfigClothes.SuitIDsListData> SuitIDsList = new List<ConfigClothes.SuitIDsListData>();
	/// <summary>
	/// One entry per closet in parse order; GetNeedGoodsData indexes this by position.
	/// </summary>
	public List<ConfigClothes.UlockClosetConditionData> UlockClosetCondition = new List<ConfigClothes.UlockClosetConditionData>();
	public List<int> RenewDays = new List<int>();
	/// <summary>
	/// Maps a position Value, parsed as an integer, to its description text.
	/// </summary>
	public Dictionary<int, string> ClotheCategoriyNameDic = new Dictionary<int, string>();
	public int s_ClosetUnLock;
	public int s_ClosetUnLockMax;
	/// <summary>
	/// Root XML set by PreCacheWholeClothesXml and read by the three PreCache steps that follow it.
	/// </summary>
	private XElement m_ClothesConfigXmlList;
	private bool m_ISConfigurationPased;
	public ConfigPublicItem[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
	public bool RuntimeInit
	{
		get
		{
			return true;
		}
	}
	public ConfigPublicItem[] NodeList
	{
		get
		{
			return this._NodeList;
		}
		set
		{
			this._NodeList = value;
		}
	}
	public string PathXML
	{
		get
		{
			return "Assets/assetsbundle/config/gameres/Config/Clothes.xml";
		}
	}
	public string PathAsset
	{
		get
		{
			return this._pathAsset;
		}
		set
		{
			this._pathAsset = value;
		}
	}
	/// <summary>
	/// Outside play mode the first serialized item is the root. Its DressList and Position children
	/// become typed nodes, and its Closet, Closetmax, Unlock, Taozhuang and Renew children fill the
	/// scalar and parsed fields from their "value" attribute.
	/// </summary>
	public void InitConfigData()
	{
		if (!Application.isPlaying)
		{
			ConfigPublicItem configPublicItem = this._NodeList[0];
			if (configPublicItem == null)
			{
				return;
			}
			ConfigPublicItem item;
			if (configPublicItem.getItem("DressList", out item) && item.isExistChild)
			{
				for (int i = 0; i < item.Child.Length; i++)
				{
					ConfigPublicItem dressItem = item.Child[i];
					ClothesNode clothesNode = new ClothesNode();
					clothesNode.ID = dressItem.GetAttributeValue<int>("ID");
					clothesNode.GoodsId = dressItem.GetAttributeValue<int>("GoodsId");
					clothesNode.RenewOption = dressItem["RenewOption"];
					clothesNode.Quality = dressItem.GetAttributeValue<int>("Quality");
					clothesNode.Level = dressItem.GetAttributeValue<int>("Level");
					clothesNode.Time = dressItem.GetAttributeValue<int>("Time");
					clothesNode.Money = dressItem["Money"];
					clothesNode.Name = dressItem["Name"];
					clothesNode.Desc = dressItem["Desc"];
					clothesNode.Icon = dressItem["Icon"];
					clothesNode.Model = dressItem["Model"];
					clothesNode.ShopRenew = dressItem["ShopRenew"];
					this.ClothesXmlNodeList.Add(clothesNode);
				}
			}
			if (configPublicItem.getItem("Position", out item) && item.isExistChild)
			{
				for (int j = 0; j < item.Child.Length; j++)
				{
					ConfigPublicItem positionItem = item.Child[j];
					ClothesConfigurationNode clothesConfigurationNode = new ClothesConfigurationNode();
					clothesConfigurationNode.Name = positionItem["Name"];
					clothesConfigurationNode.Desc = positionItem["Des"];
					clothesConfigurationNode.Value = positionItem["Value"];
					this.ClothesPositionConfigurationList.Add(clothesConfigurationNode);
				}
			}
			if (configPublicItem.getItem("Closet", out item))
			{
				this.s_ClosetUnLock = item.GetAttributeValue<int>("value");
			}
			if (configPublicItem.getItem("Closetmax", out item))
			{
				this.s_ClosetUnLockMax = item.GetAttributeValue<int>("value");
			}
			if (configPublicItem.getItem("Unlock", out item))
			{
				this.ParseClosetUnlockCondition(item["value"]);
			}
			if (configPublicItem.getItem("Taozhuang", out item))
			{
				this.ParseSuitIDs(item["value"]);
			}
			if (configPublicItem.getItem("Renew", out item))
			{
				this.ParseRenewDays(item["value"]);
			}
			// Clearing the generic tree leaves only the typed fields set.
			this._NodeList = null;
		}
		else
		{
			// In play mode each serialized node first runs InitConfigItem and is then indexed by
			// ID and by goods ID.
			for (int k = 0; k < this.ClothesXmlNodeList.Count; k++)
			{
				this.ClothesXmlNodeList[k].InitConfigItem();
				this.ClothesXmlNodeDict[this.ClothesXmlNodeList[k].ID] = this.ClothesXmlNodeList[k];
				this.ClothesXmlNodeDictByGoogsID[this.ClothesXmlNodeList[k].GoodsId] = this.ClothesXmlNodeList[k];
			}
			for (int l = 0; l < this.ClothesPositionConfigurationList.Count; l++)
			{
				// A position Value that is not an integer makes int.Parse throw here.
				this.ClotheCategoriyNameDic[int.Parse(this.ClothesPositionConfigurationList[l].Value)] = this.ClothesPositionConfigurationList[l].Desc;
			}
		}
	}
	/// <summary>
	/// Returns whichever key the dictionary enumerates first, or 0 when there are no clothes.
	/// </summary>
	public int GetFirstClothesGoodsID()
	{
		if (this.ClothesXmlNodeDictByGoogsID.Count > 0)
		{
			return this.ClothesXmlNodeDictByGoogsID.Keys.First<int>();
		}
		return 0;
	}
	/// <summary>
	/// Numbers beyond the last configured closet reuse the last closet's cost, so with three
	/// entries a closetNum of 5 returns entry 2. The list must hold at least one entry.
	/// </summary>
	public List<ConfigClothes.ClothesItem> GetNeedGoodsData(int closetNum)
	{
		List<ConfigClothes.ClothesItem> result = null;
		if (closetNum > this.UlockClosetCondition.Count - 1)
		{
			result = this.UlockClosetCondition[this.UlockClosetCondition.Count - 1].data;
		}
		else
		{
			result = this.UlockClosetCondition[closetNum].data;
		}
		return result;
	}
	/// <summary>
	/// A missing node, a null ShopRenewIDs or a single entry of zero or less means not sold.
	/// Otherwise the result is true as soon as any entry has a mall node.
	/// </summary>
	public bool GetClothesOptionSoldInMall(int goodsID)
	{
		bool result = false;
		ClothesNode clothesXmlNodeByGoodsID = this.GetClothesXmlNodeByGoodsID(goodsID);
		if (clothesXmlNodeByGoodsID == null)
		{
			Debug.LogError("not found in clothes id:" + goodsID);
			return false;
		}
		if (clothesXmlNodeByGoodsID.ShopRenewIDs == null || (clothesXmlNodeByGoodsID.ShopRenewIDs.Count == 1 && clothesXmlNodeByGoodsID.ShopRenewIDs[0] <= 0))
		{
			return false;
		}
		foreach (int current in clothesXmlNodeByGoodsID.ShopRenewIDs)
		{
			if (DataTableManager.Get<ConfigMall>().GetIsHaveMallNodeByGoodsID(current))
			{
				result = true;
				break;
			}
		}
		return result;
	}
	public bool IsClothFormGood(int goodsID)
	{
		ClothesNode clothesXmlNodeByGoodsID = this.GetClothesXmlNodeByGoodsID(goodsID);
		return !(clothesXmlNodeByGoodsID == null);
	}
	/// <summary>
	/// Applies the same checks as GetClothesOptionSoldInMall but returns the zero-based position of
	/// the first entry found in the mall, or -1.
	/// </summary>
	public int GetFirstSoldIndex(int goodsID)
	{
		int result = -1;
		ClothesNode clothesXmlNodeByGoodsID = this.GetClothesXmlNodeByGoodsID(goodsID);
		if (clothesXmlNodeByGoodsID == null)
		{
			Debug.LogError("not found in clothes id:" + goodsID);
			return -1;
		}
		if (clothesXmlNodeByGoodsID.ShopRenewIDs == null || (clothesXmlNodeByGoodsID.ShopRenewIDs.Count == 1 && clothesXmlNodeByGoodsID.ShopRenewIDs[0] <= 0))
		{
			return -1;
		}
		for (int i = 0; i < clothesXmlNodeByGoodsID.ShopRenewIDs.Count; i++)
		{
			int goodsID2 = clothesXmlNodeByGoodsID.ShopRenewIDs[i];
			if (DataTableManager.Get<ConfigMall>().GetIsHaveMallNodeByGoodsID(goodsID2))
			{
				result = i;
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// index counts from 1: with ShopRenewIDs [a, b], index 2 checks b, and index 3 returns false
	/// because the count is below it.
	/// </summary>
	public bool GetIsSoldInMall(ClothesNode node, int index)
	{
		if (node == null)
		{
			return false;
		}
		if (node.ShopRenewIDs == null || node.ShopRenewIDs.Count < index)
		{
			return false;
		}
		int goodsID = node.ShopRenewIDs[index - 1];
		return DataTableManager.Get<ConfigMall>().GetIsHaveMallNodeByGoodsID(goodsID);
	}
	/// <summary>
	/// Missing categories give an empty string rather than null.
	/// </summary>
	public string GetByCategoryName(int categoryID)
	{
		string categoryName;
		this.ClotheCategoriyNameDic.TryGetValue(categoryID, out categoryName);
		if (categoryName == null)
		{
			categoryName = string.Empty;
		}
		return categoryName;
	}
	public bool CheckGoodIsClothes(int goodsID)
	{
		return !(null == this.GetClothesXmlNodeByGoodsID(goodsID));
	}
	/// <summary>
	/// Loads the XML once and then runs the three steps in order as nested coroutines; nothing is
	/// cached when the file cannot be read.
	/// </summary>
	public IEnumerator PreCacheWholeClothesXml()
	{
		this.m_ClothesConfigXmlList = GameGlobal.GetGameResXml(this.NK_CONFIG_ACTION_FILE);
		if (this.m_ClothesConfigXmlList != null)
		{
			yield return this.PreCacheClothesXmlNodes();
			yield return this.PreCacheClothesPositoinXmlNodes();
			yield return this.PreCacheClothesConfigurationXmlNodes();
		}
		yield break;
	}
	/// <summary>
	/// Returns the stored list of the first suit that contains ID, so changes to it alter the
	/// config; null when no suit matches.
	/// </summary>
	public List<int> GetSuitByID(int ID)
	{
		List<int> result = null;
		if (this.SuitIDsList.Count <= 0)
		{
			return result;
		}
		foreach (ConfigClothes.SuitIDsListData current in this.SuitIDsList)
		{
			foreach (int current2 in current.data)
			{
				if (current2 == ID)
				{
					return current.data;
				}
			}
		}
		return result;
	}
	/// <summary>
	/// IDs of zero or less give null without a lookup; GetClothesXmlNodeByGoodsID applies the same
	/// rule to goods IDs.
	/// </summary>
	public ClothesNode GetClothesXmlNodeByID(int ID)
	{
		if (ID <= 0)
		{
			return null;
		}
		ClothesNode result = null;
		if (this.ClothesXmlNodeDict.TryGetValue(ID, out result))
		{
			return result;
		}
		return null;
	}
	public ClothesNode GetClothesXmlNodeByGoodsID(int GoodsID)
	{
		if (GoodsID <= 0)
		{
			return null;
		}
		ClothesNode result = null;
		if (this.ClothesXmlNodeDictByGoogsID.TryGetValue(GoodsID, out result))
		{
			return result;
		}
		return null;
	}
	/// <summary>
	/// Runs only while the ID dictionary is empty. Elements come from the "Shizhuang" list, and a
	/// frame is yielded at the first one and then after every LoadConfgRunCount elements.
	/// </summary>
	public IEnumerator PreCacheClothesXmlNodes()
	{
		if (this.ClothesXmlNodeDict.Count <= 0)
		{
			List<XElement> xmlNodeList = GameGlobal.GetXElementList(this.m_ClothesConfigXmlList, "DressList");
			xmlNodeList = GameGlobal.GetXElementList(this.m_ClothesConfigXmlList, "Shizhuang");
			if (xmlNodeList != null && xmlNodeList.Count > 0)
			{
				ClothesNode clothesNode = null;
				for (int i = 0; i < xmlNodeList.Count; i++)
				{
					clothesNode = new ClothesNode();
					clothesNode.CopyFrom(xmlNodeList[i]);
					this.ClothesXmlNodeDict[clothesNode.ID] = clothesNode;
					this.ClothesXmlNodeDictByGoogsID[clothesNode.GoodsId] = clothesNode;
					if (i % Helper.LoadConfgRunCount == 0)
					{
						yield return null;
					}
				}
			}
		}
		yield break;
	}
	public IEnumerator PreCacheClothesPositoinXmlNodes()
	{
		// Skipped when positions are already loaded. The Param children of the first Position
		// element become nodes, and each one's Value is parsed as the category key.
		if (this.ClothesPositionConfigurationList.Count <= 0)
		{
			List<XElement> xmlNodeList = GameGlobal.GetXElementList(this.m_ClothesConfigXmlList, "Position");
			if (xmlNodeList.Count > 0)
			{
				xmlNodeList = GameGlobal.GetXElementList(xmlNodeList[0], "Param");
			}
			if (xmlNodeList != null && xmlNodeList.Count > 0)
			{
				ClothesConfigurationNode clothesNode = null;
				for (int i = 0; i < xmlNodeList.Count; i++)
				{
					clothesNode = new ClothesConfigurationNode();
					clothesNode.CopyFrom(xmlNodeList[i]);
					this.ClothesPositionConfigurationList.Add(clothesNode);
					this.ClotheCategoriyNameDic[int.Parse(clothesNode.Value)] = clothesNode.Desc;
					if (i % Helper.LoadConfgRunCount == 0)
					{
						yield return null;
					}
				}
			}
		}
		yield break;
	}
	/// <summary>
	/// Reads attributes named "Value" with -1 or empty defaults, and waits one frame before parsing
	/// the renew days.
	/// </summary>
	public IEnumerator PreCacheClothesConfigurationXmlNodes()
	{
		if (!this.m_ISConfigurationPased)
		{
			XElement nodeCloset = GameGlobal.GetXElement(this.m_ClothesConfigXmlList, "Closet");
			this.s_ClosetUnLock = GameGlobal.GetXElementAttributeInt(nodeCloset, "Value", -1, false);
			XElement nodeClosetMax = GameGlobal.GetXElement(this.m_ClothesConfigXmlList, "Closetmax");
			this.s_ClosetUnLockMax = GameGlobal.GetXElementAttributeInt(nodeClosetMax, "Value", -1, false);
			XElement nodeUnlock = GameGlobal.GetXElement(this.m_ClothesConfigXmlList, "Unlock");
			string unLockStr = GameGlobal.GetXElementAttributeStr(nodeUnlock, "Value", string.Empty, false);
			this.ParseClosetUnlockCondition(unLockStr);
			XElement nodeSuit = GameGlobal.GetXElement(this.m_ClothesConfigXmlList, "Taozhuang");
			string suitStr = GameGlobal.GetXElementAttributeStr(nodeSuit, "Value", string.Empty, false);
			this.ParseSuitIDs(suitStr);
			XElement renewDaysNode = GameGlobal.GetXElement(this.m_ClothesConfigXmlList, "Renew");
			string renewDaysStr = GameGlobal.GetXElementAttributeStr(renewDaysNode, "Value", string.Empty, false);
			yield return null;
			this.ParseRenewDays(renewDaysStr);
		}
		yield break;
	}
	/// <summary>
	/// Replaces the whole list: "1|7|30" gives 1, 7 and 30, and an empty string leaves it empty.
	/// </summary>
	private void ParseRenewDays(string strValue)
	{
		this.RenewDays.Clear();
		if (string.IsNullOrEmpty(strValue))
		{
			return;
		}
		string[] dayTexts = strValue.Split(new char[]
		{
			'|'
		});
		for (int i = 0; i < dayTexts.Length; i++)
		{
			string value = dayTexts[i];
			int item = int.Parse(value);
			this.RenewDays.Add(item);
		}
	}
	/// <summary>
	/// Entries are split by ',', the closet number from its items by '$', items by '#', and an ID
	/// from its count by '_'. For example, "1$100_2#101_3" adds one entry with items 100×2 and
	/// 101×3. Entries are appended to the existing list.
	/// </summary>
	private void ParseClosetUnlockCondition(string strValue)
	{
		string[] conditionTexts = strValue.Split(new char[]
		{
			','
		});
		for (int i = 0; i < conditionTexts.Length; i++)
		{
			string conditionText = conditionTexts[i];
			string[] closetAndItems = conditionText.Split(new char[]
			{
				'$'
			});
			int closetId = int.Parse(closetAndItems[0]);
			string[] itemTexts = closetAndItems[1].Split(new char[]
			{
				'#'
			});
			List<ConfigClothes.ClothesItem> list = new List<ConfigClothes.ClothesItem>();
			for (int j = 0; j < itemTexts.Length; j++)
			{
				string itemText = itemTexts[j];
				string[] idAndCount = itemText.Split(new char[]
				{
					'_'
				});
				int iD = int.Parse(idAndCount[0]);
				int nums = int.Parse(idAndCount[1]);
				ConfigClothes.ClothesItem item = new ConfigClothes.ClothesItem
				{
					ID = iD,
					Nums = nums
				};
				list.Add(item);
			}
			ConfigClothes.UlockClosetConditionData condition = new ConfigClothes.UlockClosetConditionData
			{
				data = list
			};
			this.UlockClosetCondition.Add(condition);
		}
	}
	/// <summary>
	/// Suits are split by '|' and their IDs by ','; "1,2,3|4,5" appends the suits [1, 2, 3] and [4,
	/// 5].
	/// </summary>
	private void ParseSuitIDs(string strValue)
	{
		string[] suitTexts = strValue.Split(new char[]
		{
			'|'
		});
		for (int i = 0; i < suitTexts.Length; i++)
		{
			string suitText = suitTexts[i];
			string[] idTexts = suitText.Split(new char[]
			{
				','
			});
			List<int> list = new List<int>();
			for (int j = 0; j < idTexts.Length; j++)
			{
				string value = idTexts[j];
				int item = int.Parse(value);
				list.Add(item);
			}
			ConfigClothes.SuitIDsListData suit = new ConfigClothes.SuitIDsListData
			{
				data = list
			};
			this.SuitIDsList.Add(suit);
		}
	}
}
