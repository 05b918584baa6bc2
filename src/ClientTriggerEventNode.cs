/*
 * Holds one row of client trigger-event config, filled either from serialized fields or directly
 * from an XML element by CopyFrom. The textual TriggerType and EventType become the non-serialized
 * integer fields through InitConfigItem or CopyFrom, and those integers stay -1 when the text is
 * empty. ConfigClientTriggerEvent calls InitConfigItem on each node before indexing it by ID.
 */
using TeldeRia.Common.Data;
using System;
using System.Xml.Linq;
using UnityEngine;

[Serializable]
public class ClientTriggerEventNode
{
	public int ID;
	public string TriggerID;
	/// <summary>
	/// Unity does not serialize this, so it must be rebuilt from TriggerType after each load; -1
	/// marks that no type was given.
	/// </summary>
	[NonSerialized]
	public int TriggerTypeInt = -1;
	public string TriggerType;
	public string TriggerValue;
	public int Radius;
	public int MapID;
	public int NextId;
	[NonSerialized]
	public int EventTypeInt = -1;
	public string EventType;
	public int targetID;
	public string EndGuide;
	public string targetValue;
	public string GuideEffect;
	public int NewBeeFightId;
	public float Timedelay;
	/// <summary>
	/// Text longer than two characters is read as a ClientTriggerType or ClientEventType name and
	/// shorter text as a plain number, so "7" or "12" become 7 and 12. Enum.Parse throws on an
	/// unknown name, and int.Parse throws on non-numeric text.
	/// </summary>
	public void InitConfigItem()
	{
		if (!string.IsNullOrEmpty(this.TriggerType))
		{
			if (this.TriggerType.Length > 2)
			{
				this.TriggerTypeInt = (int)Enum.Parse(typeof(ClientTriggerType), this.TriggerType);
			}
			else
			{
				this.TriggerTypeInt = int.Parse(this.TriggerType);
			}
		}
		if (!string.IsNullOrEmpty(this.EventType))
		{
			if (this.EventType.Length > 2)
			{
				this.EventTypeInt = (int)Enum.Parse(typeof(ClientEventType), this.EventType);
			}
			else
			{
				this.EventTypeInt = int.Parse(this.EventType);
			}
		}
	}
	/// <summary>
	/// Every attribute falls back to -1, -1f or an empty string when absent. The integer types are
	/// then derived with the same length rule as InitConfigItem, so a node built here needs no
	/// InitConfigItem call.
	/// </summary>
	public void CopyFrom(XElement xml)
	{
		this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
		this.TriggerID = GameGlobal.GetXElementAttributeStr(xml, "TriggerID", string.Empty, false);
		this.TriggerValue = GameGlobal.GetXElementAttributeStr(xml, "TriggerValue", string.Empty, false);
		this.MapID = GameGlobal.GetXElementAttributeInt(xml, "MapID", -1, false);
		this.NextId = GameGlobal.GetXElementAttributeInt(xml, "NextId", -1, false);
		this.Radius = GameGlobal.GetXElementAttributeInt(xml, "Radius", -1, false);
		this.targetID = GameGlobal.GetXElementAttributeInt(xml, "TargetID", -1, false);
		this.EndGuide = GameGlobal.GetXElementAttributeStr(xml, "EndGuide", string.Empty, false);
		this.targetValue = GameGlobal.GetXElementAttributeStr(xml, "TargetValue", string.Empty, false);
		this.GuideEffect = GameGlobal.GetXElementAttributeStr(xml, "GuideEffect", string.Empty, false);
		this.NewBeeFightId = GameGlobal.GetXElementAttributeInt(xml, "NewBeeFightId", -1, false);
		this.Timedelay = GameGlobal.GetXElementAttributeFloat(xml, "Timedelay", -1f, false);
		this.TriggerType = GameGlobal.GetXElementAttributeStr(xml, "TriggerType", string.Empty, false);
		this.EventType = GameGlobal.GetXElementAttributeStr(xml, "EventType", string.Empty, false);
		string triggerTypeText = GameGlobal.GetXElementAttributeStr(xml, "TriggerType", string.Empty, false);
		string eventTypeText = GameGlobal.GetXElementAttributeStr(xml, "EventType", string.Empty, false);
		if (!string.IsNullOrEmpty(triggerTypeText))
		{
			if (triggerTypeText.Length > 2)
			{
				this.TriggerTypeInt = (int)Enum.Parse(typeof(ClientTriggerType), triggerTypeText);
			}
			else
			{
				this.TriggerTypeInt = int.Parse(triggerTypeText);
			}
		}
		if (!string.IsNullOrEmpty(eventTypeText))
		{
			if (eventTypeText.Length > 2)
			{
				this.EventTypeInt = (int)Enum.Parse(typeof(ClientEventType), eventTypeText);
			}
			else
			{
				this.EventTypeInt = int.Parse(eventTypeText);
			}
		}
	}
}
