/*
 * Drives the guild activity page and holds the data types for the guild answer view.
 * GuildActivePage clones a hidden template row once for each activity in the ConfigGuild table,
 * fills in its icon, texts and button label, and maps each button to its activity. A click then
 * either opens the activity schedule or closes the guild view and sends the player to the
 * activity's NPC. GuildAnswerData is a plain record carried by GuildAnswerContent, which opens
 * GuildAnswerView.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using System;
using TeldeRia.Common.Manager;
using TeldeRia.Common;
using TeldeRia.Util;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.Enum;
using UIFramework;

public class GuildAnswerData
{
	public int questionID;
	public int leftTime;
	public int rightId;
	public int roleId;
	public string roleName;
	public int allTime;
	/// <summary>
	/// 1正确 0错误 -1发包等待后台结果中
	/// </summary>
	public int rightAnswer;
}

public class GuildAnswerContent : BaseContext
{
	
	public GuildAnswerData Answerdata;
	public GuildAnswerContent(GuildAnswerData data):base(UIType.GuildAnswerView)
	{
		this.Answerdata = data;
	}
}

/// <summary>
/// Awake must run before ShowActivePage, because it locates the row template that the clones are
/// made from.
/// </summary>
public class GuildActivePage : MonoBehaviour
{
	private GameObject _activeItem;
	
	private List<GameObject> _activeItemPool = new List<GameObject>();
	
	private Dictionary<Button, GuidActivity> _activeDic = new Dictionary<Button, GuidActivity>();
	void Awake()
	{
		GetActivePageComponents();
		LanguagesManager.Instance.SetTextsInChildren(transform);
	}
	
	void GetActivePageComponents()
	{
		_activeItem = transform.Find("ActiveScroll/Viewport/Content/ActiveItem").gameObject;
		// The template stays hidden; only its clones are shown.
		_activeItem.SetActive(false);
	}
	
	public void ShowActivePage()
	{
		// The pool only grows: missing rows are cloned until the pool is as large as the activity
		// count, and existing clones are reused on later shows.
		if (_activeItemPool.Count < DataTableManager.Get<ConfigGuild>().GuidActivities.Count)
		{
			int leftnum = DataTableManager.Get<ConfigGuild>().GuidActivities.Count - _activeItemPool.Count;
			for (int i = 0; i < leftnum; i++)
			{
				GameObject itex = GameObject.Instantiate<GameObject>(_activeItem);
				itex.SetActive(true);
				_activeItemPool.Add(itex);
				itex.transform.SetParent(_activeItem.transform.parent);
				itex.transform.localPosition = Vector3.zero;
				itex.transform.localScale = Vector3.one;
			}
		}
		
		// Rows are rebuilt in table order, so pool index i always shows activity i.
		_activeDic.Clear();
		for (int i = 0; i < DataTableManager.Get<ConfigGuild>().GuidActivities.Count; i++)
		{
			GameObject go = _activeItemPool[i];
			Button btn = go.transform.Find("Btn_Go").GetComponent<Button>();
			// Clearing listeners stops a reused row from firing several handlers. btn is declared
			// inside the loop, so each lambda holds its own row's button.
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener( () => {
				ClickActiveBtn(btn);
			});
			go.transform.Find("ActionIcon").GetComponent<Image>().LoadSprite("guild",
			                                                                 DataTableManager.Get<ConfigGuild>().GuidActivities[i].iconid);
			go.transform.Find("ActiveDec").GetComponent<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigGuild>().GuidActivities[i].activitydes);
			go.transform.Find("ActiveName").GetComponent<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigGuild>().GuidActivities[i].activityname);
			GuidActivity activity = DataTableManager.Get<ConfigGuild>().GuidActivities[i];
			// The label key depends on buttontype (1 or 2); any other value leaves the text the
			// template row already has.
			if (activity.buttontype == 1)
			{
				go.transform.Find("Btn_Go/Text").GetComponent<Text>().text = GameGlobal.GetLang("打开");
			}
			else if (DataTableManager.Get<ConfigGuild>().GuidActivities[i].buttontype ==  2)
			{
				go.transform.Find("Btn_Go/Text").GetComponent<Text>().text = GameGlobal.GetLang("前往");
			}
			_activeDic.Add(btn, DataTableManager.Get<ConfigGuild>().GuidActivities[i]);
			go.SetActive(true);
		}
	}
	
	void ClickActiveBtn(Button btn)
	{
		GlobalMethod.PlayUISound("ui_3");
		GuidActivity gActivity = _activeDic[btn];
		// Event type 1 opens the activity schedule only when activityeventnum is 1. Event type 2
		// means travelling to an NPC, and it is gated on the role's level.
		if (gActivity.activityevent == 1)
		{
			int eventid = gActivity.activityeventnum;
			if (eventid == 1)
			{
				UISystem.Push(new ActivityScheduleContext());
			}
		}
		else if (gActivity.activityevent == 2)
		{
			if(GameGlobal.Data.roleData.Level < gActivity.needLevel)
			{
				HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}级开启{1}活动，当前等级不足!"), gActivity.needLevel, GameGlobal.GetLang(gActivity.activityname)));
				return;
			}
			// The guild view is closed before any activity-specific check, so it is already gone
			// when a later check fails with a hint.
			UISystem.Pop(UIType.GuildView, true);
			//问答
			if(gActivity.id == 1)
			{
				// Only one freight task may be held at a time, so an active one blocks accepting
				// another.
				TaskData _taskData = TaskManager.GetTaskData(TaskClasses.FreightTask, 0);
				if (_taskData != null)
				{
					HintMsgView.Hint(GameGlobal.GetLang("同时只能接取一个货运任务"));
					return;
				}
				if(gActivity.needLevel >= 0 && gActivity.needLevel > GameGlobal.Data.roleData.Level)
				{
					HintMsgView.Hint(StringUtils.substitute(GameGlobal.GetLang("{0}需{1}级才能接取"), new object[] { GameGlobal.GetLang(gActivity.activityname), gActivity.needLevel }));
					return;
				}

				// activityeventnum is the NPC target for the auto-path; the other activities first
				// need Guide.CanFindRoad to allow the route on MapCode.
				TaskManager.TaskInfo nextTask = TaskManager.GetAutoFindNPCInfo(gActivity.activityeventnum, ExtActionTypes.EXTACTION_NPCDLG, GameGlobal.Data.roleData.Faction);
				TaskManager.AutoFindRoad(nextTask, 2000);

			}
			//修行
			else if(gActivity.id == 2)
			{
				if (Guide.CanFindRoad(gActivity.activityeventnum, gActivity.MapCode))
				{
					TaskManager.TaskInfo nextTask = TaskManager.GetAutoFindNPCInfo(gActivity.activityeventnum, ExtActionTypes.EXTACTION_NPCDLG, GameGlobal.Data.roleData.Faction);
					TaskManager.AutoFindRoad(nextTask, 2000);
				}
			}
			//闯塔
			else if(gActivity.id == 3)
			{
				if (Guide.CanFindRoad(gActivity.activityeventnum, gActivity.MapCode))
				{
					TaskManager.TaskInfo nextTask = TaskManager.GetAutoFindNPCInfo(gActivity.activityeventnum, ExtActionTypes.EXTACTION_NPCDLG, GameGlobal.Data.roleData.Faction);
					TaskManager.AutoFindRoad(nextTask, 2000);
				}
			}
			//降妖
			else if(gActivity.id == 4)
			{
				if (Guide.CanFindRoad(gActivity.activityeventnum, gActivity.MapCode))
				{
					TaskManager.TaskInfo nextTask = TaskManager.GetAutoFindNPCInfo(gActivity.activityeventnum, ExtActionTypes.EXTACTION_NPCDLG, GameGlobal.Data.roleData.Faction);
					TaskManager.AutoFindRoad(nextTask, 2000);
				}
			}
		}
	}
}
