/*
 * Drives one slot of a wardrobe grid. The owner sets ClotheCellState to choose which of three
 * child panels shows, and assigns ClothesGoodsData to fill a dressed slot. That assignment looks
 * up the goods and clothes config nodes and redraws the name, icon, expiry text and right button
 * mode. Clicks are routed by that mode: the right button puts the item on, takes it off or opens
 * renewal, while the left button always asks to discard it. The lock panel's button runs the
 * slot-unlock flow, which checks the config limit and required items, prices any missing items in
 * Money4, and then sends the unlock request to the server.
 */
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InClothesClosetCell : MonoBehaviour
{
	/// <summary>
	/// Mode of the right-hand button. SetUpGoodsData picks it from the item's worn flag and expiry,
	/// and SetUpBtnState sets its label and the expiry text colour.
	/// </summary>
	public enum ClothesCellBtnState
	{
		UnDress,
		Change,
		OverDue
	}

	/// <summary>
	/// Chooses the visible child panel: Lock shows "Lock", Unlock shows "Empty", and UnlockHasInfo
	/// shows "Normal" (see Awake and SetUpCellState).
	/// </summary>
	public enum ClothesCellState
	{
		Lock,
		Unlock,
		UnlockHasInfo
	}

	private GameObject objLock;

	private GameObject objUnLock;

	private GameObject objUnLockHasInfo;

	private Transform transItem;

	private Text txtTime;

	private Text txtName;

	private GameObject objDressed;

	/// <summary>
	/// Shared item display helper, bound to the Normal/PackItem subtree in Awake and used for the
	/// icon and category name.
	/// </summary>
	private BaseItemCell m_CellLogic;

	private GoodsData m_GoodsData;

	private GoodNode m_GoodNode;

	private ClothesNode m_ClothesNode;

	private Button btnLeft;

	private Button btnRight;

	private Button btnGetMoreClothes;

	private Button btnGetMoreClosetItem;

	private Text txtLeft;

	private Text txtRight;

	/// <summary>
	/// Starts as UnDress, but nothing is drawn for it until the CellBtnState setter runs
	/// SetUpBtnState.
	/// </summary>
	private InClothesClosetCell.ClothesCellBtnState m_ClothesCellBtnState = InClothesClosetCell.ClothesCellBtnState.UnDress;

	private InClothesClosetCell.ClothesCellState m_ClothesCellState;

	private bool m_CanOperate = true;

	/// <summary>
	/// The setter loads both config nodes by GoodsID before SetUpGoodInfo runs, so every redraw
	/// reads nodes that match the new goods.
	/// </summary>
	public GoodsData ClothesGoodsData
	{
		get
		{
			return this.m_GoodsData;
		}
		set
		{
			this.m_GoodsData = value;
			this.m_GoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(value.GoodsID);
			this.m_ClothesNode = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByGoodsID(value.GoodsID);
			this.SetUpGoodInfo();
		}
	}

	/// <summary>
	/// Assigning always re-runs SetUpBtnState, even with an unchanged value, which redraws the
	/// label, colour and, for OverDue, the expiry text.
	/// </summary>
	public InClothesClosetCell.ClothesCellBtnState CellBtnState
	{
		get
		{
			return this.m_ClothesCellBtnState;
		}
		set
		{
			this.m_ClothesCellBtnState = value;
			this.SetUpBtnState();
		}
	}

	public InClothesClosetCell.ClothesCellState ClotheCellState
	{
		get
		{
			return this.m_ClothesCellState;
		}
		set
		{
			this.m_ClothesCellState = value;
			this.SetUpCellState();
		}
	}

	/// <summary>
	/// Every child lookup assumes the prefab holds these exact paths. A missing path makes Find
	/// return null, and the following .gameObject or GetComponent call then throws. Listeners are
	/// added once here, so this must run before any click arrives.
	/// </summary>
	private void Awake()
	{
		this.objLock = base.transform.Find("Lock").gameObject;
		this.objUnLock = base.transform.Find("Empty").gameObject;
		this.objUnLockHasInfo = base.transform.Find("Normal").gameObject;
		this.transItem = base.transform.Find("Normal/PackItem");
		this.btnGetMoreClosetItem = this.objLock.transform.Find("ButtonAddClosetItem").GetComponent<Button>();
		this.btnGetMoreClothes = this.objUnLock.transform.Find("ButtonAdd").GetComponent<Button>();
		this.txtTime = this.objUnLockHasInfo.transform.Find("TextTime").GetComponent<Text>();
		this.txtName = this.objUnLockHasInfo.transform.Find("TextName").GetComponent<Text>();
		this.objDressed = this.transItem.Find("Content/Dressed").gameObject;
		this.btnLeft = this.objUnLockHasInfo.transform.Find("BtnRoot/BtnLeft").GetComponent<Button>();
		this.btnRight = this.objUnLockHasInfo.transform.Find("BtnRoot/BtnRight").GetComponent<Button>();
		this.txtLeft = this.objUnLockHasInfo.transform.Find("BtnRoot/BtnLeft/Text").GetComponent<Text>();
		this.txtRight = this.objUnLockHasInfo.transform.Find("BtnRoot/BtnRight/Text").GetComponent<Text>();
		// The empty and lock panels get fixed captions once here; these captions never depend on
		// the goods shown later.
		this.objUnLock.transform.Find("TextTime").GetComponent<Text>().text = GameGlobal.GetLang("添加包裹中的时装");
		this.objLock.transform.Find("TextTime").GetComponent<Text>().text = GameGlobal.GetLang("增加衣橱空间上限");
		this.m_CellLogic = new BaseItemCell();
		this.m_CellLogic.Init(this.transItem);
		this.btnLeft.onClick.AddListener(new UnityAction(this.OnclickLeftBtnCallBack));
		this.btnRight.onClick.AddListener(new UnityAction(this.OnClickRightBtnCallBack));
		this.btnGetMoreClothes.onClick.AddListener(new UnityAction(this.GetMoreClothes));
		this.btnGetMoreClosetItem.onClick.AddListener(new UnityAction(this.GetMoreClosetItem));
		LanguagesManager.Instance.SetTextsInChildren(base.transform);
	}

	/// <summary>
	/// The unlocked slot count is the config base count plus the role's DressAddPackage. For
	/// example, base 20, added 4 and max 24 gives 24 &gt;= 24, so only a hint shows and no dialog
	/// opens.
	/// </summary>
	public void GetMoreClosetItem()
	{
		GlobalMethod.PlayUISound("ui_3", "ui");
		int maxClosetCount = DataTableManager.Get<ConfigClothes>().s_ClosetUnLockMax;
		int unlockedCount = DataTableManager.Get<ConfigClothes>().s_ClosetUnLock + GameGlobal.Data.roleData.DressAddPackage;
		if (unlockedCount >= maxClosetCount)
		{
			HintMsgView.Hint(GameGlobal.GetLang("已达到最大格子数"));
			return;
		}
		string[] btns = new string[]
		{
			GameGlobal.GetLang("取消"),
			GameGlobal.GetLang("解锁")
		};
		// The callback receives 1 or 2: 1 only plays a sound, and 2 continues the unlock.
		// GetItemNeedData builds a new list on each call, so the dialog and the shortage check
		// both read the requirement for the current DressAddPackage.
		HintMsgView.ShowNeedItemMessageBox(InClothesClosetCell.GetItemNeedData(), GameGlobal.GetLang("提示"), GameGlobal.GetLang("解锁需要消耗时装拓展箱子"), btns, delegate(int i)
		{
			switch (i)
			{
			case 1:
				GlobalMethod.PlayUISound("ui_8", "ui");
				break;
			case 2:
				GlobalMethod.PlayUISound("ui_5", "ui");
				// If every required item is in hand, the request goes straight out; otherwise a
				// second dialog offers to cover the shortfall with Money4.
				if (!this.CheckAddClosetItemEnough())
				{
					int needDiamondNums = this.GetAddClosetItemNeedDiamond();
					string messageHint = GameGlobal.GetLang("提示");
					string messageText = this.GetItemsNeedAndHasInfo(InClothesClosetCell.GetItemNeedData()) + GameGlobal.GetLang("不足");
					// The balance is read once when the second dialog opens, and the confirm
					// branch compares against this snapshot rather than the balance at click time.
					int hasDiamondNums = (int)PlayerInfo.GetDouble(PlayerInfo.Type.Money4, null, null);
					HintMsgView.ShowNeedCoinMessageBox(PlayerInfo.Type.Money4, needDiamondNums, messageHint, messageText, btns, delegate(int j)
					{
						switch (j)
						{
						case 1:
							GlobalMethod.PlayUISound("ui_8", "ui");
							break;
						case 2:
							GlobalMethod.PlayUISound("ui_5", "ui");
							// An equal amount counts as enough. When the balance is short, the
							// not-enough-money view for Money4 opens and no request is sent.
							if (needDiamondNums <= hasDiamondNums)
							{
								GameNetworkManager.AddClosetItems();
							}
							else
							{
								HintMsgView.ShowNotEnoughMoney(PlayerInfo.Type.Money4);
							}
							break;
						}
					});
				}
				else
				{
					GameNetworkManager.AddClosetItems();
				}
				break;
			}
		}, false);
	}

	/// <summary>
	/// Appends each item as its Name followed by the GameGlobal.GetItemNeedAndHasInfo text in
	/// brackets and the 、 separator, then removes the final separator. For example, two items give
	/// "A(..)、B(..)". A null or empty list yields an empty string.
	/// </summary>
	private string GetItemsNeedAndHasInfo(List<ItemNeedData> items)
	{
		string text = string.Empty;
		if (items == null || items.Count <= 0)
		{
			return text;
		}
		foreach (ItemNeedData current in items)
		{
			text = text + current.Name + "(" + GameGlobal.GetItemNeedAndHasInfo(current.NeedNum, current.HasNum, "<color=white>", "<color=red>") + ")、";
		}
		// A non-empty result always ends with the separator, so dropping one character removes
		// exactly that separator.
		if (text.Length > 1)
		{
			text = text.Substring(0, text.Length - 1);
		}
		return text;
	}

	/// <summary>
	/// Sums the shortfall of short items only, priced per unit by the integer config value
	/// "UnlockClothes". For example, need 3, have 1 and price 20 gives 40. Returns 0 when nothing
	/// is short. The config value must parse with int.Parse.
	/// </summary>
	private int GetAddClosetItemNeedDiamond()
	{
		int result = 0;
		List<ItemNeedData> itemNeedData = InClothesClosetCell.GetItemNeedData();
		List<ItemNeedData> unenoughItem = this.GetUnenoughItem(itemNeedData);
		if (unenoughItem == null || unenoughItem.Count <= 0)
		{
			return result;
		}
		foreach (ItemNeedData current in unenoughItem)
		{
			result += (current.NeedNum - current.HasNum) * int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("UnlockClothes"));
		}
		return result;
	}

	/// <summary>
	/// Builds a new list from the config requirement for the role's current DressAddPackage,
	/// setting only GoodsID and NeedNum. A null config result gives an empty list.
	/// </summary>
	private static List<ItemNeedData> GetItemNeedData()
	{
		List<ItemNeedData> list = new List<ItemNeedData>();
		List<ConfigClothes.ClothesItem> needGoodsData = DataTableManager.Get<ConfigClothes>().GetNeedGoodsData(GameGlobal.Data.roleData.DressAddPackage);
		if (needGoodsData == null)
		{
			return list;
		}
		foreach (ConfigClothes.ClothesItem current in needGoodsData)
		{
			ItemNeedData item = new ItemNeedData
			{
				GoodsID = current.ID,
				NeedNum = current.Nums
			};
			list.Add(item);
		}
		return list;
	}

	/// <summary>
	/// True when no required item is short, including when there is no requirement at all, since
	/// GetUnenoughItem then returns null.
	/// </summary>
	private bool CheckAddClosetItemEnough()
	{
		List<ItemNeedData> itemNeedData = InClothesClosetCell.GetItemNeedData();
		List<ItemNeedData> unenoughItem = this.GetUnenoughItem(itemNeedData);
		return this.CheckGoodsIsEnough(unenoughItem);
	}

	private void StopOperateMoment(float time = 5.5f)
	{
		if (this.m_CanOperate)
		{
			this.m_CanOperate = false;
			base.Invoke("StopOperate", time);
		}
	}

	private void StopOperate()
	{
		this.m_CanOperate = true;
	}

	/// <summary>
	/// True only for a null or empty list of short items; any entry means something is missing.
	/// </summary>
	private bool CheckGoodsIsEnough(List<ItemNeedData> itemDatas)
	{
		bool result = false;
		if (itemDatas == null || itemDatas.Count <= 0)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Returns null rather than an empty list for null or empty input, and callers treat both cases
	/// alike through CheckGoodsIsEnough.
	/// </summary>
	private List<ItemNeedData> GetUnenoughItem(List<ItemNeedData> needItems)
	{
		if (needItems == null || needItems.Count <= 0)
		{
			return null;
		}
		List<ItemNeedData> list = new List<ItemNeedData>();
		foreach (ItemNeedData current in needItems)
		{
			if (current.HasNum < current.NeedNum)
			{
				list.Add(current);
			}
		}
		return list;
	}

	/// <summary>
	/// Bound to the empty panel's add button; it pushes the GetMoreFashion screen.
	/// </summary>
	private void GetMoreClothes()
	{
		GlobalMethod.PlayUISound("ui_3", "ui");
		UISystem.Push(new GetMoreFashionContext(), false);
	}

	/// <summary>
	/// SetUpGoodsData runs first, so the button mode and expiry text are settled before the name
	/// and icon are filled.
	/// </summary>
	private void SetUpGoodInfo()
	{
		this.SetUpGoodsData();
		this.SetUpClothesNode();
		this.SetUpGoodsNode();
	}

	private void SetUpGoodsData()
	{
		if (this.m_GoodsData == null)
		{
			return;
		}
		this.objDressed.SetActive(this.m_GoodsData.Using > 0);
		string text = string.Empty;
		// An end time of 0 means permanent. A positive value is multiplied by 10000 to turn
		// milliseconds into DateTime ticks of 100 nanoseconds. A negative value leaves the date
		// text empty.
		if (this.m_GoodsData.dressEndTime == 0L)
		{
			text = GameGlobal.GetLang("永久");
		}
		else if (this.m_GoodsData.dressEndTime > 0L)
		{
			DateTime dateTime = new DateTime(this.m_GoodsData.dressEndTime * 10000L);
			text = dateTime.ToString("yyyy-MM-dd HH:mm");
		}
		this.txtTime.text = GameGlobal.GetLang("有效期至：") + text;
		// A worn item gets UnDress. Otherwise, a permanent or not yet expired item gets Change,
		// and anything else gets OverDue. The setter runs SetUpBtnState, which for OverDue
		// overwrites the expiry text set just above.
		if (this.m_GoodsData.Using > 0)
		{
			this.CellBtnState = InClothesClosetCell.ClothesCellBtnState.UnDress;
		}
		else if (this.m_GoodsData.dressEndTime == 0L || this.m_GoodsData.dressEndTime >= TimeManager.GetCorrectLocalTimeTick())
		{
			this.CellBtnState = InClothesClosetCell.ClothesCellBtnState.Change;
		}
		else
		{
			this.CellBtnState = InClothesClosetCell.ClothesCellBtnState.OverDue;
		}
	}

	/// <summary>
	/// Exactly one of the three panels is active for each state value.
	/// </summary>
	private void SetUpCellState()
	{
		this.objLock.SetActive(InClothesClosetCell.ClothesCellState.Lock == this.m_ClothesCellState);
		this.objUnLock.SetActive(InClothesClosetCell.ClothesCellState.Unlock == this.m_ClothesCellState);
		this.objUnLockHasInfo.SetActive(InClothesClosetCell.ClothesCellState.UnlockHasInfo == this.m_ClothesCellState);
	}

	private void SetUpBtnState()
	{
		// The right button is re-enabled first, so a cell reused after an unrenewable OverDue
		// state does not stay disabled.
		this.btnRight.interactable = true;
		if (this.m_ClothesCellBtnState == InClothesClosetCell.ClothesCellBtnState.Change)
		{
			this.txtRight.text = GameGlobal.GetLang("更换");
			this.txtTime.color = new Color(0.41568628f, 0.7019608f, 0.9254902f, 1f);
		}
		else if (this.m_ClothesCellBtnState == InClothesClosetCell.ClothesCellBtnState.UnDress)
		{
			this.txtRight.text = GameGlobal.GetLang("脱下");
		}
		else if (this.m_ClothesCellBtnState == InClothesClosetCell.ClothesCellBtnState.OverDue)
		{
			this.txtRight.text = GameGlobal.GetLang("续费");
			this.txtTime.color = Color.red;
			// Renewal is offered only when the clothes config marks these goods as sold in the
			// mall; otherwise the right button is disabled.
			if (DataTableManager.Get<ConfigClothes>().GetClothesOptionSoldInMall(this.m_GoodsData.GoodsID))
			{
				this.txtTime.text = GameGlobal.GetLang("已过期，可续费");
			}
			else
			{
				this.txtTime.text = GameGlobal.GetLang("已过期，无法续费");
				this.btnRight.interactable = false;
			}
		}
	}

	/// <summary>
	/// Also needs m_GoodNode, because the category name comes from its Categoriy field.
	/// </summary>
	private void SetUpClothesNode()
	{
		if (this.m_ClothesNode == null)
		{
			return;
		}
		this.txtName.text = GameGlobal.GetLang(this.m_ClothesNode.Name);
		this.m_CellLogic.SetName(DataTableManager.Get<ConfigClothes>().GetByCategoryName(this.m_GoodNode.Categoriy), true);
	}

	private void SetUpGoodsNode()
	{
		if (this.m_GoodNode == null)
		{
			return;
		}
		this.m_CellLogic.SetIcon("goods", this.m_GoodNode.IconCode);
	}

	/// <summary>
	/// The left button always leads to the discard confirmation, whatever the button mode. Both
	/// click handlers show a hint and do nothing while PlayerSelf is missing or its m_IsCompleted
	/// is false.
	/// </summary>
	private void OnclickLeftBtnCallBack()
	{
		GlobalMethod.PlayUISound("ui_5", "ui");
		if (WorldSystem.Instance.PlayerSelf == null)
		{
			HintMsgView.Hint(GameGlobal.GetLang("操作过于频繁，请稍后再试！"));
			return;
		}
		bool m_IsCompleted = WorldSystem.Instance.PlayerSelf.m_IsCompleted;
		if (!m_IsCompleted)
		{
			HintMsgView.Hint(GameGlobal.GetLang("操作过于频繁，请稍后再试！"));
			return;
		}
		this.DressAbandonCallBack();
	}

	/// <summary>
	/// Acts on the current mode: Change sends a put-on request, UnDress sends a take-off request,
	/// and OverDue opens the renewal view with a one-item list.
	/// </summary>
	private void OnClickRightBtnCallBack()
	{
		if (WorldSystem.Instance.PlayerSelf == null)
		{
			HintMsgView.Hint(GameGlobal.GetLang("操作过于频繁，请稍后再试！"));
			return;
		}
		bool m_IsCompleted = WorldSystem.Instance.PlayerSelf.m_IsCompleted;
		if (!m_IsCompleted)
		{
			HintMsgView.Hint(GameGlobal.GetLang("操作过于频繁，请稍后再试！"));
			return;
		}
		GlobalMethod.PlayUISound("ui_5", "ui");
		if (this.m_ClothesCellBtnState == InClothesClosetCell.ClothesCellBtnState.Change)
		{
			this.DressOnCallBack();
			this.StopOperateMoment(5.5f);
		}
		else if (this.m_ClothesCellBtnState == InClothesClosetCell.ClothesCellBtnState.UnDress)
		{
			this.StopOperateMoment(5.5f);
			GameNetworkManager.TakeOffFashionDress(this.m_GoodsData);
		}
		else if (this.m_ClothesCellBtnState == InClothesClosetCell.ClothesCellBtnState.OverDue)
		{
			List<GoodsData> list = new List<GoodsData>();
			list.Add(this.m_GoodsData);
			UISystem.Push(new DressRenewOptionContext(list), false);
		}
	}

	private void ShowAddDressTimeConfirm(int diamondNums, bool isSingle = true)
	{
		string[] buttonNames = new string[]
		{
			GameGlobal.GetLang("取消"),
			GameGlobal.GetLang("确定")
		};
		string text = GameGlobal.GetLang(this.m_GoodNode.Title);
		string str = GameGlobal.GetLang("您确定消耗") + diamondNums.ToString() + GameGlobal.GetLang("钻石对") + text + GameGlobal.GetLang("进行续费吗？");
		HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), str, buttonNames, delegate(int j)
		{
			switch (j)
			{
			case 1:
				break;
			case 2:
				if (isSingle)
				{
					int diamondCount = (int)PlayerInfo.GetDouble(PlayerInfo.Type.Money4, null, null);
					if (diamondCount < diamondNums)
					{
						UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi), false);
					}
				}
				break;
			default:
				break;
			}
		}, "default", false, 0, 0, true, true, null, false);
	}

	private void DressAbandonCallBack()
	{
		this.ShowAbandonConfirmView();
	}

	/// <summary>
	/// The discard request goes to the server only when the callback gets 2; a value of 1 closes
	/// the dialog with no effect.
	/// </summary>
	private void ShowAbandonConfirmView()
	{
		string[] buttonNames = new string[]
		{
			GameGlobal.GetLang("取消"),
			GameGlobal.GetLang("确定")
		};
		string text = GameGlobal.GetLang(this.m_ClothesNode.Name);
		string str = GameGlobal.GetLang("您确定要丢弃") + text + GameGlobal.GetLang("吗") + "?" + GameGlobal.GetLang("丢弃的时装不可以找回哦！");
		HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), str, buttonNames, delegate(int j)
		{
			switch (j)
			{
			case 1:
				break;
			case 2:
				GameNetworkManager.AbandonClothes(this.m_GoodsData);
				break;
			}
		}, "default", false, 0, 0, true, true, null, false);
	}

	private void DressOnCallBack()
	{
		GameNetworkManager.PutOnFashionDress(this.m_GoodsData);
	}

	private void GetOffCallBack()
	{
	}
}
