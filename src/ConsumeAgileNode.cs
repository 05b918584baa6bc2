/*
 * Holds one consume-agile config row with two integer-array fields derived from strings.
 * Serialized rows keep the strings and need InitConfigItem to fill the arrays. ParseXml fills the
 * arrays straight from XML and leaves ItemAgile and ItemIce unset.
 */
using TeldeRia.Util;
using TeldeRia.Common.Data;
using System;
using System.Xml.Linq;

[Serializable]
public class ConsumeAgileNode
{
	public int ID;
	public int Type;
	public int QualityID;
	public int MinLevel;
	public int MaxLevel;
	public string ItemAgile;
	public string ItemIce;
	/// <summary>
	/// Not serialized, so it stays empty until InitConfigItem or ParseXml runs.
	/// </summary>
	[NonSerialized]
	public int[] ItemAgiles;
	[NonSerialized]
	public int[] ItemIces;
	public string Money;
	public void InitConfigItem()
	{
		this.ItemAgiles = StringUtils.StrToInts(this.ItemAgile);
		this.ItemIces = StringUtils.StrToInts(this.ItemIce);
	}
	public void ParseXml(XElement xml)
	{
		this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
		this.Type = GameGlobal.GetXElementAttributeInt(xml, "Type", -1, false);
		this.QualityID = GameGlobal.GetXElementAttributeInt(xml, "QualityID", -1, false);
		this.MinLevel = GameGlobal.GetXElementAttributeInt(xml, "MinLevel", -1, false);
		this.MaxLevel = GameGlobal.GetXElementAttributeInt(xml, "MaxLevel", -1, false);
		this.ItemAgiles = StringUtils.StrToInts(GameGlobal.GetXElementAttributeStr(xml, "ItemAgile", string.Empty, false));
		this.ItemIces = StringUtils.StrToInts(GameGlobal.GetXElementAttributeStr(xml, "ItemIce", string.Empty, false));
		this.Money = GameGlobal.GetXElementAttributeStr(xml, "Money", string.Empty, false);
	}
}
