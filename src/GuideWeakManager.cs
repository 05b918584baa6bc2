/*
 * Runs the weak (optional) guide steps: it picks the next weak guide node whose configured
 * conditions are met and starts it through UISystem.guideManager. Callers report events through
 * EnterCheck, which throttles bursts by leaving a timer for LateUpdate, or arms a wait for a panel
 * that LateUpdate polls every fifth frame. Both paths end in CheckNextWeakGuide3, which walks the
 * cached weakNodes, drops nodes whose group is already in the role's newPlayerGuide list, and lets
 * CheckNextWeakGuide record a winner in wantId for StartWeakGuide. OnEnable must fill weakNodes
 * before any check does anything, and OnSceneLoadedChuangjue empties that cache so the next
 * OnEnable reloads it.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using System.Collections.Generic;
using TeldeRia.Util;
using System;
using TeldeRia.Common;

/// <summary>
/// 弱引导管理器
/// </summary>
public class GuideWeakManager
{
	//只看这几个面板中检测===============================================================================
	private List<int> weakPanel = new List<int>();

	/// <summary>
	/// 进入创角场景时重置弱引导数据
	/// </summary>
	internal void OnSceneLoadedChuangjue()
	{
		if (!isUSEWeak)
		{
			return;
		}
		// Clearing weakNodes and weakPanel is what lets OnEnable rebuild both from config, because
		// OnEnable returns early while weakNodes is non-empty.
		mainIconExpandedState = 0;
		guideCurrentViewInt = 0;
		guideMainTaskIDInt = 0;
		tempCacheWeakID = -1;
		weakSequenceID = -1;
		comWeakGuidIDs.Clear();
		weakNodes.Clear();
		removes.Clear();
		weakPanel.Clear();
		fOffsetTime = 0;
		fOffsetTime2 = 0;
		wantId = -1;
		delayAndMerge = 0;
		viewVlaue = 0;
		needWaiteView = false;
		onlyOnce.Clear();
		waiteViewTime = 5;
	}

	/// <summary>
	/// 加载弱引导节点和需要检测的面板
	/// </summary>
	internal void OnEnable()
	{
		// Loading happens once per cache, so repeated OnEnable calls add no duplicate nodes.
		if (weakNodes.Count > 0)
		{
			return;
		}
		foreach (KeyValuePair<int, GuideNode> pair in DataTableManager.Get<ConfigGuide>().dicGuideNodes)
		{
			if (pair.Value.GroupID != 0)
			{
				weakNodes.Add(pair.Value);
			}
		}
		for (int i = 0; i < weakNodes.Count; i++)
		{
			// Only positive view ids are collected, and the same id can be added more than once;
			// OnClickOtherArea only tests membership, so duplicates do no harm.
			if (weakNodes[i].dicCondition.ContainsKey(GuideCondition.currentView) && weakNodes[i].dicCondition[GuideCondition.currentView].needValue > 0)
			{
				weakPanel.Add(weakNodes[i].dicCondition[GuideCondition.currentView].needValue);
			}
		}
	}
	
	/// <summary>
	/// 检测入口,面板等级任务等各个引导的检测入口
	/// </summary>
	public void EnterCheck(GuideCondition guidecon, int v)
	{
		UIType uiType = UISystem.GetCurrentView();
		if (uiType != null && uiType == UIType.NPCDialogView)
		{
			return;
		}
		if(weakNodes.Count <= 0)
		{
			return;
		}
		// A view change hides the weak guide now on screen, so it stays hidden unless the coming
		// check shows a guide again.
		if(guidecon == GuideCondition.currentView && UISystem.guideManager.curGuideType == CurGuideType.WEAK)
		{
			UISystem.guideManager.root.SetActive(false);
		}
		// wantId is cleared before any early return, so a deferred or waiting check starts from no
		// chosen guide.
		wantId = -1;
		
		// Throttle: a check less than one second after the last accepted one is not run. It is
		// merged into a single deferred run that LateUpdate starts about 0.37 s later, and
		// fOffsetTime is not moved by the rejected call.
		fOffsetTime2 = Time.time - fOffsetTime;
		if(fOffsetTime2 < 1)
		{
			delayAndMerge = 0.37f;	
			return;
		}

		fOffsetTime = Time.time;
		// A view event with a real view id does not check yet. It arms LateUpdate to wait up to
		// waiteViewTime for that panel to be current and active, because view conditions compare
		// against the live current view.
		if (guidecon == GuideCondition.currentView && v != 0)
		{
			viewVlaue = v;
			waiteViewTime = 5;
			needWaiteView = true;
		}
		else
		{
			CheckNextWeakGuide4(guidecon,v);
		}
	}
	
	void CheckNextWeakGuide4(GuideCondition guidecon,int v)
	{
		if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.newPlayerGuide == null)
		{
			return;
		}
		if( UISystem.guideManager.isAllOver )
		{
			return;
		}
		//第一ims版本开启出现的问题,放开
		if( guidecon != GuideCondition.mainIconExpanded &&
		    guidecon != GuideCondition.levelBeyond && 
		    guidecon != GuideCondition.missionGot && 
		    guidecon != GuideCondition.currentView &&
		    guidecon != GuideCondition.haveTeam &&
		    guidecon != GuideCondition.firstGetRides && 
			guidecon != GuideCondition.YTLWeakGuide &&
		    guidecon != GuideCondition.GetItem)
			return;
		
		CheckNextWeakGuide3(guidecon,v);
	}
	
	void CheckNextWeakGuide3(GuideCondition guidecon,int v)
	{
		// removes is rebuilt on every scan, so it holds only the nodes found finished in this
		// pass.
		removes.Clear();
		if (UISystem.guideManager.curGuideType == CurGuideType.COMPEL)
		{
			return;
		}
		NKDebugTool.Log(guidecon + "++++CheckNextWeakGuide3++++++" + v);
		timef = Time.realtimeSinceStartup;
		// Each passing node overwrites wantId, so when several nodes qualify, the last one in
		// weakNodes order is started.
		for (int i = 0; i < weakNodes.Count; i++)
		{
			if (weakNodes[i].GuideLvLimit != 0)
			{
				// Each ChangeLifeCount adds 100 to the effective level; for example, level 50 with
				// one change gives 150, which passes a GuideLvLimit of 120.
				int rolelv = GameGlobal.Data.roleData.Level + GameGlobal.Data.roleData.ChangeLifeCount * 100;
				if (rolelv < weakNodes[i].GuideLvLimit)
				{
					continue;
				}
			}
			if (weakNodes[i].GuideTaskLimit != 0)
			{
				if (guideMainTaskIDInt < weakNodes[i].GuideTaskLimit)
				{
					continue;
				}
			}
			//弱引导由行为触发，单个触发就OK，没引导则判断是否触发
			if (GameGlobal.Data.roleData.newPlayerGuide.Contains(weakNodes[i].ID / 100))
			{
				if (!removes.Contains(weakNodes[i]))
				{
					removes.Add(weakNodes[i]);
				}
			}
			else
			{
				CheckNextWeakGuide(weakNodes[i].ID);
			}
		}
		// Removal happens after the loop so that the scan over weakNodes does not shift indices;
		// each removed node is also skipped in guideManager.
		for (int i = 0; i < removes.Count; i++)
		{
			NKDebugTool.Log("开始删除引导ID***" + removes[i].ID);
			UISystem.guideManager.GuideSkip(removes[i].ID);
			weakNodes.Remove(removes[i]);
		}
		StartWeakGuide();
	}

	private void StartWeakGuide()
	{
		NKDebugTool.Log(weakNodes.Count + "++++开始执行弱引导++++" + wantId);
		// No candidate: an active weak guide is stopped through StartAGuide(-1), except guide
		// 12008 and the tianMing guide, which stay on screen.
		if (wantId == -1)
		{
			if (UISystem.guideManager.curGuideType == CurGuideType.WEAK && 
				GuideManager.CurrentGuideId != 12008 && 
				GuideManager.CurrentGuideId != UISystem.guideManager.tianMingGuideID4200)
			{
				UISystem.guideManager.StartAGuide(-1);
			}
		}
		else
		{
			if (onlyOnce.Contains(wantId))//只执行一次的后续不执行
			{
				return;
			}
			// The chosen guide is already visible as the current weak guide, so restarting it is
			// skipped.
			if( UISystem.guideManager.curGuideType == CurGuideType.WEAK && 
			    UISystem.guideManager.root.activeSelf &&
			    wantId == GuideManager.CurrentGuideId)
			{
				return;
			}
			needWaiteView = false;//等到这个条件触发了，就不用刷新界面来触发了
			//有的步骤被挂起了，需要清理一次
			UISystem.guideManager.ClearCheckNodesFromHead(-1);
			//强引导在执行
			if (GuideManager.CurrentGuideId > 0 && UISystem.guideManager.curGuideType == CurGuideType.COMPEL)
			{
				return;
			}
			// Reached only when no compulsory guide is running; the pending view wait was cleared
			// above because this guide has already been triggered.
			UISystem.guideManager.StartAGuide(wantId);
		}
	}
	
	/// <summary>
	/// 递归检测下个节点弱引导
	/// </summary>
	void CheckNextWeakGuide(int checkID)
	{ 
		if (!isUSEWeak)
		{
			return;
		}
		if (UISystem.guideManager.curGuideType == CurGuideType.COMPEL)
		{
			return;
		}
		if(DataTableManager.Get<ConfigGuide>().dicGuideNodes.ContainsKey(checkID))
		{
			GuideNode node = DataTableManager.Get<ConfigGuide>().dicGuideNodes[checkID];
			bool isok = true;
			// A node with no conditions never qualifies.
			if (node.dicCondition.Keys.Count == 0)
			{
				isok = false;
			}
			else
			{
				// Conditions are ANDed: isok enters each case as true, and the loop stops at the
				// first failing condition.
				foreach (var key in node.dicCondition.Keys)
				{
					GuideCondition gcondition = node.dicCondition[key].conditionType;
					switch (gcondition)
					{
						case GuideCondition.mainIconExpanded:
							if (node.dicCondition[key].needValue != mainIconExpandedState)
							{
								isok = false;
							}
							break;
						case GuideCondition.currentView:
							// View 140 is matched against guideCurrentViewInt, which passes for 17
							// or 140, and not against the live view. For other values, a null
							// current view matches only when needValue is 0.
							if(node.dicCondition[key].needValue == 140)
							{
								if(guideCurrentViewInt == 17 || guideCurrentViewInt == 140)
								{
									
								}
								else
								{
									isok = false;
								}
							}
							else 
							{
								UIType currview = UISystem.GetCurrentView();
								if (currview == null)
								{
									if(node.dicCondition[key].needValue != 0)
										isok = false;
								}
								else
								{
									if (currview.indexId != node.dicCondition[key].needValue)
										isok = false;
								}
							}
							break;
						case GuideCondition.missionGot:
							int missionID = node.dicCondition[key].needValue;
							// Ids below 10000 compare against the main task in progress, or
							// against the completed main task when none is active. Ids above 10000
							// compare against the side task, and they pass when there is no side
							// task. Exactly 10000 is not checked.
							if (missionID < 10000)
							{
								TaskData taskData = TaskManager.GetTaskData(TaskClasses.Main, 0);
								if(taskData != null)
								{
									if (taskData.DoingTaskID  < missionID)
										isok = false;
								}
								else
								{
									if (GameGlobal.Data.roleData.CompletedMainTaskID < missionID)
										isok = false;
								}
							}
							else if (missionID > 10000)
							{
								TaskData taskData = TaskManager.GetTaskData(TaskClasses.SideTask, 0);
								if(taskData != null)
								{
									if (taskData.DoingTaskID  < missionID)
										isok = false;
								}
							}
							break;
						case GuideCondition.levelBeyond:
							break;
						case GuideCondition.ChildShow:
							UIType showView = UISystem.GetCurrentView();
							if (node.dicCondition.ContainsKey(GuideCondition.currentView))
							{
								if (showView == null)
								{
									showView = UIType.MainUI;
								}
								int currviewID = node.dicCondition[GuideCondition.currentView].needValue;
								if (showView.indexId == currviewID)
								{
									GameObject go = UISystem.GetUIObjectByUIType(showView);
									if (null != go)
									{
										foreach (KeyValuePair<string, int> pair in node.otherObjStateNeed)
										{
											Transform childOb = go.transform.Find(pair.Key);
											if (null != childOb)
											{
												int tempstate = Convert.ToInt32(childOb.gameObject.activeInHierarchy);
												if (tempstate == pair.Value)
												{
													isok = true;
												}
												else
												{
													isok = false;
													break;
												}
											}
											else
											{
												NKDebugTool.Log(checkID + "++未找到+引导组件+++child++++" + node.con2ChildName); 
												isok = false;
												break;
											}
											
										}
										if (isok == true)
											break;
									}
									else
									{
										NKDebugTool.Log(checkID + "++未找到+uitype+++NULL++++" + showView);
									}
								}
							}
							isok = false;
							break;
						case GuideCondition.levelOnLimit:
							break;
						case GuideCondition.ComBefore:
							// Prerequisite: the named guide id must have been clicked through,
							// which adds it to comWeakGuidIDs in OnClickedUIAndCheckNextWeak.
							if (node.dicCondition[key].needValue > 0 )
							{
								if (!comWeakGuidIDs.Contains(node.dicCondition[key].needValue))
								{
									isok = false;
								}
							}
							break;
						case GuideCondition.haveTeam:
							if(!UISystem.guideManager.IsCanTeamGuide())
							{
								isok = false;
							}
							break;
						case GuideCondition.GetItem:
							int itemID = node.dicCondition[key].needValue;
							int hasnum = GameGlobal.GetTotalGoodsCountByID(itemID);
							if (hasnum <= 0)
							{
								isok = false;
							}
							//宠物培养特殊处理
							if ((checkID / 100) == petTrainGuideID / 100)
							{
								if (GameGlobal.Data.roleData.PetClientList == null || GameGlobal.Data.roleData.PetClientList.Count <= 0)
								{
									isok = false;
								}
							}
							
							break;
						case GuideCondition.firstGetPet:
							break;
						case GuideCondition.firstOpenPetPanel:
							break;
						case GuideCondition.firstGetRides:
							isok = UISystem.guideManager.isCanRideGuide;
							break;
						case GuideCondition.YTLTeam:
							break;
						case GuideCondition.YTLWeakGuide:
							isok = UISystem.guideManager.isYTLConditionOK == 1;
							break; 
						// Condition types not listed here always fail.
						default:
							isok = false;
							break;
					}
					if (isok == false)
						break;
				}
			}
			if (isok)
			{
				if(DataTableManager.Get<ConfigGuide>().dicGuideNodes.ContainsKey(checkID))
				{
					GuideNode node1 = DataTableManager.Get<ConfigGuide>().dicGuideNodes[checkID];
					// A qualifying node without a ComBefore condition starts a new chain, so the
					// recorded prerequisite history is discarded.
					if(!node1.dicCondition.ContainsKey(GuideCondition.ComBefore))
					{
						comWeakGuidIDs.Clear();
					}
				}
				if (UISystem.guideManager.curGuideType == CurGuideType.COMPEL)
				{
					return;
				}
				wantId = checkID;
			}
		}
	}
	
	public bool isUSEWeak = true;
	private int tempCacheWeakID = -1;//临时缓存一个引导ID，下一步的引导查找

	internal void SetTempCacheID(int currentGuideId)
	{
		if (!isUSEWeak)
		{
			return;
		}
		tempCacheWeakID = currentGuideId;
	}


	/// <summary>
	/// 强制执行一次引导
	/// </summary>
	internal void CompelOver()
	{
		// Called when a compulsory guide ends: the node cached by SetTempCacheID is evaluated on
		// its own, without the full scan, and started if it qualifies.
		if (!isUSEWeak)
		{
			return;
		}
		wantId = -1;
		CheckNextWeakGuide(tempCacheWeakID);
		StartWeakGuide();
	}

	internal void WeakOver(int sequenceID)
	{
		if (!isUSEWeak)
		{
			return;
		}
	}
	
	//===引导类型部分========
	public int mainIconExpandedState = 0;//0收缩状态,1展开状态,主界面图标	
	public int guideCurrentViewInt = 0;//界面id1主UI 2npc+3mapbtn 4技能界面 5宠物界面 6背包 7工会
	public int guideMainTaskIDInt = 0;
	
    int weakSequenceID = -1; //-1为不是最后一步 如果=id则是最后一步
	/// <summary>
	/// Ids of weak guide nodes clicked through, read by ComBefore conditions and cleared when a
	/// node without ComBefore qualifies.
	/// </summary>
	List<int> comWeakGuidIDs = new List<int>();//通用引导使用，用来前置条件查找   或其他方式
	List<GuideNode> weakNodes = new List<GuideNode>();//弱引导节点
	List<GuideNode> removes = new List<GuideNode>();//中间需要去掉的引导
	/// <summary>
	/// Time of the last accepted EnterCheck, used by the one-second throttle.
	/// </summary>
	private float fOffsetTime = 0;
	private float fOffsetTime2 = 0;
	
	
	//点击按钮检测断开下一个引导和继续引导用函数
internal void OnClickedUIAndCheckNextWeak(GuideNode currentNode)
{
	if (!isUSEWeak)
	{
		return;
	}
		
		// Checkpoint nodes are marked skipped as soon as they are clicked.
		if (currentNode.isCheckPointBl)
		{
			UISystem.guideManager.GuideSkip(currentNode.ID);
			if (currentNode.ID == 12008)//如果是欢迎开始，则直接来到创角界面
			{
				UISystem.guideManager.StartAGuide(-1);
			}
		}
		comWeakGuidIDs.Add(currentNode.ID);
		if (currentNode.NextID <= 0 && currentNode.sequence > 0)
		{
			weakSequenceID = currentNode.sequence;
		}
		if (currentNode.dicCondition.ContainsKey(GuideCondition.ComBefore))
		{
			// A ComBefore value of -2 blocks this node from being started again. It also blocks
			// the previous id when that id is in the same group: 7205 blocks 7204, but 7200 does
			// not block 7199, because 71 differs from 72.
			if (currentNode.dicCondition[GuideCondition.ComBefore].needValue == -2)
			{
					onlyOnce.Add(currentNode.ID);
					int lasttid = currentNode.ID - 1;
					if ((lasttid / 100) == (currentNode.ID / 100))
					{
						onlyOnce.Add(lasttid);
					}
			}
		}

		// Moves straight on to the configured next node, but only while the guide root is shown
		// and the next node is not already current.
		if (currentNode.NextID != 0 && currentNode.NextID != GuideManager.CurrentGuideId && UISystem.guideManager.root.activeSelf)
		{
			wantId = -1;
			CheckNextWeakGuide(currentNode.NextID);
			StartWeakGuide();
		}
	}
	
	int petTrainGuideID = 7201;
	
	List<int> onlyOnce = new List<int>();

	/// <summary>
	/// 点击其他界面非引导区域，只会在跟面板上开启
	/// </summary>
	public void OnClickOtherArea()
	{
		UIType uiType = UISystem.GetCurrentView();
		if (uiType == null)
		{
			return;
		}
		if (uiType == UIType.MainUI)
		{
			return;
		}

		// fOffsetTime is set to now just before EnterCheck, so the one-second throttle always
		// trips. The check then runs through delayAndMerge about 0.37 s later.
		if(weakPanel.Contains(uiType.indexId))
		{
			fOffsetTime = Time.time;
			EnterCheck(GuideCondition.levelBeyond, 0);
		}
	}

	int wantId = -1;//执行前需要开始的引导ID

	float delayAndMerge = 0;
	internal void LateUpdate()
	{
		if (delayAndMerge != 0)
		{
			delayAndMerge -= Time.deltaTime;
			if (delayAndMerge < 0)
			{
				delayAndMerge = 0;
				// The deferred run calls CheckNextWeakGuide4 directly, so it skips EnterCheck's
				// NPC-dialog and throttle checks.
				CheckNextWeakGuide4(GuideCondition.levelBeyond,0);
			}
		}
		if ((Time.frameCount) % 5 == 0)
		{
			if (needWaiteView)
			{
				UIType uiType = UISystem.GetCurrentView();

				// The wait ends when the awaited panel is current and its object is active, or
				// when waiteViewTime runs below zero. The re-entry through EnterCheck may itself
				// be deferred by the throttle.
				if (uiType != null && viewVlaue == uiType.indexId)
				{
					GameObject go = UISystem.GetUIObjectByUIType(uiType);
					if (null != go && go.activeSelf)
					{
						needWaiteView = false;
						waiteViewTime = 5;
						EnterCheck(GuideCondition.levelBeyond, 0);
					}
				}
				waiteViewTime -= Time.deltaTime;
				if (waiteViewTime < 0)
				{
					waiteViewTime = 5;
					needWaiteView = false;
				}
			}
		}
	}

	bool needWaiteView = false;//等待面板开启
	int viewVlaue;
	float timef;
	float waiteViewTime = 5;//5秒未显示，则结束等待
}
