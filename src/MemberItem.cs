/*
 * Builds one row of a guild member list from a UI prefab and fills its text fields from a member
 * record. The constructor loads the prefab, caches its Text children and hooks the row's Toggle,
 * and each assignment to MemberData rewrites every field. Text colour marks the viewer's own row
 * in green, offline members in grey and others in white. Selecting another member's row requests
 * that role's details from the server.
 */
using System;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MemberItem
{
	private Text _Occupation;

	private Text _RoleName;

	private Text _Level;

	private Text _Highly;

	private Text _Position;

	private Text _LastTime;

	private const string modify_color1 = "<color=#28ff28>{0}</color>";

	private const string modify_color2 = "<color=#9a9a9a>{0}</color>";

	private const string modify_color3 = "<color=#ffffff>{0}</color>";

	private BangHuiMemberData memberData;

	public GameObject memberObj
	{
		get;
		set;
	}

	public BangHuiMemberData MemberData
	{
		get
		{
			return memberData;
		}
		set
		{
			memberData = value;
			// Every assignment redraws the row, so a changed record only needs to be assigned
			// again.
			this.SetTextValues();
		}
	}

	public MemberItem()
	{
		memberObj = UIManager.Instance.LoadUiGameObject("View/MemberItem", null, false);
		_Occupation = memberObj.transform.Find("Occupation").GetComponent<Text>();
		_RoleName = memberObj.transform.Find("RoleName").GetComponent<Text>();
		_Level = memberObj.transform.Find("Level").GetComponent<Text>();
		_Highly = memberObj.transform.Find("Highly").GetComponent<Text>();
		_Position = memberObj.transform.Find("Position").GetComponent<Text>();
		_LastTime = memberObj.transform.Find("LastTime").GetComponent<Text>();
		memberObj.GetComponent<Toggle>().onValueChanged.AddListener(ClickMemberItem);
		LanguagesManager.Instance.SetTextsInChildren(memberObj.transform);
	}

	private void SetTextValues()
	{
		string text = string.Empty;
		if (this.memberData.RoleID == GameGlobal.Data.CurrentSession.RoleID)
		{
			text = modify_color1;
		}
		else if (this.memberData.OnlineState != 1)
		{
			text = modify_color2;
		}
		else
		{
			text = modify_color3;
		}
		this._RoleName.text = string.Format(text, this.memberData.RoleName);
		// Shown level folds rebirth count into the hundreds, e.g. change-life 2 and level 35
		// display as 235.
		this._Level.text = string.Format(text, (this.memberData.BangHuiMemberChangeLifeLev * 100 + this.memberData.Level).ToString());
		this._Highly.text = string.Format(text, this.memberData.BangGong + "/" + this.memberData.WeekBangGong + "/" + this.memberData.PersonBangGong);
		this._Position.text = string.Format(text, GameGlobal.GetLang(DataTableManager.Get<ConfigGuild>().permissionDic[this.memberData.BHZhiwu].name));
		this._Occupation.text = string.Format(text, this.OccupationID2Str(this.memberData.Occupation));
		// Last-seen text uses only two colours: green for online or the viewer's own row, grey
		// otherwise.
		string format = ((this.memberData.OnlineState == 1 || this.memberData.RoleID == GameGlobal.Data.CurrentSession.RoleID) ? modify_color1 : modify_color2);
		this._LastTime.text = string.Format(format, this.FormatTimeStr(this.memberData));
		Toggle component = memberObj.GetComponent<Toggle>();
		// Clearing isOn before joining the group keeps a reused row from appearing selected. The
		// parent must already be set when data is assigned, since the group is read from it.
		component.isOn = false;
		component.group = memberObj.transform.parent.GetComponent<ToggleGroup>();
	}

	private string FormatTimeStr(BangHuiMemberData memberData)
	{
		if (memberData.OnlineState == 1 || memberData.RoleID == GameGlobal.Data.CurrentSession.RoleID)
		{
			return GameGlobal.GetLang("在线");
		}
		DateTime correctDateTime = GameGlobal.GetCorrectDateTime();
		// Appending four zeros multiplies by 10,000, the number of ticks per millisecond, so
		// LeaveTime is read as milliseconds.
		long ticks = long.Parse(memberData.LeaveTime + "0000");
		DateTime dateTime = new DateTime(ticks);
		TimeSpan timeSpan = correctDateTime - dateTime;
		string result = string.Empty;
		// Seven days or more gets one fixed label, one to six days shows the day count, and under
		// a day shows hours, or minutes below one hour. For example, 3h20m away shows 3.
		if (timeSpan.Days >= 7)
		{
			result = GameGlobal.GetLang("7天前");
		}
		else if (timeSpan.Days >= 1 && timeSpan.Days < 7)
		{
			result = string.Format(GameGlobal.GetLang("{0}天前"), timeSpan.Days);
		}
		else if (timeSpan.Days <= 1)
		{
			if (timeSpan.Hours >= 1)
			{
				result = string.Format(GameGlobal.GetLang("{0}小时"), timeSpan.Hours);
			}
			else if (timeSpan.Hours < 1)
			{
				result = string.Format(GameGlobal.GetLang("{0}分钟"), timeSpan.Minutes);
			}
		}
		return result;
	}

	private void ClickMemberItem(bool isOn)
	{
		// Deselection does nothing, and no request is sent for the player's own row.
		if (isOn)
		{
			GlobalMethod.PlayUISound("ui_6", "ui");
			if (memberData.RoleID == GameGlobal.Data.roleData.RoleID)
			{
				return;
			}
			GameNetworkManager.Request_OtherRoleInfo(memberData.RoleID, 1);
		}
	}

	public void SetPosition(string posName)
	{
		// Replaces the colour-formatted text with plain text.
		_Position.text = posName;
	}

	public string OccupationID2Str(int id)
	{
		string result = string.Empty;
		// Only ids 0 to 3 map to a label; any other id leaves the field empty.
		switch (id)
		{
		case 0:
			result = GameGlobal.GetLang("荒古圣体");
			break;
		case 1:
			result = GameGlobal.GetLang("先天道体");
			break;
		case 2:
			result = GameGlobal.GetLang("梵天战体");
			break;
		case 3:
			result = GameGlobal.GetLang("太上仙体");
			break;
		}
		return result;
	}
}
