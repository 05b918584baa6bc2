/*
 * Runs a reroll panel for one selected item's property set. It shows the item's current "online"
 * properties beside a pending "substitute" set, and scores each set by summing per-entry scores.
 * OnPreEnter loads curGoodsData from MagicWeaponManager and fills both panels plus the cost item.
 * RefreshCostItem stores needItemId and needItemNum, which UpdateCostUse and HasEnoughItem later
 * read. The reroll and replace buttons send TCP commands. Server replies arrive through the two
 * events subscribed in StartEx, whose handlers rewrite curGoodsData and redraw the affected
 * panels.
 */
using System.Collections.Generic;
using System.Text;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MagicWeaponChongZhuView : BaseView
{
	private Button btn_close;

	private MagicWeaponPostionItem magicWeaponItem;

	private ScrollRect scl_old;

	private ScrollRect scl_new;

	private Text txt_scoreOld;

	private Text txt_scoreNew;

	private Button btn_compare;

	private Text txt_baseCompare;

	private Button btn_baseCompare;

	private Button btn_do;

	private Button btn_replace;

	private CurrencyInfo cryif_DiamondNeed;

	private CurrencyInfo cryif_DiamondHave;

	private CurrencyInfo cryif_MoneyNeed;

	private CurrencyInfo cryif_MoneyHave;

	private GameObject obj_costMoney;

	private GameObject obj_costGoods;

	private PackItem packItem_cost;

	private Toggle tgl_useMoney;

	private GameObject prefabRepSpeItem;

	private GoodsData curGoodsData;

	/// <summary>
	/// Pooled rows for the substitute panel. Rows are hidden and reused on each redraw and are
	/// never destroyed, so the list only grows.
	/// </summary>
	private List<SmithyRepSpeItem> listTargetPropItem = new List<SmithyRepSpeItem>();

	/// <summary>
	/// Pooled rows for the current-property panel, handled the same way as listTargetPropItem.
	/// </summary>
	private List<SmithyRepSpeItem> listCurrentPropItem = new List<SmithyRepSpeItem>();

	/// <summary>
	/// Cost item ID and count, set by RefreshCostItem. If the config lookup fails, they keep their
	/// earlier values, which start at zero.
	/// </summary>
	private int needItemId;

	private int needItemNum;

	/// <summary>
	/// Sums of entry scores for the online and substitute sets. OnClickChongZhu and OnClickCompare
	/// read them, so they must be recomputed whenever either set changes.
	/// </summary>
	private int currentScore;

	private int targetScore;

	public MagicWeaponChongZhuView()
	{
	}

	private void Awake()
	{
		btn_close = base.transform.Find("bg/btn_close").GetComponent<Button>();
		magicWeaponItem = base.transform.Find("bg/bg_full/right/Item").GetComponent<MagicWeaponPostionItem>();
		scl_old = base.transform.Find("bg/bg_full/left/scl_old").GetComponent<ScrollRect>();
		scl_new = base.transform.Find("bg/bg_full/middle/scl_new").GetComponent<ScrollRect>();
		txt_scoreOld = base.transform.Find("bg/bg_full/left/txt_scoreOld").GetComponent<Text>();
		txt_scoreNew = base.transform.Find("bg/bg_full/middle/txt_scoreNew").GetComponent<Text>();
		btn_compare = base.transform.Find("bg/bg_full/middle/btn_compare").GetComponent<Button>();
		btn_do = base.transform.Find("bg/btn_do").GetComponent<Button>();
		btn_replace = base.transform.Find("bg/btn_replace").GetComponent<Button>();
		cryif_DiamondNeed = base.transform.Find("bg/bg_full/right/obj_costMoney/cryif_DiamondNeed").GetComponent<CurrencyInfo>();
		cryif_DiamondHave = base.transform.Find("bg/bg_full/right/obj_costMoney/cryif_DiamondHave").GetComponent<CurrencyInfo>();
		cryif_MoneyNeed = base.transform.Find("bg/bg_full/right/cryif_MoneyNeed").GetComponent<CurrencyInfo>();
		cryif_MoneyHave = base.transform.Find("bg/bg_full/right/cryif_MoneyHave").GetComponent<CurrencyInfo>();
		obj_costMoney = base.transform.Find("bg/bg_full/right/obj_costMoney").gameObject;
		obj_costGoods = base.transform.Find("bg/bg_full/right/obj_costGoods").gameObject;
		packItem_cost = PackItem.CreateSmithyIcon(base.transform.Find("bg/bg_full/right/obj_costGoods/packItem_cost"), PackItemType.SmithyCostS);
		tgl_useMoney = base.transform.Find("bg/bg_full/right/tgl_useMoney").GetComponent<Toggle>();
		prefabRepSpeItem = base.transform.Find("prefabRepSpeItem").gameObject;
		// Loads a localized sprite onto the compare button's own Image.
		LanguagesManager.Instance.OnLoadSprite(base.transform.Find("bg/bg_full/middle/btn_compare").GetComponent<Image>(), "smithy", "n_BI", false, false);
	}

	public override void StartEx()
	{
		base.StartEx();
        // Listeners are added here and not in Awake. If StartEx runs more than once, each button
        // gets duplicate handlers.
        btn_do.onClick.AddListener(OnClickChongZhu);
        btn_replace.onClick.AddListener(OnClickReplace);
        tgl_useMoney.onValueChanged.AddListener(delegate
        {
            UpdateCostUse();
        });
        btn_compare.onClick.AddListener(OnClickCompare);
        btn_close.onClick.AddListener(OnClickClose);
		// Click sounds play on pointer down. The reroll and replace sounds are gated on
		// interactable, so a disabled button stays silent.
		EventTriggerListener.Get(btn_do.gameObject, null).onDown = delegate
		{
			if (btn_do.interactable)
			{
				GlobalMethod.PlayUISound("ui_5", "ui");
			}
		};
		EventTriggerListener.Get(btn_replace.gameObject, null).onDown = delegate
		{
			if (btn_replace.interactable)
			{
				GlobalMethod.PlayUISound("ui_5", "ui");
			}
		};
		EventTriggerListener.Get(btn_compare.gameObject, null).onDown = delegate
		{
			GlobalMethod.PlayUISound("ui_5", "ui");
		};
		EventTriggerListener.Get(btn_close.gameObject, null).onDown = delegate
		{
			GlobalMethod.PlayUISound("ui_8", "ui");
		};
		EventTriggerListener.Get(tgl_useMoney.gameObject, null).onDown = delegate
		{
			GlobalMethod.PlayUISound("ui_10", "ui");
		};
		// Server replies for reroll and replace are routed through these subscriptions to
		// OnFabaoPropertyRenascence and OnFabaoPropertySubstitute.
		MonoEventManager.Subscribe<EquipProAgileRenascence>(base.gameObject, LogicEventName.EVE_FabaoPropertyRenascence, LogicEventName.GROUP_UI, OnFabaoPropertyRenascence);
		MonoEventManager.Subscribe<UpdataGoodsData>(base.gameObject, LogicEventName.EVE_FabaoPropertySubstitute, LogicEventName.GROUP_UI, OnFabaoPropertySubstitute);
	}

	private void Update()
	{
	}

	public override void OnPreEnter(BaseContext context)
	{
		base.OnPreEnter(context);
		// The item shown is whichever one MagicWeaponManager marks as selected. It must be set
		// before this view is pushed.
		curGoodsData = MagicWeaponManager.Instance.MagicWeaponDic[MagicWeaponManager.Instance.CurrentSelectItemDbId];
		RefreshCurrentPanel();
	}

	private void RefreshCurrentPanel()
	{
		magicWeaponItem.Data = curGoodsData;
		magicWeaponItem.TipsSenderType = TipsSender.FabaoNoButton;
		SetCurrentProperties();
		SetTargetProperties();
		RefreshCostItem();
	}

	private void RefreshCostItem()
	{
		// The cost row is looked up by item quality. ItemAgiles holds the item ID at index 0 and
		// the count at index 1.
		ConsumeAgileNode agileNode = DataTableManager.Get<ConfigConsumeAgile>().GetAgileNode(curGoodsData.Quality, 1, 1);
		if (agileNode != null)
		{
			needItemId = agileNode.ItemAgiles[0];
			needItemNum = agileNode.ItemAgiles[1];
			// A placeholder GoodsData built from the ID lets the cost icon show the item even if
			// none is owned.
			GoodsData dummyGoodsData = GameGlobal.GetDummyGoodsData(needItemId);
			packItem_cost.GoodInfo = dummyGoodsData;
			packItem_cost.SetSmithyCount(needItemNum);
		}
	}

	private void SetCurrentProperties()
	{
		// Rows are hidden before the list is rebuilt, so any rows left over from a longer earlier
		// list stay invisible.
		ClearPropList(listCurrentPropItem);
		currentScore = 0;
		if (curGoodsData.FabaoProperty != null && curGoodsData.FabaoProperty.online != null)
		{
			AddPropsList(scl_old.content.transform, curGoodsData.FabaoProperty.online.Values, listCurrentPropItem);
			currentScore = CalculetPropertyScore(curGoodsData.FabaoProperty.online.Values);
		}
		txt_scoreOld.text = GameGlobal.GetLang("评分: ") + currentScore;
	}

	private void SetTargetProperties()
	{
		ClearPropList(listTargetPropItem);
		targetScore = 0;
		// Replace is only enabled while a substitute set exists. After a successful replace, the
		// server's item decides whether it still has one.
		if (curGoodsData.FabaoProperty != null && curGoodsData.FabaoProperty.substitute != null)
		{
			btn_replace.interactable = true;
			AddPropsList(scl_new.content.transform, curGoodsData.FabaoProperty.substitute, listTargetPropItem);
			targetScore = CalculetPropertyScore(curGoodsData.FabaoProperty.substitute);
		}
		else
		{
			btn_replace.interactable = false;
		}
		txt_scoreNew.text = GameGlobal.GetLang("评分") + targetScore;
	}

	private void ClearPropList(List<SmithyRepSpeItem> listPropItem)
	{
		for (int i = 0; i < listPropItem.Count; i++)
		{
            listPropItem[i].gameObject.SetActive(false);
		}
	}

	private int CalculetPropertyScore(IEnumerable<EquipProAgile> propList)
	{
		// Example: two properties with entries scoring 30 and 45, plus a property with an empty
		// list, give a total of 75.
		int score = 0;
		foreach (EquipProAgile prop in propList)
		{
			if (prop.vale.Count <= 0)
			{
				continue;
			}
			for (int i = 0; i < prop.vale.Count; i++)
			{
				score += MagicWeaponManager.Instance.GetEntryScore(prop.vale[i].ID, prop.vale[i].vale);
			}
		}
		return score;
	}

	/// <summary>
	/// site defaults to 2, which turns off filtering. Any other value keeps only properties whose
	/// site matches. Rows are reused by index and new ones are instantiated from prefabRepSpeItem
	/// only when the pool runs out.
	/// </summary>
	private void AddPropsList(Transform tr, IEnumerable<EquipProAgile> propList, List<SmithyRepSpeItem> listPropItem, int site = 2)
	{
		if (propList == null)
		{
			return;
		}
		StringBuilder stringBuilder = new StringBuilder();
		int rowIndex = 0;
		foreach (EquipProAgile prop in propList)
		{
			if (site != 2 && prop.site != site)
			{
				continue;
			}
			// The goods config is fetched inside the loop, so every row is coloured with the
			// item's GoodsColor.
			GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(curGoodsData.GoodsID);
			string proStr = GlobalMethod.GetProStr(prop.vale, stringBuilder, goodsXmlNodeByID.GoodsColor, false);
			// Properties that format to an empty string are skipped without advancing rowIndex, so
			// no blank rows appear.
			if (string.IsNullOrEmpty(proStr))
			{
				continue;
			}
			if (rowIndex < listPropItem.Count)
			{
				listPropItem[rowIndex].Word = proStr;
                listPropItem[rowIndex].transform.localScale = Vector3.one;
                listPropItem[rowIndex].transform.localPosition = Vector3.zero;
                listPropItem[rowIndex].gameObject.SetActive(true);
			}
			else
			{
				// The SmithyRepSpeItem component is added at runtime to each clone, and the clone
				// is parented under the scroll content.
				SmithyRepSpeItem repItem = Object.Instantiate(prefabRepSpeItem).AddComponent<SmithyRepSpeItem>();
                repItem.gameObject.SetActive(true);
				repItem.Word = proStr;
                repItem.transform.SetParent(tr);
                repItem.transform.localScale = Vector3.one;
                repItem.transform.localPosition = Vector3.zero;
				listPropItem.Add(repItem);
			}
			rowIndex++;
		}
	}

	private void UpdateCostUse()
	{
		if (tgl_useMoney.isOn)
		{
			// With the toggle on, the panel shows the diamond cost only when holdings fall short.
			// Example: needing 5, owning 2, with OrigPrice 10, shows 3 × 10 = 30.
			int totalGoodsCountByID = GameGlobal.GetTotalGoodsCountByID(needItemId);
			if (totalGoodsCountByID >= needItemNum)
			{
				obj_costGoods.SetActive(true);
				obj_costMoney.SetActive(false);
			}
			else
			{
				// The price comes from mall entry 1 for the same item ID. If no entry exists, a
				// hint is shown and the money panel still appears, with its count left as before.
				NodeMall goodByID = DataTableManager.Get<ConfigMall>().GetGoodByID(1, needItemId);
				if (goodByID != null)
				{
					cryif_DiamondNeed.SetCount((needItemNum - totalGoodsCountByID) * goodByID.OrigPrice);
				}
				else
				{
					HintMsgView.Hint("error： 商城中没有此商品");
				}
				obj_costGoods.SetActive(false);
				obj_costMoney.SetActive(true);
			}
		}
		else
		{
			obj_costGoods.SetActive(true);
			obj_costMoney.SetActive(false);
		}
	}

	private void OnClickChongZhu()
	{
		// A reroll replaces the pending substitute set. When that set already outscores the
		// current one, a confirmation dialog comes first.
		if (targetScore > currentScore)
		{
			string[] buttonNames = new string[2]
			{
				GameGlobal.GetLang("取消"),
				GameGlobal.GetLang("确定")
			};
			HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("当前新基础属性评分高于原基础属性评分，您确定再次重铸吗？"), buttonNames, delegate(int i)
			{
				// Only a callback value of 2 sends the request, and only if HasEnoughItem passes
				// at that moment.
				if (i == 2 && HasEnoughItem())
				{
					HintMsgView.ShowNetWaiting(30f, 1f);
					// Payload format: role ID, item database ID, cost item ID, then 1 if the
					// use-money toggle is on, else 0.
					string msg = $"{GameGlobal.Data.roleData.RoleID}:{curGoodsData.Id}:{needItemId}:{((!tgl_useMoney.isOn) ? 0 : 1)}";
					GameNetworkManager.tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, msg, (int)TCPServerCmds.CMD_SPR_PROPERTY_EQUIP_RENASCENCE_FABAO));
				}
			}, "default", false, 0, 0, true, true);
		}
		else if (HasEnoughItem())
		{
			// Net waiting is shown here, and the reply event arrives in OnFabaoPropertyRenascence.
			HintMsgView.ShowNetWaiting(30f, 1f);
			string msg2 = $"{GameGlobal.Data.roleData.RoleID}:{curGoodsData.Id}:{needItemId}:{((!tgl_useMoney.isOn) ? 0 : 1)}";
			GameNetworkManager.tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, msg2, (int)TCPServerCmds.CMD_SPR_PROPERTY_EQUIP_RENASCENCE_FABAO));
		}
	}

	private void OnClickReplace()
	{
		HintMsgView.ShowNetWaiting(30f, 1f);
		// Replace sends only the role ID and item database ID, and the result comes back through
		// OnFabaoPropertySubstitute.
		string msg = $"{GameGlobal.Data.roleData.RoleID}:{curGoodsData.Id}";
		GameNetworkManager.tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, msg, (int)TCPServerCmds.CMD_SPR_PROPERTY_EQUIP_SUBSTITUTE_FABAO));
	}

	private void OnClickCompare()
	{
		// With no substitute set there is nothing to compare, so the popup is not opened.
		if (curGoodsData.FabaoProperty.substitute == null)
		{
			return;
		}
		List<string> list = new List<string>();
		int itemScore = MagicWeaponManager.Instance.GetItemScore(curGoodsData);
		// The projected item score swaps the current property score for the substitute one.
		// Example: 500 − 120 + 150 = 530.
		AddCompareItem(GameGlobal.GetLang("装备评分"), itemScore, itemScore - currentScore + targetScore, list);
		int currentLuck = 0;
		int newLuck = 0;
		foreach (EquipProAgile item in curGoodsData.FabaoProperty.online.Values)
		{
			for (int i = 0; i < item.vale.Count; i++)
			{
				// Only entries with ID 2046 add to the second comparison row. That row is added
				// only if either total is nonzero.
				if (item.vale[i].ID == 2046)
				{
					currentLuck += item.vale[i].vale;
				}
			}
		}
		foreach (EquipProAgile substituteProp in curGoodsData.FabaoProperty.substitute)
		{
			for (int j = 0; j < substituteProp.vale.Count; j++)
			{
				if (substituteProp.vale[j].ID == 2046)
				{
					newLuck += substituteProp.vale[j].vale;
				}
			}
		}
		if (currentLuck != 0 || newLuck != 0)
		{
			AddCompareItem(GameGlobal.GetLang("幸运"), currentLuck, newLuck, list);
		}
		// The comparison view gets one string per changed value. Rows whose values are equal were
		// already dropped by AddCompareItem.
		UISystem.Push(new EquipScoreContext(list));
	}

	private bool HasEnoughItem()
	{
		// Passes outright when holdings cover the cost. Otherwise it passes only if the use-money
		// toggle is on and the Money4 balance covers the shortfall times the mall price.
		if (needItemNum > GameGlobal.GetTotalGoodsCountByID(needItemId))
		{
			if (tgl_useMoney.isOn)
			{
				NodeMall goodByID = DataTableManager.Get<ConfigMall>().GetGoodByID(1, needItemId);
				if (goodByID != null)
				{
					int totalGoodsCountByID = GameGlobal.GetTotalGoodsCountByID(needItemId);
					int shortfallCost = (needItemNum - totalGoodsCountByID) * goodByID.OrigPrice;
					if (PlayerInfo.GetInt(PlayerInfo.Type.Money4) < shortfallCost)
					{
						HintMsgView.Hint(GameGlobal.GetLang("钻石数量不足"));
						return false;
					}
					return true;
				}
				// A missing mall entry blocks the reroll and logs an error instead of showing a
				// hint.
				NKDebugTool.LogError("Mall.xml 里没有！！！");
				return false;
			}
			HintMsgView.Hint(GameGlobal.GetLang("物品数量不足"));
			return false;
		}
		return true;
	}

	private void AddCompareItem(string name, int value1, int value2, List<string> resultList)
	{
		// Unchanged values add no row. Example: name, 10, 12 produces "name|10|12|Up", and equal
		// values count as Up only through the comparison, never reaching it.
		if (value1 != value2)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(name);
			stringBuilder.Append("|");
			stringBuilder.Append(value1);
			stringBuilder.Append("|");
			stringBuilder.Append(value2);
			stringBuilder.Append("|");
			stringBuilder.Append((value1 <= value2) ? "Up" : "Down");
			resultList.Add(stringBuilder.ToString());
		}
	}

	private void OnFabaoPropertyRenascence(EquipProAgileRenascence data)
	{
		// A ret of 1 means success. Any other value is shown to the player as its raw number.
		if (data.ret == 1)
		{
			// Only the substitute set is replaced, so currentScore stays valid and only the target
			// panel is redrawn.
			curGoodsData.FabaoProperty.substitute = data.pro;
			SetTargetProperties();
		}
		else
		{
			HintMsgView.Hint(data.ret.ToString());
		}
		// Called on both success and failure, so the cost display matches holdings after the
		// server's reply.
		UpdateCostUse();
	}

	private void OnFabaoPropertySubstitute(UpdataGoodsData data)
	{
		if (data.ret == 1)
		{
			// Copies the new properties and integrals into the cached inventory entry, so other
			// views that read it see the replaced set.
			GoodsData goodsDataByDbID = GameGlobal.GetGoodsDataByDbID(data.item.Id);
			if (goodsDataByDbID != null)
			{
				goodsDataByDbID.FabaoProperty = data.item.FabaoProperty;
				goodsDataByDbID.integrals = data.item.integrals;
			}
			// curGoodsData now points at the server's item object, and both panels are rebuilt
			// from it.
			curGoodsData = data.item;
			SetCurrentProperties();
			SetTargetProperties();
		}
		else
		{
			HintMsgView.Hint(GameGlobal.GetLang(data.ret.ToString()));
		}
	}

	private void OnClickClose()
	{
		UISystem.Pop(UIType.MagicWeaponChongZhuView);
	}
}
