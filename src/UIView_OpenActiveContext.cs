/*
 * Drives the opening-server ranking page. A day list sits on the left; the chosen day's condition,
 * ranking, timers and rewards fill the centre and right, with a 3D model of the first-ranked role.
 * OnPreEnter requests server data and slides the panel in. SetTopToggleAtOnTime is subscribed to
 * EVE_GetAllActivityInfo, whose first argument is a day index, and it rebuilds the day list and
 * fills the panels for that day. Day toggles either request data again (today or a past day) or
 * fill a not-started view locally. ConfigOpenActivity state such as currDay, dayIndex, times,
 * Ranking and _OpenServerAvatar is read throughout, and currDay is reset to 0 on exit and on day
 * rollover.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UIFramework;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

public class OpenAllActiveContext : BaseContext
{
	public OpenAllActiveContext()
		: base(UIType.OpenAllActivity)
	{
	}
}

public class OpenAllActivity : BaseView
{
	private Button btn_Close;
	private Transform CoinPoint;
	private Transform innerBg;
	private GameObject cellObj;
	private Transform leftBtns;

	/// <summary>
	/// Both start at -1 and are reloaded from role data on each SetTopToggleAtOnTime call. They are
	/// then compared with the day's PlayLevel and CompleteTaskID.
	/// </summary>
	private int nowPlayerLv = -1;
	private int nowFinishTaskID = -1;

	private Text txt_Rank;
	private Text txt_name;
	private GameObject center_rankInfo;
	private Button btn_goto;
	private Text btn_goto_text;
	private Text btn_goto_text2;
	private GameObject btn_goto_obj;
	private GameObject btn_goto_obj2;
	/// <summary>
	/// Public, so Unity can serialize it; this class never fills it. It holds one icon slot per
	/// reward of a day's first entry, and rewards beyond its count are skipped.
	/// </summary>
	public List<Transform> imgList;
	private Text txt_desc;
	private Text txt_time;
	private Text txt_timeend;

	private Transform rightPanel;
	private GameObject rightCell;
	private Text txt_prop;
	private Text txt_myRank;
	private Text txt_myRank2;
	private Text txt_rankInfo;

	private Transform _RolePoint;

	/// <summary>
	/// Model last built by CreateFashionCharacterModel. DragModel rotates it, and each rebuild
	/// destroys it first.
	/// </summary>
	private GameObject oldRole;

	private ScrollRect scrollRect;
	private ScrollRect leftBtns_SV;

	private UiItemControl _dragArea;
	private UnityEngine.UI.Button _dragAreaBtn;
	/// <summary>
	/// Pointer position from the previous drag event, so each drag step turns the model only by the
	/// movement since the last step.
	/// </summary>
	private Vector2 _dragStartPos;

	/// <summary>
	/// Every widget is found by a fixed hierarchy path, so a renamed prefab node makes Find return
	/// null and the next call throw. The close button is hidden from the start. Both event
	/// subscriptions are bound to this gameObject.
	/// </summary>
	private void Awake()
	{
		innerBg = transform.Find("innerBg");

		leftBtns = transform.Find("innerBg/LeftPage/ScrollView/Viewport/Content");//左侧list

		btn_Close = transform.Find("BGContiner/bg2/CloseBtn").GetComponent<Button>();//关闭按钮
		btn_Close.gameObject.SetActive(false);

		CoinPoint = transform.Find("CoinPoint").GetComponent<Transform>();
		cellObj = transform.Find("innerBg/Btn_Day").gameObject;
		txt_Rank = transform.Find("innerBg/right/top/txt_rank").GetComponent<Text>();
		txt_name = transform.Find("innerBg/center/txt_name").GetComponent<Text>();//第一的角色
		center_rankInfo = transform.Find("innerBg/center/rankInfo").gameObject;
		btn_goto = transform.Find("innerBg/center/btn_goto").GetComponent<Button>();
		btn_goto_text = transform.Find("innerBg/center/btn_goto/Text").GetComponent<Text>();
		btn_goto_text2 = transform.Find("innerBg/center/btn_goto/Text2").GetComponent<Text>();
		btn_goto_obj = transform.Find("innerBg/center/btn_goto/Text").gameObject;
		btn_goto_obj2 = transform.Find("innerBg/center/btn_goto/Text2").gameObject;
		txt_time = transform.Find("innerBg/right/top/txt_time").GetComponent<Text>();
		txt_timeend = transform.Find("innerBg/right/top/txt_timeend").GetComponent<Text>();
		rightPanel = transform.Find("innerBg/right/PartScrollRect/Mask/BodyContent");
		rightCell = transform.Find("innerBg/right/Cell").gameObject;
		txt_prop = transform.Find("innerBg/center/txt_prop").GetComponent<Text>();
		txt_myRank = transform.Find("innerBg/txt_myrank").GetComponent<Text>();
		txt_myRank2 = transform.Find("innerBg/txt_myrank2").GetComponent<Text>();
		txt_rankInfo = transform.Find("innerBg/rankInfo").GetComponent<Text>();

		scrollRect = transform.Find("innerBg/right/PartScrollRect").GetComponent<ScrollRect>();
		leftBtns_SV = transform.Find("innerBg/LeftPage/ScrollView").GetComponent<ScrollRect>();
		_RolePoint = transform.Find("innerBg/center/RolePoint");
        _dragArea = transform.Find("innerBg/center/DragArea").GetComponent<UiItemControl>();
		_dragArea.ItemDragBegin += DragModelBegin;
        _dragArea.ItemDrag += DragModel;

		btn_Close.onClick.AddListener(() =>
		{
			GlobalMethod.PlayUISound("ui_8", "ui");
			UISystem.Pop(UIType.OpenAllActivity, true);
		});

		CoinSpine _coinSpine = UIUtility.AddCoinSpine(CoinPoint);
		_coinSpine.SetMoneys(false, GameGlobal.GetLang("大道争锋"), delegate
		{
			UISystem.CloseView(UIType.OpenAllActivity);
			// Puts innerBg back at y 650, the start height showBgAct uses, so the next opening
			// slides in from above.
			innerBg.gameObject.transform.localPosition = new Vector3(-3f, 650f, 0f);
			UISystem.Push(new WelfareContext(new WelfareData(WelfareMode.SignInEach, 0)));
		});

		MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_GetAllActivityInfo, SetTopToggleAtOnTime);
		MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_AutoRunNextDay, autoRunNextDayRefreshDate);
	}

	/// <summary>
	/// 拖拽旋转
	/// </summary>
	/// <param name="eventdata"></param>
	void DragModel(PointerEventData eventdata)
	{
		Vector2 delta = new Vector2(eventdata.position.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);
		_dragStartPos = eventdata.position;
		// Example: a 10 px move to the right gives -0.5*10*2 = -10 degrees about Y. Multiplying on
		// the left turns the model about its parent's Y axis.
		oldRole.transform.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * 2f, 0f) * oldRole.transform.localRotation;
	}
	//开始旋转
	void DragModelBegin(PointerEventData eventdata)
	{
		_dragStartPos = eventdata.position;
	}
	//跨天时：界面如果是 开启状态 则刷新数据
	private void autoRunNextDayRefreshDate(LogicEventType e, params object[] t)
	{
		// On day rollover, currDay goes back to 0 and the current day's data (argument 0, as in
		// OnPreEnter) is requested again.
		DataTableManager.Get<ConfigOpenActivity>().currDay = 0;
		GameNetworkManager.GetOpenServerData(0);
	}

	public override void OnPreEnter(BaseContext context)
	{
		base.OnPreEnter(context);
		// Requests the current day's data before the slide-in. The slide's end callback reads
		// currDay to set the day list's scroll position.
		GameNetworkManager.GetOpenServerData(0);

		showBgAct();
	}



	/// <summary>
	/// Rebuilds the left list with one toggle per openActivityDic key, named "1", "2", ... in key
	/// order. SetDayData later parses that name back as the day number. isOn is set before
	/// SetDayData adds its listener, so marking currDay does not send a request. Example: currDay 3
	/// marks the third toggle and, being under 5, scrolls to the top (1); currDay 6 scrolls to the
	/// bottom (0).
	/// </summary>
	private void InitDayData(int currDay)//初始化左侧
	{
		if (leftBtns.childCount > 0)
		{
			leftBtns.DestroyChildren();
		}
		List<int> list = new List<int>(DataTableManager.Get<ConfigOpenActivity>().openActivityDic.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			Transform _trans = null;
			GameObject obj = GameObject.Instantiate(cellObj);
			Image img = obj.transform.Find("sec/Image").GetComponent<Image>();

			// The sprite comes from the list position, not the key: i 0 gives "quanfu-1t".
			img.LoadSprite("dailyActivities", string.Format("quanfu-{0}t", i + 1));


			_trans = obj.transform;
			_trans.name = (i + 1) + "";
			_trans.SetParent(leftBtns);
			_trans.SetAsLastSibling();
			_trans.localPosition = Vector3.zero;
			_trans.localScale = Vector3.one;
			_trans.gameObject.SetActive(true);
			if (currDay == i + 1)
			{
				_trans.GetComponent<Toggle>().isOn = true;
			}
			SetDayData(_trans, list[i]);
		}
		if (currDay < 5)
			leftBtns_SV.verticalNormalizedPosition = 1;
		else
			leftBtns_SV.verticalNormalizedPosition = 0;

	}

	/// <summary>
	/// When the first-ranked RoleID is non-zero and that role's OnClickTipShow is not positive,
	/// asks the server for its details with argument 7.
	/// </summary>
	private void showPlayerInfo()
	{
		var roleId = DataTableManager.Get<ConfigOpenActivity>()._OpenServerAvatar.RoleID;
		if (roleId != 0)
		{
			NKCharacterInfo nKCharacterInfo = WorldSystem.Instance.GetCharacterById(roleId);
			RoleInfo roleInfo = nKCharacterInfo.CastRoleInfo();
			if (roleInfo != null)
			{
				if (roleInfo.RoleData.OnClickTipShow <= 0)
				{
					GameNetworkManager.Request_OtherRoleInfo(roleId, 7);
				}
			}
		}
	}


	/// <summary>
	/// Labels the toggle with the DaysText of the day's first entry and wires its selection.
	/// Picking the day equal to currDay requests data with 0. An earlier day requests that day's
	/// number. A later day sends no request; SetTopToggleOffTime fills a not-started view instead.
	/// </summary>
	private void SetDayData(Transform trans, int key)
	{
		Dictionary<int, NodeOpenActivity> dic = DataTableManager.Get<ConfigOpenActivity>().openActivityDic[key];

		Text txt_day = trans.Find("txt_day").GetComponent<Text>();
		if (dic != null && dic.Count > 0)
		{
			foreach (KeyValuePair<int, NodeOpenActivity> item in dic)
			{
				txt_day.text = GameGlobal.GetLang(item.Value.DaysText);
				break;
			}
		}

		Toggle _toggle = trans.GetComponent<Toggle>();
		_toggle.onValueChanged.AddListener((b) =>
		{
			if (b)
			{
				GlobalMethod.PlayUISound("ui_4", "ui");
				if (int.Parse(trans.name) == DataTableManager.Get<ConfigOpenActivity>().currDay)
				{
					//时间为0 重新获取 倒计时等信息，包括 左边按钮是否开启
					GameNetworkManager.GetOpenServerData(0);
				}
				else
				{
					//未开启的不刷新
					bool befor = int.Parse(trans.name) < DataTableManager.Get<ConfigOpenActivity>().currDay;
					if (befor)//开启过的刷新时间
					{
						GameNetworkManager.GetOpenServerData(int.Parse(trans.name));
					}
					else//未开启过的 不刷新，设置未开启的情况
					{
						SetTopToggleOffTime(int.Parse(trans.name));
					}
				}
			}
		});


	}
	/// <summary>
	/// Shows a day that has not started. It uses the first entry's texts with a "not started"
	/// suffix, greys the goto button and strips its listeners, and hides the model.
	/// </summary>
	private void SetTopToggleOffTime(int Id)
	{
		Dictionary<int, NodeOpenActivity> dic = DataTableManager.Get<ConfigOpenActivity>().openActivityDic[Id];
		if (dic != null && dic.Count > 0)
		{
			foreach (KeyValuePair<int, NodeOpenActivity> item in dic)
			{
				txt_prop.text = string.Format("{0}{1}", GameGlobal.GetLang(item.Value.ConditionDescription), GameGlobal.GetLang("未开始"));
				txt_Rank.text = GameGlobal.GetLang(item.Value.ActivityDescription);

				txt_myRank2.text = string.Format("{0}{1}", GameGlobal.GetLang(item.Value.ConditionDescription), GameGlobal.GetLang("未开始"));
				btn_goto_text.text = GameGlobal.GetLang("未开始");
				SetBtnGray(btn_goto);
				btn_goto.onClick.RemoveAllListeners();
				// Level-based conditions get the note that equal levels rank by experience; other
				// conditions get the first-to-reach note. SetTopToggleAtOnTime makes the same
				// choice.
				if (item.Value.ConditionDescription.Contains("角色等级"))
				{
					txt_rankInfo.text = GameGlobal.GetLang("大道争锋同等级经验越高，排名越前");
				}
				else
				{
					txt_rankInfo.text = GameGlobal.GetLang("大道争锋排名越早到达，排名越前，与排行榜会有较小误差");
				}

				break;
			}
		}
		//没开启的是显示 未开始
		int under = Id - DataTableManager.Get<ConfigOpenActivity>().currDay;
		long daySecond = 86400 * under;
		long a = daySecond + DataTableManager.Get<ConfigOpenActivity>().startTime;
		long b = daySecond + DataTableManager.Get<ConfigOpenActivity>().endTime;
		txt_time.text = GameGlobal.GetLang("活动时间：") + SevenTimeUtil.GetCorectTimer(a, false) + "-" + SevenTimeUtil.GetCorectTimer(b, false);
		txt_timeend.text = GameGlobal.GetLang("剩余时间：未开始");
		txt_myRank.text = GameGlobal.GetLang("我的排名: 未开始");
		txt_name.gameObject.SetActive(false);
		ShowRoleModel(false);
		setAwardIcon(dic);
	}

	/// <summary>
	/// Handles EVE_GetAllActivityInfo, with the day index in t[0]. An index above 7 is clamped to
	/// 7, and dayIndex -1 marks the activity expired; that later greys the button and shows the
	/// expired remaining-time text.
	/// </summary>
	private void SetTopToggleAtOnTime(LogicEventType e, params object[] t)//更新事件 左侧刷新和 右侧刷新
	{
		int index = (int)t[0];
		if (index > 7)
		{
			index = 7;
			DataTableManager.Get<ConfigOpenActivity>().dayIndex = -1;
			DataTableManager.Get<ConfigOpenActivity>().currDay = 7;//过期显示7天
		}
		InitDayData(index);//左侧初始化

		Dictionary<int, NodeOpenActivity> dic = DataTableManager.Get<ConfigOpenActivity>().openActivityDic[index];//获取当前 任务列表数据

		nowFinishTaskID = GameGlobal.Data.roleData.CompletedMainTaskID;
		nowPlayerLv = GameGlobal.Data.roleData.Level;

		// Only the first entry enumerated fills the centre panel, because the loop breaks after
		// one pass; setAwardIcon turns the later entries into rows.
		if (dic != null && dic.Count > 0)
			using (Dictionary<int, NodeOpenActivity>.Enumerator enumerator = dic.GetEnumerator())
				while (enumerator.MoveNext())//右侧第一排数据
				{
					var item = enumerator.Current;
					int lv = item.Value.PlayLevel;
					int com = item.Value.CompleteTaskID;
					if (item.Value.ConditionDescription.Contains("角色等级"))
					{
						txt_rankInfo.text = GameGlobal.GetLang("大道争锋同等级经验越高，排名越前");
					}
					else
					{
						txt_rankInfo.text = GameGlobal.GetLang("大道争锋排名越早到达，排名越前，与排行榜会有较小误差");
					}
					// Level and task both -1 means there is no requirement; otherwise both must be
					// met. Example: PlayLevel 30 and CompleteTaskID 1200 against a level-35 player
					// whose main task is 1100 fails the task check, so the greyed ButtonText label
					// is shown.
					if(((lv == -1) && (com == -1))|| (nowPlayerLv >= lv && nowFinishTaskID >= com))
					{
						btn_goto_obj.SetActive(true); btn_goto_obj2.SetActive(false);
						txt_prop.text = string.Format("{0}{1}", GameGlobal.GetLang(item.Value.ConditionDescription), DataTableManager.Get<ConfigOpenActivity>().firstValue);
						txt_Rank.text = GameGlobal.GetLang(item.Value.ActivityDescription);

						txt_myRank2.text = GameGlobal.GetLang(item.Value.ConditionDescription) + DataTableManager.Get<ConfigOpenActivity>().PaiHangVal;
						if (DataTableManager.Get<ConfigOpenActivity>().dayIndex == -1)
						{
							btn_goto_text.text = GameGlobal.GetLang("已过期");
							SetBtnGray(btn_goto);
							btn_goto.onClick.RemoveAllListeners();
						}
						else
						{
							btn_goto_text.text = GameGlobal.GetLang("前往提升");
							SetBtnGray(btn_goto, false);
							// Listeners are cleared before adding one, so repeated refreshes do
							// not stack several GoToTarget calls on one click.
							btn_goto.onClick.RemoveAllListeners();
							btn_goto.onClick.AddListener(delegate ()//给前往按钮添加点击事件
							{
								GoToTarget(item.Value.TypeGoto);
							});
						}
					}
                    else
                    {
                        txt_Rank.text = GameGlobal.GetLang(item.Value.ActivityDescription);
						txt_prop.text = string.Format("{0}{1}", GameGlobal.GetLang(item.Value.ConditionDescription), DataTableManager.Get<ConfigOpenActivity>().firstValue);

						txt_myRank2.text = GameGlobal.GetLang(item.Value.ConditionDescription) + DataTableManager.Get<ConfigOpenActivity>().PaiHangVal;
						btn_goto_obj.SetActive(false); btn_goto_obj2.SetActive(true);
						btn_goto_text2.text = GameGlobal.GetLang(item.Value.ButtonText);
						SetBtnGray(btn_goto);
					}
					break;
				}

		// true builds the first-ranked role's model and hides center_rankInfo.
		ShowRoleModel(true);
		txt_time.text = GameGlobal.GetLang("活动时间：") + SevenTimeUtil.GetCorectTimer(DataTableManager.Get<ConfigOpenActivity>().startTime, false) + "-" + SevenTimeUtil.GetCorectTimer(DataTableManager.Get<ConfigOpenActivity>().endTime, false);
		if (DataTableManager.Get<ConfigOpenActivity>().dayIndex == -1)
		{
			txt_timeend.text = GameGlobal.GetLang("剩余时间：已过期");
		}
		else
		{
			txt_timeend.text = GameGlobal.GetLang("剩余时间：") + SevenTimeUtil.GetCorectTimer(DataTableManager.Get<ConfigOpenActivity>().surplusTime, true);
		}


		//服务端返回-1 是未上榜


		txt_myRank.text = DataTableManager.Get<ConfigOpenActivity>().Ranking >= 0 ? GameGlobal.GetLang("我的排名：") + DataTableManager.Get<ConfigOpenActivity>().Ranking
			: GameGlobal.GetLang("我的排名：未上榜");
		txt_name.text = GameGlobal.GetLang("排名第一的角色：") + DataTableManager.Get<ConfigOpenActivity>()._OpenServerAvatar.RoleName;
		txt_name.gameObject.SetActive(true);

		setAwardIcon(dic);
	}

	/// <summary>
	/// Needs at least one entry, because list[0] is read unconditionally. The first entry's Reward
	/// holds "id:count" pairs separated by '|', which fill imgList in order. Example:
	/// "1001:5|1002:1" puts goods 1001 with count 5 in slot 0 and goods 1002 with count 1 in slot
	/// 1. After the old rows are cleared, each later entry becomes one rightCell row through
	/// SetRightData.
	/// </summary>
	private void setAwardIcon(Dictionary<int, NodeOpenActivity> _data)
	{
		List<int> list = new List<int>(_data.Keys);

		string[] arr1 = _data[list[0]].Reward.Split('|');
		for (int i = 0; i < arr1.Length; i++)
		{
			if (i >= imgList.Count)
			{
				continue;
			}

			string[] arr2 = arr1[i].Split(':');
			for (int j = 0; j < imgList[i].transform.childCount; j++)
			{
				GameObject childitem = imgList[i].transform.GetChild(j).gameObject;
				if (childitem)
				{
					// Destroy takes effect at the end of the frame, so the children stay in place
					// and the index loop still reaches each one.
					Destroy(childitem);
				}
			}
			UIUtility.AddGoodsIcon(imgList[i].transform, int.Parse(arr2[0]), TipsSender.SysGifts, false, int.Parse(arr2[1]));
		}

		UIUtility.DestroyAllChild(rightPanel);
		for (int i = 1; i < list.Count; i++)
		{
			Transform _trans = null;
			GameObject obj = GameObject.Instantiate(rightCell);
			_trans = obj.transform;
			_trans.name = i + "";
			_trans.SetParent(rightPanel);
			_trans.SetAsLastSibling();
			_trans.localPosition = Vector3.zero;
			_trans.localScale = Vector3.one;
			scrollRect.content.localPosition = Vector2.zero;
			_trans.gameObject.SetActive(true);
			SetRightData(_trans, _data[list[i]]);
		}
	}

	/// <summary>
	/// target is comma-separated. "0,n" takes entry n of the cheats list and guides with its Link
	/// in mode 0. Any other first field passes the second and third fields in mode 1, so "1,20,3"
	/// calls ProcessGuideRequest(1, 20, 3). The view closes in both cases.
	/// </summary>
	private void GoToTarget(string target)
	{
		GlobalMethod.PlayUISound("ui_3", "ui");
		string[] arr = target.Split(',');
		if (arr[0] == "0")//快速信息ID
		{
			NodeCheats cheats = DataTableManager.Get<ConfigCheats>().GetBaoDianList()[int.Parse(arr[1])];
			GlobalMethod.ProcessGuideRequest(0, int.Parse(cheats.Link));
		}
		else
		{
			GlobalMethod.ProcessGuideRequest(1, int.Parse(arr[1]), int.Parse(arr[2]));
		}
		UISystem.CloseView(UIType.OpenAllActivity);
	}

	public override void OnExit(BaseContext context)
	{
		base.OnExit(context);
		// Returning currDay to 0 makes checkLeftLisePos on the next opening scroll to the top
		// until new data sets it.
		DataTableManager.Get<ConfigOpenActivity>().currDay = 0;
		NKRolesSpore.Instance.OnSetLeaderModelBack(false);
	}


	/// <summary>
	/// 显示排名人物模型
	/// </summary>
	public void ShowRoleModel(bool bUseCach = false)
	{
		CreateFashionCharacterModel(bUseCach);
	}

	/// <summary>
	/// 时装界面
	/// </summary>
	private void CreateFashionCharacterModel(bool bUseCach = false)
	{
		center_rankInfo.SetActive(!bUseCach);
		if (bUseCach)//匹配容器
		{
			UIUtility.DestroyAllChild(_RolePoint);//清理容器
			if (null != oldRole)
			{
				UnityEngine.Object.Destroy(oldRole);
			}

			RoleData _data = GameGlobal.Data.CurrentSession.roleData;

			var _OpenServerAvatar = DataTableManager.Get<ConfigOpenActivity>()._OpenServerAvatar;
			if (_OpenServerAvatar == null)
			{
				return;
			}

			var DressShowList = new List<int>();
			// DressShowControl holds integers separated by ':'. Empty pieces are skipped, so
			// "3:5:" gives [3, 5].
			var dresstmp = _OpenServerAvatar.DressShowControl.Split(':');
			if (dresstmp != null && dresstmp.Length > 0)
			{
				foreach (var it in dresstmp)
				{
					if (it == string.Empty || it == "")
						continue;
					DressShowList.Add(Convert.ToInt32(it));
				}
			}
			var Clothes = GameGlobal.GetOpenClothesByGoodsData(_OpenServerAvatar.DressList, DressShowList);

			// Wings come from the local player's roleData, not from the ranked avatar.
			GlobalMethod.CreatePlayer3dModel
			(
				_OpenServerAvatar.Occupation,
				_OpenServerAvatar.RoleSex,
				_OpenServerAvatar.RoleName,
				_RolePoint,
				_OpenServerAvatar.GoodsDataList,
				_data.MyWingData,
				Clothes,
				180f,
				delegate (GameObject go)
				{
					oldRole = go;
				},
				-1, NDKRoleSpore.AniControllerName.Skill
			);

			// Reads the oldRole set by the callback above, so this line relies on
			// CreatePlayer3dModel calling it before returning.
			var anim = oldRole.GetComponent<Animator>();
			anim.Play(animname1(_OpenServerAvatar.Occupation));
		}
		else
		{
			UIUtility.DestroyAllChild(_RolePoint);//清理容器
			if (null != oldRole)
			{
				UnityEngine.Object.Destroy(oldRole);
			}
		}
	}
	//获取展示动画名称
	string animname1(int Occupation)
	{
		// Occupations 0, 1 and 2 each have their own animation name; any other value uses the name
		// for 2.
		switch (Occupation)
		{
			case 0:
				return "ZS_Cstand";
			case 1:
				return "FS_Sstand";
			case 2:
				return "GS_Sstand";
		}
		return "GS_Sstand";
	}

	/// <summary>
	/// Reuses rewardPanel's existing children by index and clones rewardCell only when more slots
	/// are needed. Each used slot is emptied and given one icon. Children beyond the reward count
	/// are left as they are.
	/// </summary>
	private void SetRightData(Transform trans, NodeOpenActivity node)
	{
		Text txt_taskName = trans.Find("TaskName").GetComponent<Text>();
		Transform rewardPanel = trans.Find("ItemScrollRect/Mask/itemList");
		GameObject rewardCell = trans.Find("item").gameObject;

		txt_taskName.text = GameGlobal.GetLang(node.TargetDescription);

		string[] arr = node.Reward.Split('|');
		for (int i = 0; i < arr.Length; i++)
		{
			Transform _trans = null;
			if (i < rewardPanel.childCount)
			{
				_trans = rewardPanel.GetChild(i);
			}
			else
			{
				GameObject obj = GameObject.Instantiate(rewardCell);
				_trans = obj.transform;
				_trans.name = i + "";
				_trans.SetParent(rewardPanel);
				_trans.SetAsLastSibling();
				_trans.localPosition = Vector3.zero;
				_trans.localScale = Vector3.one;
			}
			_trans.gameObject.SetActive(true);
			for (int j = 0; j < _trans.transform.childCount; j++)
			{
				GameObject childitem = _trans.transform.GetChild(j).gameObject;
				if (childitem)
				{
					Destroy(childitem);
				}
			}
			SetRewardData(_trans, arr[i]);
		}
	}

	/// <summary>
	/// str is a single "id:count" pair, and both parts go through int.Parse.
	/// </summary>
	private void SetRewardData(Transform trans, string str)
	{
		string[] arr = str.Split(':');
		UIUtility.AddGoodsIcon(trans, int.Parse(arr[0]), TipsSender.SysGifts, false, int.Parse(arr[1]));
	}

	private void showBgAct()
	{
		// Starts 650 up, then a relative -640 move over 0.6 s with OutBack lands at y 10 after a
		// slight overshoot. checkLeftLisePos then runs.
		innerBg.gameObject.transform.localPosition = new Vector3(-3f, 650f, 0f);
		Sequence s1 = DOTween.Sequence();

		Tweener t1 = innerBg.DOLocalMoveY(-640f, 0.6f).SetEase(Ease.OutBack).SetRelative();
		s1.Append(t1);

		s1.AppendCallback(checkLeftLisePos);
	}


	private void checkLeftLisePos()
	{
		// currDay -1 leaves the scroll alone. Otherwise the threshold matches InitDayData: under 5
		// scrolls to the top, else to the bottom.
		if (DataTableManager.Get<ConfigOpenActivity>().currDay == -1)
		{
			return;
		}
		if (DataTableManager.Get<ConfigOpenActivity>().currDay < 5)
			leftBtns_SV.verticalNormalizedPosition = 1;

		else
			leftBtns_SV.verticalNormalizedPosition = 0;

	}

	/// <summary>
	/// 设置按钮变灰
	/// </summary>
	/// <param name="btn"></param>
	/// <param name="isGray"></param>
	private void SetBtnGray(Button btn, bool isGray = true)
	{
		// Turning off the Button component blocks clicks while the greyed image stays visible.
		// Passing false restores both.
		LifeSkillManager.SetImageGray(btn.gameObject.GetComponent<Image>(), isGray);
		btn.enabled = !isGray;
	}
}
