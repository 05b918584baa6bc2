/*
 * Defines the context and view for the mini world boss reward popup. On each enter, the view
 * rebuilds the reward icons from the BigBoxReward system parameter and rewires its single action
 * button. While the role's IsGetWorldBossMiniAwards flag is 0, the button sends the player toward
 * the current mini world boss task; otherwise it requests the reward from the server. Both button
 * paths and the close button pop the view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;

public class WorldBossMiniContext : UIFramework.BaseContext
{
	public TaskNode taskNode;
	public WorldBossMiniContext() : base(UIFramework.UIType.WorldBossMiniAward)
	{
		
	}
}
public class WorldBossMiniAward : BaseView
{
	Button CloseButton;
	Button GetButton;
	Text ButtonText;
	Transform ItemRoot;
	GameObject GoodIconItem;
	// Use this for initialization
	void Awake()
	{
		CloseButton = transform.Find("BgMask/CloseButton").GetComponent<Button>();
		GetButton = transform.Find("BgMask/GetButton").GetComponent<Button>();
		ButtonText = transform.Find("BgMask/GetButton/Text").GetComponent<Text>();
		ItemRoot = transform.Find("BgMask/InnerBg/ItemRoot");
		// Template cell, cloned once for each reward entry under ItemRoot.
		GoodIconItem = transform.Find("BgMask/InnerBg/GoodIconItem").gameObject;

		CloseButton.onClick.AddListener(() => 
		{
			GlobalMethod.PlayUISound("ui_8","ui");
			UISystem.Pop(UIFramework.UIType.WorldBossMiniAward, true);
		});
	}
	public override void OnEnter (UIFramework.BaseContext context)
	{
		base.OnEnter (context);
		RefreshUI();
	}
	void RefreshUI()
	{
		SetGoodIcon();
		RefreshGetButton();
	}
	void RefreshGetButton()
	{
		// Listeners are cleared because this runs on every enter. Without that, each visit would
		// add another handler and one click would fire several.
		GetButton.onClick.RemoveAllListeners();
		if(GameGlobal.Data.roleData.IsGetWorldBossMiniAwards == 0)
		{
			ButtonText.text = GameGlobal.GetLang("前往任务");
			GetButton.onClick.AddListener(() =>
				{
					GoToTask();
					UISystem.Pop(UIFramework.UIType.WorldBossMiniAward, true);
				});
		}
		else
		{
			ButtonText.text = GameGlobal.GetLang("领取奖励");
			GetButton.onClick.AddListener(() =>
				{
					GameNetworkManager.GetWorldBossGift();
					UISystem.Pop(UIFramework.UIType.WorldBossMiniAward, true);
				});
		}
	}
	private void GoToTask()
	{
		// The task comes from GameGlobal.curWorldBossMiniTask, and its target map decides how the
		// player is routed.
		TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(GameGlobal.curWorldBossMiniTask);
		TaskData taskData = TaskManager.GetTaskData((TaskClasses)taskNode.TaskClass, taskNode.ID);

		int TargetID = TaskManager.GetTargetID(taskNode);
		int ToMapCode = TaskManager.GetTargetMapCode(TargetID, taskNode);
		// When the target is a mini world boss map other than the current one, auto-fight is
		// stopped and the player paths to the task's first special NPC with an NPC dialog action.
		if (GameGlobal.GetMapSceneUIClass(ToMapCode) == SceneUIClasses.WorldBossMini
			&& ToMapCode != GameGlobal.Data.roleData.MapCode)
		{
			Debug.Log("taskNode.ID" + taskNode.ID);
			GlobalMethod.StartAutoFight(false);   
			TaskManager.TaskInfo TI = TaskManager.GetAutoFindNPCInfo(taskNode.SpecialNPC1, ExtActionTypes.EXTACTION_NPCDLG, 0, 0);
			TaskManager.AutoFindRoad(TI, 2000);
		}
		else if(GameGlobal.GetMapSceneUIClass(ToMapCode) == SceneUIClasses.WorldBossMini
			&& ToMapCode == GameGlobal.Data.roleData.MapCode)
		{

			// When the player is already on the target map, nothing happens unless the current
			// scene is itself a mini world boss scene.
			SceneUIClasses CurSceneUIClass = GameGlobal.GetMapSceneUIClass();
			if (CurSceneUIClass != SceneUIClasses.WorldBossMini)
				return;
			if (ToMapCode != GameGlobal.Data.roleData.MapCode && (GameGlobal.GetMapSceneUIClass(ToMapCode) == SceneUIClasses.WorldBossMini))
			{
				HintMsgView.Countdown(10, delegate(object s0, EventArgs e0)
				{
					GameNetworkManager.RequestGotoWBMap();
				}, true);
			} else if ((GameGlobal.GetMapSceneUIClass(ToMapCode) == SceneUIClasses.WorldBossMini)) {
				// Each branch starts task pathing and then sends robot commands chosen by the
				// target type. Only type 52 sends the extra 1,3 command before the move command.
				if (taskNode.TargetType1 == 1) {
					TaskManager.shared.StartTaskAutoFindRoad ((TaskClasses)taskNode.TaskClass, taskNode.ID);
					GameNetworkManager.RequestRobotChangeCMD (0, 2);//寻路至npc 停止
				} else if (taskNode.TargetType1 == 52) {
					TaskManager.shared.StartTaskAutoFindRoad ((TaskClasses)taskNode.TaskClass, taskNode.ID);
					GameNetworkManager.RequestRobotChangeCMD (1, 3);
					GameNetworkManager.RequestRobotChangeCMD (0, 1);//寻路至怪
					
				} else { 
					TaskManager.shared.StartTaskAutoFindRoad ((TaskClasses)taskNode.TaskClass, taskNode.ID);
					GameNetworkManager.RequestRobotChangeCMD (0, 1);//寻路至怪
				} 
			} else if (GameGlobal.GetMapSceneUIClass(ToMapCode) == SceneUIClasses.WorldBossMini) {
				HintMsgView.Countdown(10, delegate(object s0, EventArgs e0)
				{
					GameNetworkManager.SpriteRunNPCScript(1000000, 1);
				}, true);
			} else {
					TaskManager.shared.StartTaskAutoFindRoad ((TaskClasses)taskNode.TaskClass, taskNode.ID);
			}
		}
		else
		{
			// Any target map that is not a mini world boss map uses plain task auto-pathing.
			TaskManager.shared.StartTaskAutoFindRoad ((TaskClasses)taskNode.TaskClass, taskNode.ID);
		}
	}
	public void SetGoodIcon()
	{
		// Old cells are destroyed first so repeated enters do not stack icons.
		UIUtility.DestroyAllChild(ItemRoot);
		string BigBoxReward = DataTableManager.Get<ConfigSystemParams>().GetValueByName("BigBoxReward");
		// An empty parameter leaves the root empty. Otherwise each |-separated entry is passed
		// whole to one icon cell, so two entries give two icons.
		if(BigBoxReward != string.Empty)
		{
			string[] AwardItem = BigBoxReward.Split('|');
			for(int i=0;i<AwardItem.Length;i++)
			{
				GameObject itemObj = UIUtility.AddCell(GoodIconItem, ItemRoot);
				GoodIconItem goodIconItem = itemObj.GetComponent<GoodIconItem>();
				goodIconItem.SetGoodIconItem(AwardItem[i]);
			}
		}
	}
}
