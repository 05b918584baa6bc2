/*
 * Runs the mentor and apprentice screen: four tabs switch between a system panel (the player's
 * mentor plus up to five apprentices), a shop paid in master points, a title panel and a news log.
 * Awake finds each panel's nodes, localizes labels and registers server listeners. OnEnter reads
 * the Par from the UI context and sets Type, which redraws the chosen panel, then asks the server
 * for fresh data; that reply redraws the system, shop and message panels together. Static helpers
 * check seal, level, slot and cooldown rules before opening request dialogs, and panel buttons
 * call them. Shop state (selected cell, quantity, maximum) is shared by the property setters, the
 * plus and minus buttons and the number keyboard, while LimitData is a static table of per-goods
 * purchase counts that the server replaces.
 */
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Globalization;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MasterView : BaseView
{
	/// <summary>
	/// Root of the system panel. It and the next three panel roots are found in Awake, hidden at
	/// its end, and shown only by their toggles' listeners.
	/// </summary>
	private Transform MasterSystem;

	private Transform MasterShop;

	private Transform MasterTitle;

	private Transform MasterMessage;

	/// <summary>
	/// Spine graphic on the Toggles node. OnEnter plays it and PreExit resets it.
	/// </summary>
	private SkeletonGraphic skeGraphic;

	private CoinSpine coinSpine;

	/// <summary>
	/// Context data cast in OnEnter. RefreshShop reads goodsID from it, so it must be set before
	/// any shop redraw.
	/// </summary>
	private MasterView.Par par;

	private MasterView.OpenType type;

	/// <summary>
	/// Assigned only when the asynchronous coin spine loader calls back, so it can still be null
	/// when PreExit runs.
	/// </summary>
	private CoinSpine coin;

	/// <summary>
	/// Template row cloned by UIUtility.AddChilds into msgParent for each news entry.
	/// </summary>
	private GameObject msgCell;

	private RectTransform msgParent;

	/// <summary>
	/// Template shop cell cloned by UIUtility.AddCells under shopCellParent, with shopContent as
	/// the scroll content.
	/// </summary>
	private GameObject shopCell;

	private Transform shopCellParent;

	private RectTransform shopContent;

	private Text shopName;

	private Text shopLevel;

	private Text shopDesc;

	private Text shopCount;

	private Text shopPrice;

	private Text shopOwn;

	private Text shopXiangou;

	private Button btnSub;

	private Button btnAdd;

	private Button btnOpenKeyBoard;

	/// <summary>
	/// Created lazily under m_KeyboardParent on the first keyboard button press, then reused.
	/// </summary>
	private NumberKeyboardUI m_KeyBoarkUI;

	private Transform m_KeyboardParent;

	private Image rightGoodIcon;

	/// <summary>
	/// Backing field of SelectShopCell. The buy button, UpdateBtnState, the keyboard and
	/// RefreshShopSelectCellInfo all dereference the selection, so RefreshShop must have selected a
	/// cell first.
	/// </summary>
	private MasterView_ShopCell selectShopCell;

	/// <summary>
	/// Set by RefreshShopSelectCellInfo to whether quantity times unit price fits the player's
	/// master points. The buy button reads it before sending a request.
	/// </summary>
	private bool canBuy;

	private Button findMasterBtn;

	private Button findStudentBtn;

	private Text StudentTips;

	private Text MasterTips;

	private Text StudentAllNum;

	/// <summary>
	/// Copied from roleData by GetMyMasterAndStudentData in SystemOnEnter. GetMyMasterDesc,
	/// GetMyStudentDesc and firstOpenMasterId read it, so those must run after that copy.
	/// </summary>
	private int seal_ServerID;

	/// <summary>
	/// Filled by InitToggles in the order system, shop, title, message. OnEnter indexes it by that
	/// order.
	/// </summary>
	private List<Toggle> toggles = new List<Toggle>();

	/// <summary>
	/// Localization keys passed to GetLang, one per toggle, in the same order as the toggles list.
	/// </summary>
	private string[] toggleNames = new string[]
	{
		"师徒\n系统",
		"师徒\n商城",
		"师徒\n称号",
		"师徒\n信息"
	};

	/// <summary>
	/// Rows returned by the last UIUtility.AddChilds call. R_GetMasterMessage indexes it by row.
	/// </summary>
	private List<GameObject> msgList = new List<GameObject>();

	private int selectItemCount = -1;

	private List<MasterView_ShopCell> shopList = new List<MasterView_ShopCell>();

	/// <summary>
	/// Current purchase quantity, backing SelectItemCount. UpdateBtnState clamps it to the range 1
	/// to m_CurMaxNum.
	/// </summary>
	private int m_CurNum = 1;

	/// <summary>
	/// Largest quantity allowed for the selected goods. It is recomputed by UpdateBtnState and by
	/// the keyboard button, and stays -1 until one of them runs.
	/// </summary>
	private int m_CurMaxNum = -1;

	/// <summary>
	/// Apprentice slot cells keyed 0 to 4. They are created once in RefreshSystemRightPanel when
	/// R/Cells has no children.
	/// </summary>
	private Dictionary<int, MasterViewSystemCell> systemDic = new Dictionary<int, MasterViewSystemCell>();

	/// <summary>
	/// Localization keys for the system panel labels. SystemAwake reads indices 0 through 7.
	/// </summary>
	private string[] texts = new string[]
	{
		"我的徒弟",
		"姓名",
		"性别",
		"等级",
		"好友度",
		"状态",
		"操作",
		"我要当师傅",
		"私聊",
		"解除"
	};

	/// <summary>
	/// Static sound gate. OnEnter clears it so toggle and cell selections made during setup play no
	/// sound, and the first init reply sets it again.
	/// </summary>
	public static bool playSound = false;

	/// <summary>
	/// Maps a goods ID to the count already bought. It is static so every instance shares it.
	/// Response_MasterShopLimitInfo replaces it, and the limit calculations subtract its count from
	/// the VIP-based buy limit.
	/// </summary>
	public static Dictionary<int, int> LimitData = new Dictionary<int, int>();

	/// <summary>
	/// Setting Type redraws only the matching panel. Panel visibility is left to the toggles. Title
	/// has no enum value, so its tab never goes through this setter.
	/// </summary>
	public MasterView.OpenType Type
	{
		get
		{
			return this.type;
		}
		set
		{
			this.type = value;
			MasterView.OpenType openType = value;
			switch (openType)
			{
			case MasterView.OpenType.System:
				this.RefreshSystemRightPanel();
				break;
			case MasterView.OpenType.Shop:
				this.RefreshShop();
				break;
			default:
				// Message is reached through the default branch. Any other value redraws nothing.
				if (openType == MasterView.OpenType.Message)
				{
					this.RefreshMessage();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Scans the cached members in order and returns the first whose isMater is 1. It returns null
	/// when data is missing or no member matches.
	/// </summary>
	public static TeldeRia.Common.Data.MasterAndPrenticInforData GetMasterInfo()
	{
		if (GameGlobal.Data.masterData == null || GameGlobal.Data.masterData.member == null)
		{
			return null;
		}
		foreach (TeldeRia.Common.Data.MasterAndPrenticInforData member in GameGlobal.Data.masterData.member)
		{
			if (member.isMater == 1)
			{
				return member;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first member whose isMater is 2 and whose roleId equals id, or null when the
	/// data is missing or nothing matches.
	/// </summary>
	public static TeldeRia.Common.Data.MasterAndPrenticInforData GetStudentInfo(int id)
	{
		if (GameGlobal.Data.masterData == null || GameGlobal.Data.masterData.member == null)
		{
			return null;
		}
		foreach (TeldeRia.Common.Data.MasterAndPrenticInforData member in GameGlobal.Data.masterData.member)
		{
			if (member.isMater == 2 && member.roleId == id)
			{
				return member;
			}
		}
		return null;
	}

	/// <summary>
	/// Collects every member whose isMater is 2, keeping server order. Missing data gives null,
	/// while data with no such member gives an empty list, so callers must handle both.
	/// </summary>
	public static List<TeldeRia.Common.Data.MasterAndPrenticInforData> GetStudentInfo()
	{
		List<TeldeRia.Common.Data.MasterAndPrenticInforData> students = new List<TeldeRia.Common.Data.MasterAndPrenticInforData>();
		if (GameGlobal.Data.masterData == null || GameGlobal.Data.masterData.member == null)
		{
			return null;
		}
		foreach (TeldeRia.Common.Data.MasterAndPrenticInforData member in GameGlobal.Data.masterData.member)
		{
			if (member.isMater == 2)
			{
				students.Add(member);
			}
		}
		return students;
	}

	/// <summary>
	/// Handler for the find-apprentice button. Each check shows a hint and returns on failure, in
	/// this order: config node for SeverState, graduated count, current apprentice count against
	/// AccessNumber, graduated plus current against TotalShoutuLimit, seal open, effective level,
	/// cooldown. The submit panel is pushed only after all of them pass.
	/// </summary>
	public static void FindStudent()
	{
		GlobalMethod.PlayUISound("ui_3", "ui");
		int severState = GameGlobal.Data.masterData.SeverState;
		MasterApprenticeNode masterApprenticeNode = null;
		// When the current SeverState has no config node, the method returns without any hint.
		DataTableManager.Get<ConfigMasterApprentice>().MasterApprenticeXmlDic.TryGetValue(severState, out masterApprenticeNode);
		if (masterApprenticeNode == null)
		{
			return;
		}
		int intoWorldNum = GameGlobal.Data.masterData.intoWorldNum;
		// intoWorldNum is the count that RefreshSystemRightPanel shows against TotalShoutuLimit.
		// Reaching the limit blocks before any apprentice is counted.
		if (intoWorldNum >= masterApprenticeNode.TotalShoutuLimit)
		{
			string text = string.Format(GameGlobal.GetLang("无法收徒，一个玩家只可出师{0}个徒弟"), masterApprenticeNode.TotalShoutuLimit);
			HintMsgView.Hint(text);
			return;
		}
		List<TeldeRia.Common.Data.MasterAndPrenticInforData> studentInfo = MasterView.GetStudentInfo();
		if (studentInfo != null && studentInfo.Count >= masterApprenticeNode.AccessNumber)
		{
			HintMsgView.Hint(GameGlobal.GetLang("您的徒弟数量已满，无法申请"));
			return;
		}
		// Current apprentices count toward the same limit. For example, with TotalShoutuLimit 10,
		// intoWorldNum 7 and 3 apprentices, the total of 10 reaches 10 and the request is refused.
		int apprenticeTotal = (studentInfo != null) ? (GameGlobal.Data.masterData.intoWorldNum + studentInfo.Count) : GameGlobal.Data.masterData.intoWorldNum;
		if (apprenticeTotal >= masterApprenticeNode.TotalShoutuLimit)
		{
			string text = string.Format(GameGlobal.GetLang("无法收徒，一个玩家只可出师{0}个徒弟"), masterApprenticeNode.TotalShoutuLimit);
			HintMsgView.Hint(text);
			return;
		}
		// The seal node is looked up by the player's ServerSealID. An OpenMaster below zero means
		// the feature is not open under this seal.
		BreakLevelNode backBreakLevelNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(GameGlobal.Data.roleData.ServerSealID);
		if (backBreakLevelNode.OpenMaster < 0)
		{
			int limitlevel = backBreakLevelNode.Limitlevel;
			int breakId = backBreakLevelNode.BreakID;
			// Walks forward through break IDs, treated as 1-based up to the table count, until a
			// node has OpenMaster above zero. The hint then names that node's Limitlevel as the
			// seal still needed.
			while (breakId < DataTableManager.Get<ConfigBreakLevel>().breakLevels.Count + 1)
			{
				backBreakLevelNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(breakId);
				if (backBreakLevelNode.OpenMaster > 0)
				{
					break;
				}
				breakId++;
			}
			int limitlevel2 = backBreakLevelNode.Limitlevel;
			HintMsgView.Hint(string.Format(GameGlobal.GetLang("当前服务器为{0}封印，无法拜师/收徒（需要服务器解锁{1}封印)"), limitlevel, limitlevel2));
			return;
		}
		int level = PlayerInfo.GetInt(PlayerInfo.Type.Level);
		int rebirthCount = PlayerInfo.GetInt(PlayerInfo.Type.RebirthCount);
		// Each rebirth adds 100 to the level. For example, level 50 with 2 rebirths gives 250.
		int effectiveLevel = level + rebirthCount * 100;
		// The threshold here is keyed by SeverState, whereas FindMaster keys its level range by
		// the seal node's OpenMaster.
		int minMasterLevel = (int)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(severState, MasterApprenticeType.AnApprenticeRank);
		if (effectiveLevel < minMasterLevel)
		{
			HintMsgView.Hint(string.Format(GameGlobal.GetLang("当前服务器为{0}封印，等级不小于{1}才能当师傅"), backBreakLevelNode.Limitlevel, minMasterLevel));
			return;
		}
		// A positive prenticeReliveTime marks a recorded forced break. Its difference from the
		// corrected local tick is read as milliseconds.
		if (GameGlobal.Data.roleData.prenticeReliveTime > 0L)
		{
			long correctLocalTimeTick = TimeManager.GetCorrectLocalTimeTick();
			long msSinceBreak = correctLocalTimeTick - GameGlobal.Data.roleData.prenticeReliveTime;
			if (msSinceBreak > 0L)
			{
				// The cooldown config is a "a:b" string. Only the part after the colon, b in
				// hours, is used here. A value without a colon makes cooldownParts[1] throw
				// IndexOutOfRangeException.
				string[] cooldownParts = ((string)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(severState, MasterApprenticeType.MasterLiftCD)).Split(new char[]
				{
					':'
				});
				int hoursLeft = 0;
				if (cooldownParts[1] != null)
				{
					// Example: with config "3:48" and 10 hours elapsed, 48 minus 10 leaves 38
					// hours. The integer division truncates, so 10 hours 59 minutes still counts
					// as 10.
					hoursLeft = int.Parse(cooldownParts[1]) - (int)(msSinceBreak / 1000L / 60L / 60L);
				}
				if (hoursLeft > 0)
				{
					HintMsgView.Hint(string.Format(GameGlobal.GetLang("由于您强制解除师徒关系，您将在{0}小时内无法收徒"), hoursLeft));
					return;
				}
			}
		}
		UISystem.Push(new MasterViewSubmitContext(MasterViewSubmit.PanelType.FindStudent), false);
	}

	/// <summary>
	/// Handler for the find-mentor button. It mirrors FindStudent, but first refuses a player who
	/// already has a mentor. It then checks the seal, then an effective level range keyed by
	/// OpenMaster, then the cooldown from masterReliveTime and ApprenticeLiftCD.
	/// </summary>
	public static void FindMaster()
	{
		GlobalMethod.PlayUISound("ui_3", "ui");
		TeldeRia.Common.Data.MasterAndPrenticInforData masterInfo = MasterView.GetMasterInfo();
		if (masterInfo != null)
		{
			HintMsgView.Hint(GameGlobal.GetLang("已有师傅, 不能拜师"));
			return;
		}
		int severState = GameGlobal.Data.masterData.SeverState;
		BreakLevelNode backBreakLevelNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(GameGlobal.Data.roleData.ServerSealID);
		if (backBreakLevelNode.OpenMaster < 0)
		{
			int limitlevel = backBreakLevelNode.Limitlevel;
			int breakId = backBreakLevelNode.BreakID;
			// Unlike FindStudent's loop, this one skips null nodes while searching for the first
			// seal with OpenMaster above zero.
			while (breakId < DataTableManager.Get<ConfigBreakLevel>().breakLevels.Count + 1)
			{
				backBreakLevelNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(breakId);
				if (backBreakLevelNode != null && backBreakLevelNode.OpenMaster > 0)
				{
					break;
				}
				breakId++;
			}
			int limitlevel2 = backBreakLevelNode.Limitlevel;
			HintMsgView.Hint(string.Format(GameGlobal.GetLang("当前服务器为{0}封印，无法拜师/收徒（需要服务器解锁{1}封印)"), limitlevel, limitlevel2));
			return;
		}
		// OpenMaster is zero or more at this point, and it is used as the key for both level
		// bounds. For example, with bounds 1 and 200, level 80 with 1 rebirth gives 180 and
		// passes.
		int minLevel = (int)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(backBreakLevelNode.OpenMaster, MasterApprenticeType.MinimumLevel);
		int maxLevel = (int)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(backBreakLevelNode.OpenMaster, MasterApprenticeType.MaximumLevel);
		int level = PlayerInfo.GetInt(PlayerInfo.Type.Level);
		int rebirthCount = PlayerInfo.GetInt(PlayerInfo.Type.RebirthCount);
		int effectiveLevel = level + rebirthCount * 100;
		// Both bounds are inclusive. Effective level must satisfy minLevel <= level <= maxLevel.
		if (effectiveLevel < minLevel)
		{
			HintMsgView.Hint(string.Format(GameGlobal.GetLang("当前服务器为{0}封印，等级小于等于{1}级才可拜师"), backBreakLevelNode.Limitlevel, minLevel));
			return;
		}
		if (effectiveLevel > maxLevel)
		{
			HintMsgView.Hint(string.Format(GameGlobal.GetLang("当前服务器为{0}封印，等级不大于{1}才能拜师"), backBreakLevelNode.Limitlevel, maxLevel));
			return;
		}
		// Same hour arithmetic as FindStudent. Only the number after the colon in ApprenticeLiftCD
		// is used here.
		if (GameGlobal.Data.roleData.masterReliveTime > 0L)
		{
			long correctLocalTimeTick = TimeManager.GetCorrectLocalTimeTick();
			long msSinceBreak = correctLocalTimeTick - GameGlobal.Data.roleData.masterReliveTime;
			if (msSinceBreak > 0L)
			{
				string[] cooldownParts = ((string)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(severState, MasterApprenticeType.ApprenticeLiftCD)).Split(new char[]
				{
					':'
				});
				int hoursLeft = 0;
				if (cooldownParts[1] != null)
				{
					hoursLeft = int.Parse(cooldownParts[1]) - (int)(msSinceBreak / 1000L / 60L / 60L);
				}
				if (hoursLeft > 0)
				{
					HintMsgView.Hint(string.Format(GameGlobal.GetLang("由于您强制解除师徒关系，您将在{0}小时内无法拜师"), hoursLeft));
					return;
				}
			}
		}
		UISystem.Push(new MasterViewSubmitContext(MasterViewSubmit.PanelType.FindMaster), false);
	}

	/// <summary>
	/// Asks for confirmation before breaking with the mentor. The dialog text depends on how long
	/// the mentor has been offline. On confirmation it sends Request_MasterFire with 2 and the
	/// mentor's roleId, and Response_MasterFire handles the server's notice.
	/// </summary>
	public static void RelieveMaster()
	{
		GlobalMethod.PlayUISound("ui_3", "ui");
		TeldeRia.Common.Data.MasterAndPrenticInforData masterInfo = MasterView.GetMasterInfo();
		if (masterInfo != null)
		{
			int severState = GameGlobal.Data.masterData.SeverState;
			string[] cooldownParts = ((string)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(severState, MasterApprenticeType.ApprenticeLiftCD)).Split(new char[]
			{
				':'
			});
			// A config value with fewer than two colon-separated parts makes the action end
			// silently.
			if (cooldownParts.Length < 2)
			{
				return;
			}
			// Time is compared in minutes. leaveTime is in minutes, and 0 means the partner is
			// online (see isOnline below). cooldownParts[0] is a day count, so 3 days becomes 4320
			// minutes.
			long minutesOffline = TimeManager.GetCorrectLocalTimeTick() / 1000L / 60L - masterInfo.leaveTime;
			string text;
			// Breaking with a partner who has been offline longer than cooldownParts[0] days gets a plain
			// confirmation. Otherwise the dialog warns of the cooldownParts[1]-hour cooldown that follows
			// a forced break.
			if (minutesOffline > int.Parse(cooldownParts[0]) * 24 * 60 && masterInfo.leaveTime != 0L)
			{
				text = string.Format(GameGlobal.GetLang("确定解除与{0}的师徒关系吗？"), masterInfo.name);
			}
			else
			{
				text = string.Format(GameGlobal.GetLang("您将与{0}解除师徒关系，关系解除后，您将{1}小时内无法拜师，是否继续？"), masterInfo.name, int.Parse(cooldownParts[1]));
			}
			string[] buttonNames = new string[]
			{
				GameGlobal.GetLang("取消"),
				GameGlobal.GetLang("确认")
			};
			// Only button value 2 sends the request. Value 1 and any other value close the box
			// without sending anything.
			HintMsgView.ShowMessageBox(GameGlobal.GetLang("师徒"), text, buttonNames, delegate(int i)
			{
				switch (i)
				{
				case 1:
					break;
				case 2:
					GameNetworkManager.Request_MasterFire(2, masterInfo.roleId);
					break;
				default:
					return;
				}
			}, "default", false, 0, 0, true, true, null, false);
		}
		else
		{
			HintMsgView.Hint(GameGlobal.GetLang("您没有师傅"));
		}
	}

	/// <summary>
	/// Apprentice version of RelieveMaster. It looks the apprentice up by roleID, reads the
	/// MasterLiftCD config, uses the same offline-days rule, and on confirmation sends
	/// Request_MasterFire with 1 and roleID.
	/// </summary>
	public static void RelieveStudent(int roleID, string roleName)
	{
		TeldeRia.Common.Data.MasterAndPrenticInforData studentInfo = MasterView.GetStudentInfo(roleID);
		if (studentInfo != null)
		{
			int severState = GameGlobal.Data.masterData.SeverState;
			string[] cooldownParts = ((string)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(severState, MasterApprenticeType.MasterLiftCD)).Split(new char[]
			{
				':'
			});
			// A config value with fewer than two parts makes the action end silently, as in
			// RelieveMaster.
			if (cooldownParts.Length < 2)
			{
				return;
			}
			long minutesOffline = TimeManager.GetCorrectLocalTimeTick() / 1000L / 60L - studentInfo.leaveTime;
			string text;
			// Same rule as RelieveMaster: more than the configured number of offline days, with a
			// leaveTime that is not zero, gives the plain question. Otherwise the dialog names the
			// cooldown hours.
			if (minutesOffline > int.Parse(cooldownParts[0]) * 24 * 60 && studentInfo.leaveTime != 0L)
			{
				text = string.Format(GameGlobal.GetLang("确定解除与{0}的师徒关系吗？"), studentInfo.name);
			}
			else
			{
				text = string.Format(GameGlobal.GetLang("您将与{0}解除师徒关系，关系解除后，您将{1}小时内无法收徒，是否继续？"), studentInfo.name, int.Parse(cooldownParts[1]));
			}
			string[] buttonNames = new string[]
			{
				GameGlobal.GetLang("取消"),
				GameGlobal.GetLang("确认")
			};
			HintMsgView.ShowMessageBox(GameGlobal.GetLang("师徒"), text, buttonNames, delegate(int i)
			{
				switch (i)
				{
				case 1:
					break;
				case 2:
					GameNetworkManager.Request_MasterFire(1, roleID);
					break;
				default:
					return;
				}
			}, "default", false, 0, 0, true, true, null, false);
		}
		else
		{
			HintMsgView.Hint(GameGlobal.GetLang("您没有徒弟"));
		}
	}

	/// <summary>
	/// Shows the no-apprentice hint when data is missing or the only member is the mentor.
	/// Otherwise it pushes the member list in StudentFire mode.
	/// </summary>
	public static void OpenRelieveStudentView()
	{
		if (GameGlobal.Data.masterData == null || GameGlobal.Data.masterData.member == null)
		{
			HintMsgView.Hint(GameGlobal.GetLang("您没有徒弟"));
			return;
		}
		if (GameGlobal.Data.masterData.member.Count == 1 && GameGlobal.Data.masterData.member[0].isMater == 1)
		{
			HintMsgView.Hint(GameGlobal.GetLang("您没有徒弟"));
			return;
		}
		MasterViewList.Par par = new MasterViewList.Par();
		par.type = MasterViewList.ViewType.StudentFire;
		UISystem.Push(new MasterViewListContext(par), false);
	}

	/// <summary>
	/// Unity entry point. It finds the panel roots first, because every *Awake helper and
	/// InitToggles resolves children through them. It then localizes the title and sets the tips
	/// line spacing by language, wires the toggles and the three sub-panels, and starts the coin
	/// spine load. Last, it hides all four panels so that only a toggle turned on in OnEnter shows
	/// one.
	/// </summary>
	private void Awake()
	{
		this.MasterSystem = base.transform.Find("MasterSystem");
		this.MasterShop = base.transform.Find("MasterShop");
		this.MasterTitle = base.transform.Find("MasterTitle");
		this.MasterMessage = base.transform.Find("MasterMessage");
		this.skeGraphic = base.transform.Find("Toggles").GetComponent<SkeletonGraphic>();
		Text titleText = base.transform.Find("Title_Text").GetComponent<Text>();
		titleText.text = GameGlobal.GetLang("师徒");
		// The built-in close button is hidden. Closing goes through the coin spine's back action
		// set below.
		base.transform.Find("Btn_Close").gameObject.SetActive(false);
		Text studentTipsText = this.MasterSystem.Find("R/StudentTips").GetComponent<Text>();
		if (GameGlobal.currentLanguage == "English")
		{
			studentTipsText.lineSpacing = 0.7f;
		}
		else
		{
			studentTipsText.lineSpacing = 1.3f;
		}
		this.InitToggles();
		this.SystemAwake();
		this.ShopAwake();
		this.MessageAwake();
		// The coin spine loads asynchronously. When it arrives, its back action publishes
		// EVE_RefreshIntegral to the UI group and then pops MasterView.
		UIUtility.AysnAddCoinSpine(base.transform.Find("CoinsPos"), delegate(CoinSpine coinSpine)
		{
			this.coin = coinSpine;
			CoinSpine coinSpine2 = coinSpine;
			bool showGold = false;
			string tilte = GameGlobal.GetLang("师徒");
			UnityAction action = delegate
			{
				LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshIntegral, LogicEventName.GROUP_UI, new object[0]);
				UISystem.Pop(UIType.MasterView, true);
			};
			coinSpine2.SetMoneys(showGold, tilte, action, string.Empty);
		});
		this.MasterSystem.gameObject.SetActive(false);
		this.MasterShop.gameObject.SetActive(false);
		this.MasterTitle.gameObject.SetActive(false);
		this.MasterMessage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Resets the toggle spine, and the coin spine if it has loaded, as the view exits.
	/// </summary>
	public override void PreExit()
	{
		base.PreExit();
		this.skeGraphic.ResetSpine();
		if (this.coin != null)
		{
			this.coin.ResetPlay();
		}
	}

	/// <summary>
	/// Registers the handler for the init reply requested in OnEnter. Listeners are tied to this
	/// view's GameObject.
	/// </summary>
	public override void StartEx()
	{
		base.StartEx();
		MonoEventManager.AddServerMsgListener(base.gameObject, (int)GS2CPackType.RESPONSECMD_SPR_M_PINIT, new Action<NetworkEventArgs>(this.Response_GetMasterAndPrenticData));
	}

	/// <summary>
	/// Order on entering: play the spine, silence sounds, read Par, set Type (which redraws the
	/// chosen panel), fill the system tips, turn the matching toggle on (which shows that panel),
	/// then request fresh data.
	/// </summary>
	public override void OnEnter(BaseContext context)
	{
		base.OnEnter(context);
		this.skeGraphic.Play("animation", false, false);
		MasterView.playSound = false;
		this.SetSpineEnterState();
		// The context must carry a MasterView.Par. Another type makes the cast throw, and a null
		// leaves par null, so reading Type from it throws.
		this.par = (MasterView.Par)this.UItype.Data;
		this.Type = this.par.Type;
		this.SystemOnEnter();
		// The toggle index follows the OpenType enum value, except Message, whose toggle comes
		// after Title in InitToggles order.
		this.toggles[(this.type == MasterView.OpenType.Message) ? 3 : (int)this.type].isOn = true;
		// The panels are drawn from cached data first. The server reply (RESPONSECMD_SPR_M_PINIT) triggers
		// Response_GetMasterAndPrenticData, which redraws them.
		GameNetworkManager.Request_GetInitMasterAndPrentic();
	}

	/// <summary>
	/// Plays the toggle spine when it exists. This runs after the non-looping "animation" clip call
	/// in OnEnter.
	/// </summary>
	private void SetSpineEnterState()
	{
		if (this.skeGraphic != null)
		{
			this.skeGraphic.Play(true, 1f);
		}
	}

	/// <summary>
	/// Unsubscribes the shop's coin-change handler. Without this, the static PlayerInfo event would
	/// keep calling into the destroyed view.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		this.ShopOnDestroy();
	}

	/// <summary>
	/// Redraws all three data panels, whichever tab is shown, and then enables UI sounds.
	/// RefreshMessage only sends a request, so the news list is drawn later by R_GetMasterMessage.
	/// </summary>
	public void Response_GetMasterAndPrenticData(NetworkEventArgs e)
	{
		this.RefreshSystemRightPanel();
		this.RefreshShop();
		this.RefreshMessage();
		MasterView.playSound = true;
	}

	/// <summary>
	/// Wires the four toggles in list order. Each listener shows or hides its panel and, when
	/// turned on, sets Type to redraw that panel. The title toggle only shows or hides its panel.
	/// Sound plays on any value change once playSound is true.
	/// </summary>
	private void InitToggles()
	{
		Toggle toggle = base.transform.Find("Toggles/Toggle (1)").GetComponent<Toggle>();
		toggle.transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang(this.toggleNames[0]);
		toggle.onValueChanged.AddListener(delegate(bool b)
		{
			this.MasterSystem.gameObject.SetActive(b);
			if (b)
			{
				this.Type = MasterView.OpenType.System;
			}
			if (MasterView.playSound)
			{
				GlobalMethod.PlayUISound("ui_4", "ui");
			}
		});
		this.toggles.Add(toggle);
		toggle = base.transform.Find("Toggles/Toggle (2)").GetComponent<Toggle>();
		toggle.transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang(this.toggleNames[1]);
		toggle.onValueChanged.AddListener(delegate(bool b)
		{
			this.MasterShop.gameObject.SetActive(b);
			if (b)
			{
				this.Type = MasterView.OpenType.Shop;
			}
			if (MasterView.playSound)
			{
				GlobalMethod.PlayUISound("ui_4", "ui");
			}
		});
		this.toggles.Add(toggle);
		toggle = base.transform.Find("Toggles/Toggle (3)").GetComponent<Toggle>();
		toggle.transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang(this.toggleNames[2]);
		toggle.onValueChanged.AddListener(delegate(bool b)
		{
			this.MasterTitle.gameObject.SetActive(b);
			if (MasterView.playSound)
			{
				GlobalMethod.PlayUISound("ui_4", "ui");
			}
		});
		this.toggles.Add(toggle);
		toggle = base.transform.Find("Toggles/Toggle (4)").GetComponent<Toggle>();
		toggle.transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang(this.toggleNames[3]);
		toggle.onValueChanged.AddListener(delegate(bool b)
		{
			this.MasterMessage.gameObject.SetActive(b);
			if (b)
			{
				this.Type = MasterView.OpenType.Message;
			}
			if (MasterView.playSound)
			{
				GlobalMethod.PlayUISound("ui_4", "ui");
			}
		});
		this.toggles.Add(toggle);
	}

	/// <summary>
	/// Registers the news list reply, takes the row template and the content rect, and zeroes the
	/// content size so an empty list shows no scroll area.
	/// </summary>
	private void MessageAwake()
	{
		MonoEventManager.AddServerMsgListener(base.gameObject, (int)GS2CPackType.RESPONSECMD_SPR_M_PRELATIONLIST, new Action<NetworkEventArgs>(this.R_GetMasterMessage));
		this.msgCell = this.MasterMessage.transform.Find("Scroll View/Message").gameObject;
		this.msgParent = this.MasterMessage.transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();
		this.msgParent.sizeDelta = Vector2.zero;
	}

	/// <summary>
	/// Sends the news request. Drawing happens in R_GetMasterMessage when the reply arrives.
	/// </summary>
	private void RefreshMessage()
	{
		GameNetworkManager.Request_MasterAndPrenticInfo();
	}

	/// <summary>
	/// A null or empty list shows the Null node and hides the scroll view. Otherwise it makes one
	/// row per entry and fills them in reverse list order, so with 3 entries list[2] goes to row 0
	/// and list[0] to row 2.
	/// </summary>
	private void R_GetMasterMessage(NetworkEventArgs e)
	{
		List<MasterPrenticNewsDataEx> list = e.protoObj as List<MasterPrenticNewsDataEx>;
		if (list == null || list.Count == 0)
		{
			if (null != this.MasterMessage.transform.Find("Scroll View"))
			{
				this.MasterMessage.transform.Find("Scroll View").gameObject.SetActive(false);
			}
			if (null != this.MasterMessage.transform.Find("Null"))
			{
				this.MasterMessage.transform.Find("Null").gameObject.SetActive(true);
			}
			return;
		}
		if (null != this.MasterMessage.transform.Find("Scroll View"))
		{
			this.MasterMessage.transform.Find("Scroll View").gameObject.SetActive(true);
		}
		if (null != this.MasterMessage.transform.Find("Null"))
		{
			this.MasterMessage.transform.Find("Null").gameObject.SetActive(false);
		}
		int count = list.Count;
		this.msgList = UIUtility.AddChilds(this.msgCell, this.msgParent, count);
		int newsIndex = count - 1;
		int rowIndex = 0;
		while (newsIndex >= 0)
		{
			int newsType = list[newsIndex].NewsType;
			MasterPrenticNewsDataEx masterPrenticNewsDataEx = list[newsIndex];
			string masterReliveTime = masterPrenticNewsDataEx.masterReliveTime;
			// The entry's timestamp must match "yyyy-MM-dd HH:mm:ss" exactly, or ParseExact throws
			// FormatException. The null provider means the current culture is used.
			DateTime dateTime = DateTime.ParseExact(masterReliveTime, "yyyy-MM-dd HH:mm:ss", null);
			string value = dateTime.ToString("yyyy/MM/dd   HH:mm:ss");
			string text = null;
			// News types 1 to 9 each pick a message template. Any other type leaves text null, so
			// that row's Message text is not written.
			switch (newsType)
			{
			case 1:
				text = string.Format(GameGlobal.GetLang("您成功收了【{0}】为徒"), masterPrenticNewsDataEx.SendName);
				break;
			case 2:
				text = string.Format(GameGlobal.GetLang("您成功拜了【{0}】为师"), masterPrenticNewsDataEx.SendName);
				break;
			case 3:
				text = string.Format(GameGlobal.GetLang("您的徒弟【{0}】与您解除了师徒关系"), masterPrenticNewsDataEx.SendName);
				break;
			case 4:
				text = string.Format(GameGlobal.GetLang("您与【{0}】解除了师徒关系"), masterPrenticNewsDataEx.SendName);
				break;
			case 5:
				text = string.Format(GameGlobal.GetLang("您的徒弟【{0}】等级达到{1}级，您获得了{2}师徒值"), masterPrenticNewsDataEx.SendName, masterPrenticNewsDataEx.ApprenticeLevel, masterPrenticNewsDataEx.AwardMpValue);
				break;
			case 6:
				text = string.Format(GameGlobal.GetLang("您的徒弟【{0}】成功出师，您获得了大量奖励，可前往邮件收取"), masterPrenticNewsDataEx.SendName);
				break;
			case 7:
				text = string.Format(GameGlobal.GetLang("您帮助了徒弟完成了组队副本，获得了{0}师徒值"), masterPrenticNewsDataEx.AwardMpValue);
				break;
			case 8:
				text = string.Format(GameGlobal.GetLang("您与徒弟聊天时，增进了师徒情谊，您获得了{0}师徒值"), masterPrenticNewsDataEx.AwardMpValue);
				break;
			case 9:
				text = string.Format(GameGlobal.GetLang("师徒感情提升，获得师徒值{0}点"), masterPrenticNewsDataEx.AwardMpValue);
				break;
			}
			if (null != this.msgList[rowIndex].transform.Find("Day"))
			{
				this.msgList[rowIndex].transform.Find("Day").GetComponent<Text>().text = dateTime.ToString("yyyy/MM/dd");
			}
			if (null != this.msgList[rowIndex].transform.Find("Time"))
			{
				this.msgList[rowIndex].transform.Find("Time").GetComponent<Text>().text = dateTime.ToString("HH:mm:ss");
			}
			// The transform test uses Unity's implicit bool conversion, which is false for a
			// missing child.
			if (text != null && this.msgList[rowIndex].transform.Find("Message"))
			{
				this.msgList[rowIndex].transform.Find("Message").GetComponent<Text>().text = GameGlobal.GetLang(text);
			}
			newsIndex--;
			rowIndex++;
		}
	}

	/// <summary>
	/// Asks for purchase limit counts at once, registers the buy and limit replies, caches the
	/// right-panel widgets, localizes labels, wires buttons and subscribes to coin changes. The
	/// limit reply may come before or after RefreshShop, and its handler redraws the cells when it
	/// does.
	/// </summary>
	private void ShopAwake()
	{
		GameNetworkManager.Request_MasterShopLimitBuyNum();
		MonoEventManager.AddServerMsgListener(base.gameObject, (int)TCPServerCmds.CMD_SPR_MA_SHOP_BUY, new Action<NetworkEventArgs>(this.R_MasterShopBuy));
		MonoEventManager.AddServerMsgListener(base.gameObject, (int)TCPServerCmds.CMD_SPR_GET_MASTERMALLLIMITBUY, new Action<NetworkEventArgs>(this.Response_MasterShopLimitInfo));
		this.shopCell = this.MasterShop.transform.Find("Scroll View/Cell").gameObject;
		this.shopCellParent = this.MasterShop.transform.Find("Scroll View/Viewport/Content/Cells").transform;
		this.shopContent = this.MasterShop.transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();
		this.shopName = this.MasterShop.transform.Find("RightPanel/Title_bg/Text").GetComponent<Text>();
		this.shopLevel = this.MasterShop.transform.Find("RightPanel/Title_bg/LV").GetComponent<Text>();
		this.shopDesc = this.MasterShop.transform.Find("RightPanel/Title_bg/ScrollView/Viewport/Content/Prop_Desc").GetComponent<Text>();
		this.shopCount = this.MasterShop.transform.Find("RightPanel/Number/Value").GetComponent<Text>();
		this.shopPrice = this.MasterShop.transform.Find("RightPanel/Price/Value").GetComponent<Text>();
		this.shopOwn = this.MasterShop.transform.Find("RightPanel/Own/Value").GetComponent<Text>();
		this.shopXiangou = this.MasterShop.transform.Find("RightPanel/Title_bg/Xiangou").GetComponent<Text>();
		this.rightGoodIcon = this.MasterShop.transform.Find("RightPanel/Title_bg/GoodIcon").GetComponent<Image>();
		this.MasterShop.transform.Find("RightPanel/Number/Text").GetComponent<Text>().text = GameGlobal.GetLang("数量");
		this.MasterShop.transform.Find("RightPanel/Price/Text").GetComponent<Text>().text = GameGlobal.GetLang("价格");
		this.MasterShop.transform.Find("RightPanel/Own/Text").GetComponent<Text>().text = GameGlobal.GetLang("拥有");
		this.MasterShop.transform.Find("RightPanel/Btn_Buy/Text").GetComponent<Text>().text = GameGlobal.GetLang("兑换");
		// The buy button refuses with a hint when canBuy is false. Otherwise it sends the selected
		// node's ID and the current quantity, so a cell must already be selected.
		this.MasterShop.transform.Find("RightPanel/Btn_Buy").GetComponent<Button>().onClick.AddListener(delegate
		{
			if (!this.canBuy)
			{
				GlobalMethod.PlayUISound("error", "ui");
				HintMsgView.Hint(PlayerInfo.GetStrName(PlayerInfo.Type.MasterPoint) + GameGlobal.GetLang("不足, 无法购买"));
				return;
			}
			GameNetworkManager.Request_MasterShopBuy(this.SelectShopCell.Node.ID, this.SelectItemCount);
		});
		this.m_KeyboardParent = this.MasterShop.transform.Find("RightPanel/point_1");
		this.btnSub = this.MasterShop.transform.Find("RightPanel/Number/Btn_Minus").GetComponent<Button>();
		this.btnAdd = this.MasterShop.transform.Find("RightPanel/Number/Btn_Add").GetComponent<Button>();
		this.btnSub.onClick.AddListener(new UnityAction(this.OnClickBtnSubCallBack));
		this.btnAdd.onClick.AddListener(new UnityAction(this.OnClickBtnAddCallBack));
		this.btnOpenKeyBoard = this.MasterShop.transform.Find("RightPanel/Number/Number_bark").GetComponent<Button>();
		this.btnOpenKeyBoard.onClick.AddListener(new UnityAction(this.OnClickOpenKeyBoardCallBack));
		// Subscribed here and removed in ShopOnDestroy.
		PlayerInfo.coinChange += new ValueChange(this.RefreshCoin);
	}

	private void ShopOnDestroy()
	{
		PlayerInfo.coinChange -= new ValueChange(this.RefreshCoin);
	}

	/// <summary>
	/// The setter clears the previous cell's highlight, highlights the new one and resets the
	/// quantity to 1, which recomputes the maximum and redraws the right panel. A null value throws
	/// when IsSelected is set. Assigning the same cell again just redraws it.
	/// </summary>
	public MasterView_ShopCell SelectShopCell
	{
		get
		{
			return this.selectShopCell;
		}
		set
		{
			if (this.selectShopCell != null)
			{
				this.selectShopCell.IsSelected = false;
			}
			this.selectShopCell = value;
			this.selectShopCell.IsSelected = true;
			this.SelectItemCount = 1;
		}
	}

	/// <summary>
	/// The setter stores the raw value first. UpdateBtnState then clamps it, so with a maximum of
	/// 4, setting 5 stores 4, and setting 0 stores 1.
	/// </summary>
	public int SelectItemCount
	{
		get
		{
			return this.m_CurNum;
		}
		set
		{
			this.m_CurNum = value;
			this.UpdateBtnState(this.m_CurNum);
			this.RefreshShopSelectCellInfo();
		}
	}

	/// <summary>
	/// Builds one cell per shop config node, gives each its node and a click handler, and clears
	/// selections and task markers. It then selects par.goodsID when that is set, or the first cell
	/// otherwise. An empty or missing config table leaves the shop as it was.
	/// </summary>
	private void RefreshShop()
	{
		Dictionary<int, MasterApprenticeShopNode> masterApprenticeShopXmlDic = DataTableManager.Get<ConfigMasterApprenticeShop>().MasterApprenticeShopXmlDic;
		if (masterApprenticeShopXmlDic == null || masterApprenticeShopXmlDic.Count == 0)
		{
			return;
		}
		this.shopList = UIUtility.AddCells<MasterView_ShopCell>(this.shopCell, this.shopCellParent, this.shopContent, masterApprenticeShopXmlDic.Count, 2, 0);
		this.shopCell.SetActive(false);
		int cellIndex = 0;
		foreach (MasterApprenticeShopNode shopNode in masterApprenticeShopXmlDic.Values)
		{
			// Cells are renamed to their index in dictionary value order.
			this.shopList[cellIndex].name = cellIndex.ToString();
			this.shopList[cellIndex].GetComponent<Button>().onClick.AddListener(delegate
			{
				if (MasterView.playSound)
				{
					GlobalMethod.PlayUISound("ui_6", "ui");
				}
				// The handler takes the clicked cell from
				// EventSystem.current.currentSelectedGameObject rather than a captured variable,
				// so the selected object must carry MasterView_ShopCell.
				this.SelectShopCell = EventSystem.current.currentSelectedGameObject.GetComponent<MasterView_ShopCell>();
			});
			MasterView_ShopCell cell = this.shopList[cellIndex].GetComponent<MasterView_ShopCell>();
			// A cell without the component ends the method here, skipping the remaining cells and
			// the selection step.
			if (cell == null)
			{
				return;
			}
			cell.Config = shopNode;
			cell.IsSelected = false;
			cell.taskUI.SetActive(false);
			cellIndex++;
		}
		// A goodsID of 0 means no preselection, so the first cell is chosen. The count check above
		// guarantees it exists.
		if (this.par.goodsID == 0)
		{
			this.SelectShopCell = this.shopList[0].GetComponent<MasterView_ShopCell>();
			return;
		}
		// The cell whose node ID matches goodsID is selected and its taskUI is shown. If none
		// matches, nothing is selected by this call.
		foreach (MasterView_ShopCell cell in this.shopList)
		{
			if (cell.Node.ID == this.par.goodsID)
			{
				this.SelectShopCell = cell;
				this.SelectShopCell.taskUI.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Handler for PlayerInfo.coinChange. Only a change reported with index 30 redraws the right
	/// panel; other indices are ignored.
	/// </summary>
	private void RefreshCoin(int index)
	{
		if (index == 30)
		{
			this.RefreshShopSelectCellInfo();
		}
	}

	/// <summary>
	/// Creates the keyboard when first needed, computes the same maximum as UpdateBtnState, then
	/// opens the keyboard for the range 1 to that maximum. Its callback writes m_CurNum and runs
	/// UpdateBtnState only, which rewrites the count and price text; RefreshShopSelectCellInfo is
	/// not run.
	/// </summary>
	private void OnClickOpenKeyBoardCallBack()
	{
		if (this.m_KeyBoarkUI == null)
		{
			this.m_KeyBoarkUI = UIUtility.AddNumberKeyboard(this.m_KeyboardParent);
		}
		int limitType = this.SelectShopCell.config.LimitType;
		switch (limitType)
		{
		case 0:
			// Limit type 0 is bounded only by funds, using integer division. For example, 250
			// points at price 60 gives 4.
			this.m_CurMaxNum = PlayerInfo.GetInt(PlayerInfo.Type.MasterPoint) / this.SelectShopCell.Price;
			break;
		case 1:
		case 7:
		case 30:
		{
			// BuyLimit is a comma list indexed by VIP level. For example, "2,3,5" at VIP level 1
			// gives 3, and with 1 already recorded in LimitData the maximum becomes 2. Limit types
			// not listed leave m_CurMaxNum at its last value.
			string[] buyLimits = this.SelectShopCell.config.BuyLimit.Split(new char[]
			{
				','
			});
			int goodsID = this.SelectShopCell.config.GoodsID;
			int maxBuyCount = int.Parse(buyLimits[GameGlobal.Data.roleData.VIPLevel]);
			int boughtCount;
			if (MasterView.LimitData.TryGetValue(goodsID, out boughtCount))
			{
				maxBuyCount -= boughtCount;
				this.m_CurMaxNum = maxBuyCount;
			}
			else
			{
				this.m_CurMaxNum = maxBuyCount;
			}
			break;
		}
		}
		// The maximum is raised to at least 1 so the keyboard range is never empty.
		if (this.m_CurMaxNum <= 0)
		{
			this.m_CurMaxNum = 1;
		}
		this.m_KeyBoarkUI.OpenKeyboardUI(1L, m_CurMaxNum, delegate(int i)
		{
			this.m_CurNum = i;
			this.UpdateBtnState(this.m_CurNum);
		}, this.shopCount);
	}

	/// <summary>
	/// Increments through SelectItemCount, whose setter clamps the value and redraws the panel.
	/// </summary>
	private void OnClickBtnAddCallBack()
	{
		if (MasterView.playSound)
		{
			GlobalMethod.PlayUISound("ui_5", "ui");
		}
		this.SelectItemCount++;
	}

	/// <summary>
	/// Decrements through SelectItemCount. A result below 1 is raised back to 1 by the clamp.
	/// </summary>
	private void OnClickBtnSubCallBack()
	{
		if (MasterView.playSound)
		{
			GlobalMethod.PlayUISound("ui_5", "ui");
		}
		this.SelectItemCount--;
	}

	/// <summary>
	/// Recomputes the maximum for the selected goods, clamps m_CurNum into the range 1 to maximum,
	/// turns the minus and plus buttons on or off at those bounds, and writes the count and total
	/// price text.
	/// </summary>
	private void UpdateBtnState(int curNum)
	{
		int limitType = this.SelectShopCell.config.LimitType;
		switch (limitType)
		{
		case 0:
			this.m_CurMaxNum = PlayerInfo.GetInt(PlayerInfo.Type.MasterPoint) / this.SelectShopCell.Price;
			break;
		case 1:
		case 7:
		case 30:
		{
			string[] buyLimits = this.SelectShopCell.config.BuyLimit.Split(new char[]
			{
				','
			});
			int goodsID = this.SelectShopCell.config.GoodsID;
			int maxBuyCount = int.Parse(buyLimits[GameGlobal.Data.roleData.VIPLevel]);
			int boughtCount;
			if (MasterView.LimitData.TryGetValue(goodsID, out boughtCount))
			{
				maxBuyCount -= boughtCount;
				this.m_CurMaxNum = maxBuyCount;
			}
			else
			{
				this.m_CurMaxNum = maxBuyCount;
			}
			break;
		}
		}
		// Example: a maximum of 0 first lowers the quantity to 0, and the next step raises it to
		// 1. Minus is then disabled, and since 1 is at least 0, plus is disabled too.
		this.m_CurNum = ((this.m_CurNum < this.m_CurMaxNum) ? this.m_CurNum : this.m_CurMaxNum);
		if (this.m_CurNum <= 1)
		{
			this.m_CurNum = 1;
			this.btnSub.interactable = false;
		}
		else
		{
			this.btnSub.interactable = true;
		}
		if (this.m_CurNum >= this.m_CurMaxNum)
		{
			this.btnAdd.interactable = false;
		}
		else
		{
			this.btnAdd.interactable = true;
		}
		this.shopCount.text = this.m_CurNum.ToString();
		this.shopPrice.text = GlobalMethod.ChangeNumColor(this.m_CurNum * this.SelectShopCell.Price);
	}

	/// <summary>
	/// Redraws the right panel for the selected cell: title, optional level, description, count,
	/// total price, purchase limit text, owned points and icon. It also updates canBuy, so any
	/// change of quantity or funds must pass through here before buying.
	/// </summary>
	private void RefreshShopSelectCellInfo()
	{
		int totalPrice = this.SelectItemCount * this.SelectShopCell.Price;
		int masterPoints = PlayerInfo.GetInt(PlayerInfo.Type.MasterPoint);
		this.shopName.text = GameGlobal.GetLang(this.SelectShopCell.Node.Title);
		// The level line appears only when UnLockLevel is above 1. It turns red when the role's
		// level is below the parsed needLevel string.
		if (this.SelectShopCell.Node.UnLockLevel > 1)
		{
			string text = "Lv:" + this.SelectShopCell.Node.needLevel;
			this.shopLevel.text = ((GameGlobal.Data.roleData.Level < int.Parse(this.SelectShopCell.Node.needLevel)) ? GlobalMethod.ChangeStrColor(text, "F77676FF") : GlobalMethod.ChangeStrColor(text, "ffffff"));
		}
		else
		{
			this.shopLevel.text = string.Empty;
		}
		// Literal backslash-r-backslash-n sequences in the localized description become real line
		// breaks.
		this.shopDesc.text = GameGlobal.GetLang(this.SelectShopCell.Node.Description).Replace("\\r\\n", "\r\n");
		this.shopCount.text = this.SelectItemCount.ToString();
		this.shopPrice.text = GlobalMethod.ChangeNumColor(totalPrice);
		int shownMasterPoints = PlayerInfo.GetInt(PlayerInfo.Type.MasterPoint);
		this.shopXiangou.text = this.SelectShopCell.StrxianGou;
		// Owned points turn red when the total price exceeds them. For example, 3 items at 60
		// against 150 points is red, and canBuy becomes false.
		this.shopOwn.text = ((totalPrice <= masterPoints) ? GlobalMethod.ChangeNumColor(shownMasterPoints) : GlobalMethod.ChangeStrColor(shownMasterPoints, "F77676FF"));
		this.canBuy = (totalPrice <= masterPoints);
		spriteLoaderExt.LoadSprite(this.rightGoodIcon, "goods", this.SelectShopCell.Node.IconCode, true, null, false);
	}

	/// <summary>
	/// Lets every cell redraw its purchase limit text. It then reassigns the selected cell to
	/// itself, which resets the quantity to 1 and recomputes the maximum from the new LimitData.
	/// </summary>
	public void RefreshMasterLimitNum()
	{
		if (this.shopList == null || this.shopList.Count == 0)
		{
			return;
		}
		for (int i = 0; i < this.shopList.Count; i++)
		{
			MasterView_ShopCell cell = this.shopList[i].GetComponent<MasterView_ShopCell>();
			if (cell != null)
			{
				cell.RefreshQuotaInfo();
			}
		}
		if (this.SelectShopCell != null)
		{
			this.SelectShopCell = this.SelectShopCell;
		}
	}

	/// <summary>
	/// fields[0] holds the result code. Code 0 plays the success sound with no hint, known negative
	/// codes show a localized hint, and any other code is only logged. This handler redraws nothing
	/// itself.
	/// </summary>
	public void R_MasterShopBuy(NetworkEventArgs e)
	{
		int resultCode = int.Parse(e.fields[0]);
		string text = string.Empty;
		if (resultCode == 0)
		{
			GlobalMethod.PlayUISound("ui_9", "ui");
		}
		else
		{
			GlobalMethod.PlayUISound("error", "ui");
		}
		switch (resultCode)
		{
		case 0:
			text = string.Empty;
			break;
		case -1:
			text = "师徒值不足";
			break;
		case -2:
			text = "未知错误";
			break;
		case -3:
			text = "背包空间不足，请清理背包";
			break;
		default:
			// Codes -101 and -100 are handled inside the default branch. Any remaining code is
			// logged and no hint is shown.
			if (resultCode == -101)
			{
				text = "购买超出上限";
			}
			else
			{
				if (resultCode != -100)
				{
					NKDebugTool.LogError("ERR: " + resultCode);
					break;
				}
				text = "限购次数已用完";
			}
			break;
		}
		if (text != string.Empty)
		{
			HintMsgView.Hint(GameGlobal.GetLang(text));
		}
	}

	public void Response_MasterShopLimitInfo(NetworkEventArgs e)
	{
		// The static table is replaced by the server's dictionary, so clearing only affects the
		// old instance. A reply of another type leaves LimitData empty.
		MasterView.LimitData.Clear();
		MasterView.LimitData = (e.protoObj as Dictionary<int, int>) ?? new Dictionary<int, int>();
		// An empty table returns early, so the cells keep the purchase limit text they showed
		// before.
		if (MasterView.LimitData == null || MasterView.LimitData.Count == 0)
		{
			return;
		}
		this.RefreshMasterLimitNum();
	}

	/// <summary>
	/// Registers the relation-break notice, caches the tip and count texts, localizes the column
	/// headers from texts, and binds the find buttons to the static FindStudent and FindMaster. It
	/// starts with the left panel in its no-mentor state.
	/// </summary>
	private void SystemAwake()
	{
		MonoEventManager.AddServerMsgListener(base.gameObject, (int)TCPServerCmds.CMD_SPR_MASTERSYS_RELIEVENOTICE, new Action<NetworkEventArgs>(this.Response_MasterFire));
		this.StudentTips = this.MasterSystem.transform.Find("R/StudentTips").GetComponent<Text>();
		this.MasterTips = this.MasterSystem.transform.Find("L/Null/MasterTips").GetComponent<Text>();
		this.StudentAllNum = this.MasterSystem.transform.Find("R/StudentAllNum").GetComponent<Text>();
		this.MasterSystem.transform.Find("R/StudentTitle").GetComponent<Text>().text = GameGlobal.GetLang(this.texts[0]);
		this.MasterSystem.transform.Find("R/StudentTitleName").GetComponent<Text>().text = GameGlobal.GetLang(this.texts[1]);
		this.MasterSystem.transform.Find("R/StudentTitleSex").GetComponent<Text>().text = GameGlobal.GetLang(this.texts[2]);
		this.MasterSystem.transform.Find("R/StudentTitleLevel").GetComponent<Text>().text = GameGlobal.GetLang(this.texts[3]);
		this.MasterSystem.transform.Find("R/StudentTitleFriendPoint").GetComponent<Text>().text = GameGlobal.GetLang(this.texts[4]);
		this.MasterSystem.transform.Find("R/StudentTitleState").GetComponent<Text>().text = GameGlobal.GetLang(this.texts[5]);
		this.MasterSystem.transform.Find("R/StudentTitleOperation").GetComponent<Text>().text = GameGlobal.GetLang(this.texts[6]);
		this.findStudentBtn = this.MasterSystem.transform.Find("R/Button").GetComponent<Button>();
		this.findStudentBtn.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(this.texts[7]);
		this.findStudentBtn.onClick.AddListener(new UnityAction(MasterView.FindStudent));
		this.findMasterBtn = this.MasterSystem.transform.Find("L/Null/ButtonApprentice").GetComponent<Button>();
		this.findMasterBtn.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("我要拜师");
		this.findMasterBtn.onClick.AddListener(new UnityAction(MasterView.FindMaster));
		this.MasterSystem.transform.Find("L/MasterTitle").GetComponent<Text>().text = GameGlobal.GetLang("我的师傅");
		this.RefreshSystemLeftPanel(null);
	}

	/// <summary>
	/// Copies the seal ID first, because the tip builders read it. With SeverState 0, config node 1
	/// must exist; the mentor tip is then red and both find buttons are hidden. Otherwise the node
	/// for SeverState must exist and the mentor tip is green. A missing node leaves both tips
	/// unchanged.
	/// </summary>
	private void SystemOnEnter()
	{
		int severState = GameGlobal.Data.masterData.SeverState;
		this.GetMyMasterAndStudentData();
		if (severState == 0)
		{
			MasterApprenticeNode masterApprenticeNode = null;
			if (DataTableManager.Get<ConfigMasterApprentice>().MasterApprenticeXmlDic.TryGetValue(1, out masterApprenticeNode))
			{
				int serverRank = masterApprenticeNode.ServerRank;
				int averageLevel = masterApprenticeNode.AverageLevel;
				int anApprenticeRank = masterApprenticeNode.AnApprenticeRank;
				this.MasterTips.text = GlobalMethod.ChangeStrColor(this.GetMyMasterDesc(), "F77676FF");
				this.StudentTips.text = this.GetMyStudentDesc();
			}
		}
		else
		{
			MasterApprenticeNode masterApprenticeNode = null;
			if (DataTableManager.Get<ConfigMasterApprentice>().MasterApprenticeXmlDic.TryGetValue(severState, out masterApprenticeNode))
			{
				int serverRank = masterApprenticeNode.ServerRank;
				int averageLevel = masterApprenticeNode.AverageLevel;
				int anApprenticeRank = masterApprenticeNode.AnApprenticeRank;
				int apprenticeshipLevel = masterApprenticeNode.ApprenticeshipLevel;
				int maximumLevel = masterApprenticeNode.MaximumLevel;
				string mapNameByCode = GlobalMethod.GetMapNameByCode(1, false);
				string npcNameByID = GlobalMethod.GetNpcNameByID(111);
				this.MasterTips.text = GlobalMethod.ChangeStrColor(this.GetMyMasterDesc(), "71D3AAFF");
				this.StudentTips.text = this.GetMyStudentDesc();
			}
		}
		this.findStudentBtn.gameObject.SetActive(GameGlobal.Data.masterData.SeverState != 0);
		this.findMasterBtn.gameObject.SetActive(GameGlobal.Data.masterData.SeverState != 0);
	}

	/// <summary>
	/// A null argument shows the no-mentor placeholder. Otherwise it fills the head icon, name,
	/// level, fight value, friendship value and online state. Each button's listeners are removed
	/// before rebinding so that repeated refreshes do not stack handlers; each handler captures
	/// this data.
	/// </summary>
	private void RefreshSystemLeftPanel(TeldeRia.Common.Data.MasterAndPrenticInforData data)
	{
		if (data == null)
		{
			this.MasterSystem.transform.Find("L/Parent").gameObject.SetActive(false);
			this.MasterSystem.transform.Find("L/Null").gameObject.SetActive(true);
			this.MasterSystem.transform.Find("L/Null").GetComponent<Text>().text = GameGlobal.GetLang("暂无师傅");
			return;
		}
		this.MasterSystem.transform.Find("L/Parent").gameObject.SetActive(true);
		this.MasterSystem.transform.Find("L/Null").gameObject.SetActive(false);
		Transform iconPos = this.MasterSystem.transform.Find("L/Parent/IconPos");
		GlobalMethod.GetRoleHead(iconPos.GetComponent<Image>().gameObject, data.profession, data.sex);
		Button iconButton = iconPos.GetComponent<Button>();
		iconButton.onClick.RemoveAllListeners();
		iconButton.onClick.AddListener(delegate
		{
			if (MasterView.playSound)
			{
				GlobalMethod.PlayUISound("ui_3", "ui");
			}
			GameNetworkManager.Request_OtherRoleInfo(data.roleId, 11);
		});
		this.MasterSystem.transform.Find("L/Parent/MasterName").GetComponent<Text>().text = data.name;
		this.MasterSystem.transform.Find("L/Parent/MasterLevel").GetComponent<Text>().text = "Lv." + data.level;
		this.MasterSystem.transform.Find("L/Parent/MasterFightPoint").GetComponent<Text>().text = GameGlobal.GetLang("战斗力") + ": " + data.fightValue;
		this.MasterSystem.transform.Find("L/Parent/MasterFriendPoint").GetComponent<Text>().text = GameGlobal.GetLang("好友度") + ": " + data.amityValue;
		Text text = this.MasterSystem.transform.Find("L/Parent/MasterOnLine").GetComponent<Text>();
		// A leaveTime of 0 is read as online.
		MasterView.isOnline(text, data.leaveTime == 0L);
		this.MasterSystem.transform.Find("L/Parent/ButtonSendMsg/Text").GetComponent<Text>().text = GameGlobal.GetLang("私聊");
		this.MasterSystem.transform.Find("L/Parent/ButtonSendMsg").GetComponent<Button>().onClick.RemoveAllListeners();
		this.MasterSystem.transform.Find("L/Parent/ButtonSendMsg").GetComponent<Button>().onClick.AddListener(delegate
		{
			if (MasterView.playSound)
			{
				GlobalMethod.PlayUISound("ui_3", "ui");
			}
			FriendView.Par par = new FriendView.Par();
			par.tabType = FriendView.FriendTabEnum.FriendTab;
			par.friendPageEnum = FriendView.MainFriendPageEnum.Friend;
			par.friendRoleID = data.roleId;
			UISystem.Push(new FriendContext(par), false);
		});
		this.MasterSystem.transform.Find("L/Parent/ButtonTerminate/Text").GetComponent<Text>().text = GameGlobal.GetLang("解除");
		this.MasterSystem.transform.Find("L/Parent/ButtonTerminate").GetComponent<Button>().onClick.RemoveAllListeners();
		this.MasterSystem.transform.Find("L/Parent/ButtonTerminate").GetComponent<Button>().onClick.AddListener(delegate
		{
			MasterView.RelieveMaster();
		});
	}

	/// <summary>
	/// Shows graduated count against TotalShoutuLimit only while SeverState is above zero. It
	/// creates the five slot cells once, then redraws the mentor panel and the slots from the
	/// cached members. Missing data blanks the mentor panel and all five slots.
	/// </summary>
	private void RefreshSystemRightPanel()
	{
		int severState = GameGlobal.Data.masterData.SeverState;
		if (severState > 0)
		{
			int graduateLimit = (int)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(severState, MasterApprenticeType.TotalShoutuLimit);
			int intoWorldNum = GameGlobal.Data.masterData.intoWorldNum;
			this.StudentAllNum.text = GameGlobal.GetLang("已出师徒弟数量") + string.Format(": {0}/{1}", intoWorldNum, graduateLimit);
		}
		else
		{
			this.StudentAllNum.text = string.Empty;
		}
		Transform cellsParent = this.MasterSystem.transform.Find("R/Cells").transform;
		GameObject cellTemplate = this.MasterSystem.transform.Find("R/Cell").gameObject;
		// Cells are created only when the container is empty, so later refreshes reuse the same
		// five cells through systemDic.
		if (cellsParent.childCount == 0)
		{
			for (int i = 0; i < 5; i++)
			{
				GameObject obj = UnityEngine.Object.Instantiate<GameObject>(cellTemplate);
				if (null == obj)
				{
					NKDebugTool.LogError("创建失败");
				}
				else
				{
					obj.SetActive(true);
					obj.name = i.ToString();
					obj.transform.SetParent(cellsParent);
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localScale = Vector3.one;
					this.systemDic[i] = obj.GetComponent<MasterViewSystemCell>();
				}
			}
		}
		InitMasterAndPrenticData masterData = GameGlobal.Data.masterData;
		if (masterData == null || masterData.member == null)
		{
			this.RefreshSystemLeftPanel(null);
			for (int i = 0; i < 5; i++)
			{
				this.systemDic[i].Data = null;
			}
			return;
		}
		// The left panel is reset first, so a mentor who no longer appears in the member list
		// disappears; the loop below refills it when one is found.
		this.RefreshSystemLeftPanel(null);
		int j = 0;
		int slotIndex = 0;
		// Members fill the five slots in order, but the mentor entry goes to the left panel.
		// slotIndex-- keeps the slot index still for that entry. Apprentices beyond the fifth are not
		// shown, and unused slots get null data.
		while (slotIndex < 5)
		{
			if (j >= masterData.member.Count)
			{
				this.systemDic[slotIndex].Data = null;
			}
			else
			{
				if (masterData.member[j].isMater == 1)
				{
					this.RefreshSystemLeftPanel(masterData.member[j]);
					slotIndex--;
				}
				else
				{
					this.systemDic[slotIndex].Data = masterData.member[j];
				}
			}
			slotIndex++;
			j++;
		}
	}

	/// <summary>
	/// Writes the localized online or offline label in green or grey. It is public and static so
	/// that other views can use the same styling.
	/// </summary>
	public static void isOnline(Text text, bool b = true)
	{
		if (b)
		{
			text.text = GameGlobal.GetLang("在线");
			UIUtility.ChangeTextColor(text, "71D3AAFF");
		}
		else
		{
			text.text = GameGlobal.GetLang("离线");
			UIUtility.ChangeTextColor(text, "7a7e84ff");
		}
	}

	/// <summary>
	/// fields[1] holds the result code. Code 1 redraws the right panel, which also redraws the left
	/// one, -1 shows a failure hint, and any other code is only logged.
	/// </summary>
	public void Response_MasterFire(NetworkEventArgs e)
	{
		NKDebugTool.LogWarning("CMD->Response_MasterFire");
		int resultCode = int.Parse(e.fields[1]);
		string text = string.Empty;
		if (resultCode != 1)
		{
			if (resultCode != -1)
			{
				NKDebugTool.LogError("ERR: " + resultCode);
			}
			else
			{
				text = GameGlobal.GetLang("解除师徒关系失败");
			}
		}
		else
		{
			this.RefreshSystemRightPanel();
		}
		if (text != string.Empty)
		{
			HintMsgView.Hint(GameGlobal.GetLang(text));
		}
	}

	/// <summary>
	/// Stores the player's ServerSealID for the description builders below.
	/// </summary>
	private void GetMyMasterAndStudentData()
	{
		this.seal_ServerID = GameGlobal.Data.roleData.ServerSealID;
	}

	/// <summary>
	/// Returns an empty string when no seal node exists. A closed seal (OpenMaster below zero)
	/// names the first seal that opens the feature. An open seal reports the maximum mentee level,
	/// keyed by OpenMaster.
	/// </summary>
	private string GetMyMasterDesc()
	{
		string result = string.Empty;
		BreakLevelNode backBreakLevelNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(this.seal_ServerID);
		if (backBreakLevelNode == null)
		{
			return result;
		}
		if (backBreakLevelNode.OpenMaster < 0)
		{
			result = string.Format("{0}{1}!", this.firstOpenLevel(backBreakLevelNode), GameGlobal.GetLang("封印未开放，无法拜师"));
		}
		else
		{
			int maxLevel = (int)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(backBreakLevelNode.OpenMaster, MasterApprenticeType.MaximumLevel);
			result = string.Format(GameGlobal.GetLang("当前已解锁{0}封印，等级小于等于{1}级的玩家可拜师"), backBreakLevelNode.Limitlevel, maxLevel);
		}
		return result;
	}

	/// <summary>
	/// Walks break IDs upward from the node's own ID and returns the Limitlevel of the first node
	/// whose OpenMaster is above zero. A missing node ends the walk with 0. For example, IDs 3 and
	/// 4 with OpenMaster -1 and ID 5 with OpenMaster 2 and Limitlevel 60 give 60.
	/// </summary>
	private int firstOpenLevel(BreakLevelNode breakNode)
	{
		int result = 0;
		int breakId = breakNode.BreakID;
		while (true)
		{
			breakNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(breakId);
			if (breakNode != null && breakNode.OpenMaster > 0)
			{
				result = breakNode.Limitlevel;
				break;
			}
			breakId++;
			if (breakNode == null)
			{
				return result;
			}
		}
		return result;
	}

	/// <summary>
	/// Starts at the player's seal node when none is given and walks upward to the first node with
	/// OpenMaster above zero, returning that OpenMaster. A missing node, or a node whose OpenMaster
	/// is exactly 0, ends the walk with 1, so the walk only passes nodes with negative values.
	/// </summary>
	private int firstOpenMasterId(BreakLevelNode breakNode = null)
	{
		if (breakNode == null)
		{
			breakNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(this.seal_ServerID);
		}
		int breakId = breakNode.BreakID;
		while (true)
		{
			breakNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(breakId);
			if (breakNode != null && breakNode.OpenMaster > 0)
			{
				break;
			}
			breakId++;
			if (breakNode == null || breakNode.OpenMaster >= 0)
			{
				return 1;
			}
		}
		return breakNode.OpenMaster;
	}

	/// <summary>
	/// Here OpenMaster 0 counts as closed, unlike GetMyMasterDesc. The closed text combines the
	/// first open seal level, its opening date and the mentor level threshold for that seal. The
	/// open text gives the level at which apprentices graduate, keyed by OpenMaster.
	/// </summary>
	private string GetMyStudentDesc()
	{
		string result = string.Empty;
		BreakLevelNode backBreakLevelNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(this.seal_ServerID);
		if (backBreakLevelNode.OpenMaster <= 0)
		{
			int minMasterLevel = 0;
			minMasterLevel = (int)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(this.firstOpenMasterId(backBreakLevelNode), MasterApprenticeType.AnApprenticeRank);
			result = string.Format(GameGlobal.GetLang("{0}封印未开放，无法收徒\n{1}将自动开放{0}封印\n{0}封印开放后，等级大于等于{2}级的玩家即可收徒"), this.firstOpenLevel(backBreakLevelNode), this.GetFirstOpenDate(), minMasterLevel);
		}
		else
		{
			int graduateLevel = (int)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(backBreakLevelNode.OpenMaster, MasterApprenticeType.ApprenticeshipLevel);
			result = string.Format(GameGlobal.GetLang("当前服务器已解锁{0}封印，徒弟达到{1}级将自动出师\n注：师傅与徒弟移动前往天庭，寻找NPC叶瞳进行拜师"), backBreakLevelNode.Limitlevel, graduateLevel);
		}
		return result;
	}

	/// <summary>
	/// The value from firstOpenMasterId is used as a break ID here. The result is the server open
	/// time plus that node's UnlockDay, formatted as year, month, day and hour; for example, an
	/// UnlockDay of 7 gives the hour seven days after opening. It is empty when the node is missing
	/// or the open time is an empty string.
	/// </summary>
	private string GetFirstOpenDate()
	{
		string result = string.Empty;
		BreakLevelNode backBreakLevelNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(this.firstOpenMasterId(null));
		if (backBreakLevelNode != null && GameGlobal.Data.roleData.OpenSericeTime != string.Empty)
		{
			DateTime dateTime = DateTime.ParseExact(GameGlobal.Data.roleData.OpenSericeTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			dateTime = dateTime.AddDays(backBreakLevelNode.UnlockDay);
			result = string.Format(GameGlobal.GetLang("{0}年{1}月{2}日{3}时"), new object[]
			{
				dateTime.ToString("yyyy"),
				dateTime.ToString("MM"),
				dateTime.ToString("dd"),
				dateTime.ToString("HH")
			});
		}
		return result;
	}

	/// <summary>
	/// Context data for opening the view. Type picks the starting tab, and goodsID selects a shop
	/// item, with 0 meaning the first item.
	/// </summary>
	public class Par
	{
		public MasterView.OpenType Type;

		public int goodsID;
	}

	/// <summary>
	/// Values 0, 1 and 2 map to toggle indices 0, 1 and 3, as OnEnter computes. The title tab has
	/// no value here.
	/// </summary>
	public enum OpenType
	{
		System,
		Shop,
		Message
	}
}
