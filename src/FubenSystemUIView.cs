/*
 * Drives the in-dungeon HUD: a countdown timer, a killed/total monster counter, a back button, and
 * per-scene-type setup on entry and teardown on exit. FubenStart reads the public static dungeon
 * state and calls Countdown to set the millisecond deadline toTime. Countdown starts TimeProc on
 * MainGame's current object, which polls every half second. Close runs when the deadline passes,
 * from the back button with isClickButton true, or from the exit event, then branches on the scene
 * UI class to leave. Update handles a delayed auto-fight start and a one-off audio cue.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine.UI;
using TeldeRia.Util;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;

public class FubenSystemUIView : MonoBehaviour
{
	/// <summary>
	/// UI references found by path under this transform; each is looked up only while null, so
	/// later calls reuse the cached component.
	/// </summary>
	private Button backBtn;
	private GameObject m_backEffect;
	private Transform copyInfo;

	private Text txtTimer;
	private Text txtMonsterNum;

	private bool showMonsterCount;

	/// <summary>
	/// Static dungeon state: FubenStart reads fuBenID, remainTicks, receiveTicks and the four kill
	/// counts, and RefreshMonsterInfo reads the counts.
	/// </summary>
	public static int memberCount;
	public static int fuBenID;
	public static long remainTicks;
	public static long receiveTicks;
	public static int killedNormalNum;
	public static int totalNormalNum;
	public static int killedBossNum;
	public static int totalBossNum;
	public static string guildName;
	public static int guildId;
	/// <summary>
	/// When -1, TimeProc hides the timer and never closes on timeout, and DramaCopy setup hides the
	/// back button and info panel.
	/// </summary>
	public static int isforever = 1;

	/// <summary>
	/// Decides whether the back button in SoulCopy, NormalCopy or BaoTuCopy leaves at once or first
	/// asks for confirmation; this class only resets it to false.
	/// </summary>
	public static bool isFubenFinish = false;

	void Awake()
	{
		_checkFindRoot();

		MonoEventManager.Subscribe<int>(gameObject, LogicEventName.EVE_FuBenCountDown, LogicEventName.GROUP_UI, Countdown);
		MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_FuBenMonsterCountUpdate, LogicEventName.GROUP_UI, RefreshMonsterInfo);
		LanguagesManager.Instance.SetTextsInChildren(transform);
		MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_FuBenExit, LogicEventName.GROUP_UI, ExitFuben);
	}

	private void _checkFindRoot()
	{
		if (null == copyInfo)
		{
			copyInfo = transform.Find("CopyInfo");
		}
		if (null == txtTimer)
		{
			txtTimer = transform.Find("CopyInfo/Timer").GetComponent<Text>();
		}
		if (null == txtMonsterNum)
		{
			txtMonsterNum = transform.Find("CopyInfo/Count").GetComponent<Text>();
		}

		// The click listener is added only when the button is first found, so FubenStart calling
		// this on every entry does not stack duplicate listeners.
		if (backBtn == null)
		{
			backBtn = transform.Find("BackBtn").GetComponent<Button>();
			m_backEffect = backBtn.transform.Find("BackEffect").gameObject;
			backBtn.onClick.AddListener(() =>
			{
				GlobalMethod.PlayUISound("ui_1", "ui");
				Close(true);
			});
		}
	}

	/// <summary>
	/// Handler for the exit event; closes as a non-click, so no confirmation box is shown.
	/// </summary>
	public void ExitFuben()
	{
		Close();
	}

	/// <summary>
	/// Sets the deadline second seconds from now and restarts TimeProc; RefreshMonsterInfo also
	/// calls it to cut the remaining time to 10 seconds.
	/// </summary>
	public void Countdown(int second)
	{
		if (backBtn == null)
		{
			backBtn = transform.Find("BackBtn").GetComponent<Button>();
		}
		m_backEffect = backBtn.transform.Find("BackEffect").gameObject;
		backBtn.gameObject.SetActive(true);
		// The back button's effect shows only with 11 seconds or less left, e.g. Countdown(10)
		// turns it on and Countdown(30) turns it off.
		if (second <= 11)
		{
			m_backEffect.gameObject.SetActive(true);
		}
		else
		{
			m_backEffect.gameObject.SetActive(false);
		}
		// Ticks are 100 ns, so /10000 gives milliseconds; with second = 30 the deadline is now
		// plus 30000 ms.
		toTime = System.DateTime.Now.Ticks / 10000 + second * 1000;

		// The coroutine runs on the MainGame object, so hiding this view does not stop it; a
		// running one is stopped first so two timers cannot both call Close.
		if (MainGame.currentMainGame != null)
		{
			if (cor_time != null)
			{
				MainGame.currentMainGame.StopCoroutine(cor_time);
			}
			cor_time = MainGame.currentMainGame.StartCoroutine(TimeProc());
		}
	}

	/// <summary>
	/// Restarts a timer that was running when the view is re-enabled; a null cor_time means no
	/// countdown is active.
	/// </summary>
	void OnEnable()
	{
		if (cor_time != null)
		{
			if (MainGame.currentMainGame != null)
			{
				MainGame.currentMainGame.StopCoroutine(cor_time);
			}
			cor_time = MainGame.currentMainGame.StartCoroutine(TimeProc());
		}
	}


	public void DisplayUI(bool isShow)
	{
		gameObject.SetActive(isShow);
	}

	long toTime;
	Coroutine cor_time;

	/// <summary>
	/// Counts the delayed auto-fight down in frame time; 3.0 set by NormalCopy setup fires once,
	/// about three seconds later.
	/// </summary>
	void Update()
	{
		if (_fWaitAutoFightTime > 0)
		{
			_fWaitAutoFightTime -= Time.deltaTime;
			if (_fWaitAutoFightTime <= 0)
			{
				GlobalMethod.StartAutoFight(true);
			}
		}
		if (isFirstFightplay)
		{
            checkFightPlay();
		}
	}

	float _fWaitAutoFightTime = 0;
	/// <summary>
	/// 副本开启
	/// </summary>
	/// <param name="bShowCount">是否显示进度</param>
	/// <param name="t">负数表示清除当前副本及任务</param>
	public void FubenStart(bool bShowCount, int t)
	{
		// Both are reset on every entry; fubenStartTime is set again only by the DramaCopy branch
		// below.
		fubenStartTime = -1;
		isFubenFinish = false;
		// Only exactly -1 takes this path, stopping the timer and hiding the view; other values of
		// zero or less fall through to the static-tick countdown.
		if (t == -1)//在活动副本中时,比较特殊
		{
			if (cor_time != null)
			{
				if (MainGame.currentMainGame != null)
				{
					MainGame.currentMainGame.StopCoroutine(cor_time);
				}
				cor_time = null;
			}
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		_checkFindRoot();
		copyInfo.gameObject.SetActive(true);
		SDKManager.SendTaskAndCarbon(TaskAndCarbonType.StartGame);
        showMonsterCount = bShowCount;
        RefreshMonsterCount(killedNormalNum, totalNormalNum, killedBossNum, totalBossNum, showMonsterCount);
		int time;
		// A positive t is the countdown in seconds; otherwise the remaining time is derived from
		// the static ticks.
		if (t > 0)
		{
			Countdown(t);
		}
		else
		{
			if (remainTicks < 0)
			{
				remainTicks = 0;
			}
			// Treating the ticks as milliseconds: receiveTicks 1000000 plus remainTicks 60000
			// minus a current tick of 1010000 gives 50000, so a 50-second countdown.
			time = (int)(receiveTicks + remainTicks - TimeManager.GetCorrectLocalTimeTick()) / 1000;
			Countdown(time);
		}
		SceneUIClasses type = GameGlobal.GetMapSceneUIClass(-1);

		switch (type)
		{
			case SceneUIClasses.SimpleCopy:
			case SceneUIClasses.YiTiaoLong:
				{
					TaskData taskData = TaskManager.GetTaskData(TaskClasses.YTLTask);
					if (taskData != null)
					{
						taskData.TaskOverTime = 0;
					}
					GameGlobalData.AutoFindRoadSetting.IsFollowLeader = false;
					if (!TeamManager.MyIsLeader())
					{
						TeamManager.NotifyServerFollowState(0, 0);
					}
					GlobalMethod.StartAutoFight(true);
					backBtn.gameObject.SetActive(false);
					break;
				}
			case SceneUIClasses.SoulCopy:
				{
					break;
				}
			case SceneUIClasses.BaoTuCopy:
				{
					GameGlobal.Data.SysSetting.HideChatPopupWin = false;
					GlobalMethod.StartAutoFight(false);
					break;
				}
			case SceneUIClasses.DramaCopy:
				{
					//如果赛跳跳，需要解除是否跟随状态
					GameGlobalData.AutoFindRoadSetting.IsFollowLeader = false;
					TeamManager.NotifyServerFollowState(0, 0);
					if(isforever == -1)
					{
						backBtn.gameObject.SetActive(false);
						if(copyInfo == null)
						{
							copyInfo = transform.Find("CopyInfo");
						}
						copyInfo.gameObject.SetActive(false);
					}
					else
					{
						if(copyInfo == null)
						{
							copyInfo = transform.Find("CopyInfo");
						}
						copyInfo.gameObject.SetActive(true);
						// The map code to compare comes from a system parameter; when it is
						// missing or empty, val stays 0.
						string raceMapStr = GameGlobal.GetSystemParamByName("MonsterTransMap");
						int val = 0;
						if(!string.IsNullOrEmpty(raceMapStr))
						{
							val = int.Parse(raceMapStr);
						}
						// On that map control and auto-fight are off at once; after 3 seconds the
						// blur applies and camera rotation stops, after 5 seconds control, camera
						// follow and auto-fight return.
						if(GameGlobal.Data.roleData.MapCode == val)
						{
							MainGame.currentMainGame.EnableAllControl = false;
							//在九指神偷地图中时，需完全禁止右摇杆。等九指神偷动画结束时再开发

							GlobalMethod.StartAutoFight(false);
							GlobalMethod.DelayAct(3, () =>
								{
									//美术需求，模糊处理
									GlobalMethod.SetOnlyLeaderBlur(false,0.4f,1.75f);
									MainGame.currentMainGame.CameraControll.StopRotateCamera();
								});
							GlobalMethod.DelayAct(5, () =>
								{

									MainGame.currentMainGame.EnableAllControl = true;
									MainGame.currentMainGame.CameraControll.CameraFollowImmediately(GameGlobal.Data.RoleID);
									GlobalMethod.StartAutoFight(true);
								});
						}
						else
						{
							GlobalMethod.StartAutoFight(true);
						}
						backBtn.gameObject.SetActive(true);
					}
					// Every object whose name contains Teleport has its 3D object hidden here;
					// Close for DramaCopy shows them again.
					List<IGameObject> monsterList = TeldeRia.Common.Manager.GameObjectManager.GetObjectsList();
					//暂时处理传送点关闭
					for (int index = 0; index < monsterList.Count; index++)
					{
						if (monsterList[index] == null)
						{
							continue;
						}
						if (monsterList[index].Name.Contains("Teleport") && monsterList[index].The3DGameObject != null)
						{
							monsterList[index].The3DGameObject.SetActive(false);
						}
					}
					if(isforever!= -1)
					{
						// toTime was set by the Countdown call above, so this records the
						// deadline, not the start moment.
						fubenStartTime = toTime;
					}
					break;
				}
			case SceneUIClasses.JingJiChang:
				{
					backBtn.gameObject.SetActive(false);
					break;
				}
			case SceneUIClasses.NormalCopy:
				{
					DailyFuBenData fbData = null;

					// TabID 1 or less with boss spawn data waits 3 seconds via Update; without it,
					// or with an ID missing from the table, auto-fight starts at once; TabID above
					// 1 starts nothing.
					if (DataTableManager.Get<ConfigFuBen>().DailyFBAll_Dic.TryGetValue(fuBenID, out fbData))
					{
						if (fbData.TabID <= 1)
						{
							//此类副本关卡停湍，没有击杀信息
							NKBossSpwanData bossSpwanData = NKMovieBossSpawn.Instance.GetNKBossSpwanData(fbData.BossID);
							if (bossSpwanData != null)
							{
								_fWaitAutoFightTime = 3.0f;
							}
							else
							{
								GlobalMethod.StartAutoFight(true);
							}
						}
					}
					else
					{
						GlobalMethod.StartAutoFight(true);
					}
					break;
				}
			default:
				{
                    NKDebugTool.LogError("设置:" + GameGlobal.GetMapSceneUIClass(-1));
					break;
				}
		}
		// For these three map codes Update starts polling checkFightPlay.
		if (GameGlobal.IsRoleExist())
		{
			int mapId = GameGlobal.Data.roleData.MapCode;
			if (mapId == 201 || mapId == 202 || mapId == 203)
			{
				isFirstFightplay = true;
			}
		}
	}

	/// <summary>
	/// Handler for the monster-count update event; redraws the counter from the static counts.
	/// </summary>
	public void RefreshMonsterInfo()
	{
		RefreshMonsterCount(killedNormalNum, totalNormalNum, killedBossNum, totalBossNum, showMonsterCount);
		// In a TreasrueMap scene, once normal plus boss kills reach the combined total, e.g. 11 of
		// 10 + 1, every further update resets the countdown to 10 seconds.
		if (GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.TreasrueMap &&
		    killedNormalNum + killedBossNum >= totalNormalNum + totalBossNum)
		{
			Countdown(10);
		}
	}

	/// <summary>
	/// Parameters shadow the static fields of the same name. With show false only the count text is
	/// hidden; with 3 of 10 normal and 0 of 1 boss killed the text reads 3/11.
	/// </summary>
	private void RefreshMonsterCount(int killedNormalNum, int totalNormalNum, int killedBossNum, int totalBossNum, bool show)
	{
		if (txtMonsterNum == null)
		{
			txtMonsterNum = transform.Find("CopyInfo/Count").GetComponent<Text>();
		}
		txtMonsterNum.gameObject.SetActive(show);
		if (show)
		{
			copyInfo.gameObject.SetActive(true);
            txtMonsterNum.text = string.Format("{0}/{1}", killedNormalNum + killedBossNum, totalNormalNum + totalBossNum);
		}
	}

    /// <summary>
    /// isClickButton is true only from the back button; the timeout and exit event pass false. Most
    /// branches send the same NPC script request and publish the event that hides the dungeon UI.
    /// </summary>
    private void Close(bool isClickButton = false)
    {
        //重置副本开启时间
        fubenStartTime = -1;
		SDKManager.SendTaskAndCarbon(TaskAndCarbonType.EndGame);
        SceneUIClasses sceneType = GameGlobal.GetMapSceneUIClass(-1);
        switch (sceneType)
        {
            case SceneUIClasses.SimpleCopy:
                {
                    GlobalMethod.StartAutoFight(false);

					GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                    TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_DisplayFuBenUI, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, false, 0, false);
					if (!TeamManager.MyIsLeader())//组队中，刚才为队员
					{
						//强制发送未组队状态通知,服务器自动计算
						TeamManager.NotifyServerFollowState(0, 0);
					}
                    break;
                }
            case SceneUIClasses.DramaCopy:
                {
                    //最终停留
                    this.gameObject.SetActive(false);
					copyInfo.gameObject.SetActive(true);
					GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                    TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_DisplayFuBenUI, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, false, 0, false);
                    List<IGameObject> monsterList = TeldeRia.Common.Manager.GameObjectManager.GetObjectsList();
                    //暂时处理传送点关闭
                    for (int index = 0; index < monsterList.Count; index++)
                    {
                        // As in FubenStart, null entries are skipped.
                        if (monsterList[index] != null && monsterList[index].Name.Contains("Teleport") && null != monsterList[index].The3DGameObject)
                        {
                            monsterList[index].The3DGameObject.SetActive(true);
                        }
                    }
                    break;
                }
            case SceneUIClasses.Normal:
                {
                    break;
                }
            case SceneUIClasses.JingJiChang:
                {
                    GameNetworkManager.SpriteGetJingJiJunxianLeaveCmd();
                    break;
                }
            case SceneUIClasses.SoulCopy:
            case SceneUIClasses.NormalCopy:
                {
                    // A click before isFubenFinish asks first; index 1 does nothing, index 2
                    // leaves only when the team follow state is 0, otherwise a hint is shown.
                    if (isClickButton)
                    {
                        if (isFubenFinish)
                        {
                            this.gameObject.SetActive(false);
                            GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                            TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_DisplayFuBenUI, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, false, 0, false);
                        }
                        else
                        {
                            string[] texts = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("即将离开副本，是否继续"), texts, (int i) =>
                                {
                                    switch (i)
                                    {
                                        case 1:
                                            break;
                                        case 2:
                                            if (TeamManager.GetMyFollowState() == 0)
                                            {
                                                this.gameObject.SetActive(false);
                                                GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                                                TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_DisplayFuBenUI, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, false, 0, false);
                                            }
                                            else
                                            {
                                                HintMsgView.Hint(GameGlobal.GetLang("在组队跟随状态下不能这样做"));
                                            }

                                            break;
                                    }
                                }, "fuben");
                        }
                    }
                    else
                    {
                        // A non-click exit, such as the timeout, leaves without asking and also
                        // publishes a ClearMessageBox hint event.
                        GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                        //还有一种战斗副本可以点击面板按钮
                        TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_HINT_MSG, "ClearMessageBox");
                        TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_DisplayFuBenUI, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, false, 0, false);
                    }


                    break;
                }

            case SceneUIClasses.BaoTuCopy:
                {
                    // Only a click does anything here: a finished dungeon leaves at once,
                    // otherwise only after index 2 is chosen.
                    if (isClickButton)
                    {
                        if (isFubenFinish)
                        {
                            GameGlobal.Data.ClearBaoTuNpc = false;
                            GlobalMethod.StartAutoFight(false);
                            GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                            TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_DisplayFuBenUI, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, false, 0, false);
                        }
                        else
                        {
                            string[] texts = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("即将离开副本，是否继续"), texts, (int i) =>
                                {
                                    switch (i)
                                    {
                                        case 1:
                                            break;
                                        case 2:
                                            GameGlobal.Data.ClearBaoTuNpc = false;
                                            GlobalMethod.StartAutoFight(false);
                                            GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                                            TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_DisplayFuBenUI, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, false, 0, false);
                                            break;
                                    }
                                }, "fuben");
                        }
                    }
                    break;
                }
            case SceneUIClasses.TreasrueMap:
                {
                    GlobalMethod.StartAutoFight(false);
                    GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                    TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_DisplayFuBenUI, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, false, 0, false);
                    break;
                }
            case SceneUIClasses.YiTiaoLong:
                {
                    GameNetworkManager.SpriteRunNPCScript(1000000, 3);
                    TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_DisplayFuBenUI, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, false, 0, false);
					if (!TeamManager.MyIsLeader())//组队中，刚才为队员
					{
						//强制发送未组队状态通知,服务器自动计算
						TeamManager.NotifyServerFollowState(0, 0);
					}
                    break;
                }
            default:
				{
                    NKDebugTool.LogErrorFormat("未知类型: {0}", GameGlobal.GetMapSceneUIClass(-1));
					break;
				}
				
        }
    }


	/// <summary>
	/// Polls every 0.5 s until the deadline passes, then closes the view; with isforever -1 it
	/// loops with the timer hidden until stopped from outside.
	/// </summary>
	protected System.Collections.IEnumerator TimeProc()
	{
		if (txtTimer == null)
		{
            txtTimer = transform.Find("CopyInfo/Timer").GetComponent<Text>();
		}
		var waitSec05 = new WaitForSeconds(0.5f);
		while (true)
		{
			long currTime = GameGlobal.GetCorrectLocalTime();
			// Integer division truncates, so 999 ms left gives 0 and the view closes; closing can
			// come up to a second early.
			long cd = (toTime - NKDateTime.SystemStartDateTime.Ticks / 10000 - currTime) / 1000;
            if (cd > 0 || isforever == -1)// 还要倒计时100年
			{
                if(GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.JingJiChang && isforever == -1)
                {
                    isforever = 1;
                }
                if(isforever == -1)
                {
                    txtTimer.gameObject.SetActive(false);
                }
                else
                {
                    txtTimer.text = GameGlobal.GetLang("倒计时:") + GlobalMethod.FormatSecs(cd, "-", true);
                    txtTimer.gameObject.SetActive(true);
                }
				
			}
			else
			{
                txtTimer.text = GameGlobal.GetLang("");
				txtTimer.gameObject.SetActive(false);

				// Close runs with isClickButton false, so no confirmation is asked; clearing
				// cor_time keeps OnEnable from restarting a finished timer.
				Close();
				cor_time = null;

				if (GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.BaoTuCopy && TaskManager.GetTaskData(TaskClasses.BaoTuTask) != null)//领取了宝图任务
				{
                    GlobalMethod.isBaoTuTask = true;
				}
				break;
			}

			yield return waitSec05;
		}
		yield break;
	}

    /// <summary>
    /// Plays the boss audio once the player role's shared info reports a skill animation, then
    /// clears isFirstFightplay so Update stops polling; with no role it waits for a later frame.
    /// </summary>
    private void checkFightPlay()
    {
        if (!GameGlobal.IsRoleExist())
        {
            return;
        }
        SharedGameObjectInfo shareInfo = GameSystem.Instance.GetSharedGameObjectInfoById(GameGlobal.Data.RoleID);
        if (shareInfo != null && shareInfo.IsSkillGameAnimation)
        {
            GameGlobal.NPCAudioSrc.PlayAudio("gamemusic/effect/firstboss01.mp3");  
            isFirstFightplay = false;
        }
    }

	private bool isFirstFightplay = false;
	/// <summary>
	/// -1 when unset; reset by FubenStart and Close, and set to the deadline only for a DramaCopy
	/// whose isforever is not -1.
	/// </summary>
	public static long fubenStartTime = -1;
}
