/*
 * Loads a cumulative gift activity table made of a date window and a list of reward entries.
 * Outside play mode, InitConfigData reads the first raw item, turns its Activities dates into
 * millisecond counts, converts each GiftList child into a LeiJiChongZhiNode in PintuList, and then
 * drops the raw items. In play mode it indexes PintuList by ID in PintuXmlDic, which
 * getNodeByIndex and GetNodeListByChannel read. IsOpenActivity checks the current time against the
 * stored window.
 */
using TeldeRia.Common.Data;
using TeldeRia.Util;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

[Serializable]
public class LeiJiChongZhiNode
{
	public int ID;

	public string Title;

	public float MinYuanBao;

	public string GoodsOne;

	public string GoodsTwo;

	public string Description;

	public int Channel;

	/// <summary>
	/// Reads each field from the element's attributes; an absent attribute leaves -1 for the
	/// numbers and empty text for the strings.
	/// </summary>
	public void CopyFrom(XElement xml)
	{
		this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
		this.Title = GameGlobal.GetXElementAttributeStr(xml, "Title", string.Empty, false);
		this.MinYuanBao = GameGlobal.GetXElementAttributeFloat(xml, "MinYuanBao", -1f, false);
		this.GoodsOne = GameGlobal.GetXElementAttributeStr(xml, "GoodsOne", string.Empty, false);
		this.GoodsTwo = GameGlobal.GetXElementAttributeStr(xml, "GoodsTwo", string.Empty, false);
		this.Description = GameGlobal.GetXElementAttributeStr(xml, "Description", string.Empty, false);
		this.Channel = GameGlobal.GetXElementAttributeInt(xml, "Channel", -1, false);
	}

	public void SetNode(ConfigPublicItem configPublicItem)
	{
		this.ID = configPublicItem.GetAttributeValue<int>("ID");
		this.Title = configPublicItem.GetAttributeValue<string>("Title");
		this.MinYuanBao = configPublicItem.GetAttributeValue<float>("MinYuanBao");
		this.GoodsOne = configPublicItem.GetAttributeValue<string>("GoodsOne");
		this.GoodsTwo = configPublicItem.GetAttributeValue<string>("GoodsTwo");
		this.Description = configPublicItem.GetAttributeValue<string>("Description");
		this.Channel = configPublicItem.GetAttributeValue<int>("Channel");
	}
}
public class ConfigLeiJiChongZhi : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
	public ConfigPublicItem[] _NodeList;

	[HideInInspector]
	public string _pathAsset;

	/// <summary>
	/// Start and end of the activity in milliseconds, as produced by GetLongFromTime; a zero value
	/// keeps IsOpenActivity false.
	/// </summary>
	public long startTicks;

	public long endTicks;

	public string startDate = string.Empty;

	public string endDate = string.Empty;

	public List<LeiJiChongZhiNode> PintuList = new List<LeiJiChongZhiNode>();

	public Dictionary<int, LeiJiChongZhiNode> PintuXmlDic = new Dictionary<int, LeiJiChongZhiNode>();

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
			return "Assets/assetsbundle/config/serverres/1/isolateres/config/Gifts/LeiJiChongZhi.xml";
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

	public void InitConfigData()
	{
		if (!Application.isPlaying)
		{
			// Only the first raw item is read; its Activities and GiftList children supply the
			// window and the gifts.
			ConfigPublicItem configPublicItem = this._NodeList[0];
			if (configPublicItem != null)
			{
				ConfigPublicItem publicItem;
				if (configPublicItem.getItem("Activities", out publicItem))
				{
					this.startDate = publicItem.GetAttributeValue<string>("FromDate");
					this.startTicks = this.GetLongFromTime(this.startDate);
					this.endDate = publicItem.GetAttributeValue<string>("ToDate");
					this.endTicks = this.GetLongFromTime(this.endDate);
				}
				if (configPublicItem.getItem("GiftList", out publicItem) && publicItem.isExistChild)
				{
					ConfigPublicItem[] child = publicItem.Child;
					foreach (ConfigPublicItem configPublicItem2 in child)
					{
						LeiJiChongZhiNode leiJiChongZhiNode = new LeiJiChongZhiNode();
						leiJiChongZhiNode.SetNode(configPublicItem2);
						this.PintuList.Add(leiJiChongZhiNode);
					}
				}
				// Clearing the raw items leaves PintuList and the date fields as the parsed result
				// that the play-mode branch builds from.
				this.NodeList = null;
			}
		}
		else
		{
			// Cleared before refilling so a repeated call does not keep stale entries; a later
			// node with the same ID replaces an earlier one.
			this.PintuXmlDic.Clear();
			for (int j = 0; j < this.PintuList.Count; j++)
			{
				this.PintuXmlDic[this.PintuList[j].ID] = this.PintuList[j];
			}
		}
	}

	public LeiJiChongZhiNode getNodeByIndex(int index)
	{
		// Indexes are zero-based while the IDs looked up are one higher, so index 0 finds ID 1; an
		// absent ID returns null.
		int key = index + 1;
		return this.PintuXmlDic.ContainsKey(key) ? this.PintuXmlDic[key] : null;
	}

	private long GetLongFromTime(string date)
	{
		// The text must match the pattern exactly or ParseExact throws. Ticks count 100 ns units,
		// so dividing by 10000 gives milliseconds: one second, which is 10,000,000 ticks, becomes
		// 1000.
		DateTime dateTime = DateTime.ParseExact(date, "yyyy-MM-dd HH:mm:ss", null);
		return dateTime.Ticks / 10000L;
	}

	public bool IsOpenActivity()
	{
		long correctLocalTimeTick = TimeManager.GetCorrectLocalTimeTick();
		bool anyTimeMissing = this.startTicks == 0L || this.endTicks == 0L || correctLocalTimeTick == 0L;
		// Both ends of the window are inclusive; a zero start, end or current time makes the
		// result false.
		return !anyTimeMissing && correctLocalTimeTick <= this.endTicks && correctLocalTimeTick >= this.startTicks;
	}

	public List<LeiJiChongZhiNode> GetNodeListByChannel(int channel)
	{
		// Returns a new list on each call, empty when no entry has that channel.
		List<LeiJiChongZhiNode> list = new List<LeiJiChongZhiNode>();
        foreach (LeiJiChongZhiNode current in this.PintuXmlDic.Values)
		{
			if (current.Channel == channel)
			{
				list.Add(current);
			}
		}
		return list;
	}
}
