/*
 * Shows the player's wing tiers as a selectable list, with stats, forge progress and a rotatable
 * 3D preview of the character wearing the selected wing. OnEnter resolves the base occupation and
 * calls InitPartData. InitPartData rebuilds the list from that occupation's XML and selects the
 * player's tier through ClickItemEvent. ClickItemEvent runs InitChiBangInfo for the stats and wear
 * button, then ShowWingModel; SetChiBang then fills the progress bars. Server events subscribed in
 * StartEx run these steps again, all sharing occupation, Wingxml, SelectWingItem and oldRole.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WingView : BaseView
{
	private Transform _RolePoint;

	/// <summary>
	/// Loaded character model in the preview; it is null until CreatePlayer3dModel's callback runs,
	/// and OnEnter resets it to null so each entry builds a new one.
	/// </summary>
	private GameObject oldRole;

	private NPCDialogAnimCtl roleAnimCtl;

	private UiItemControl _dragArea;

	/// <summary>
	/// Pointer position at the previous drag event; each drag step rotates by the difference from
	/// it and then overwrites it.
	/// </summary>
	private Vector2 _dragStartPos;

	private Button closeBtn;

	private Button peidaiBtn;

	private Text txt_peidai;

	private Text Dingji;

	private Button Update;

	private Transform TiShengActivityTipIcon;

	private int tsNeedGoodsNum;

	private int jjNeedGoodsNum;

	private int jjNeedJinBiNum;

	/// <summary>
	/// List items keyed by WingID and rebuilt on each InitPartData; a WingID repeated in the XML
	/// makes Add throw.
	/// </summary>
	private Dictionary<int, WingItem> wingItemDic = new Dictionary<int, WingItem>();

	private int itsType = -1;

	private int tempWingStarExp;

	private string chibangID = "1";

	private XElement Wingxml;

	private Transform wingItemList;

	private Text jieshuText;

	private Text title;

	private WingProperData WingProperData;

	private Transform coinsPanel;

	private Transform attributeTrans;

	private Text wgongText;

	private Text wmingzhongText;

	private Text wbaojiText;

	private Text mmingzhongText;

	private Text mbaojiText;

	private Text wdefence;

	private Text mdefence;

	private Text life;

	private Text lifePercent;

	private Text attackHurtPercent;

	private Transform attributeTransVal;

	private Text wgongTextVal;

	private Text wmingzhongTextVal;

	private Text wbaojiTextVal;

	private Text mmingzhongTextVal;

	private Text mbaojiTextVal;

	private Text wdefenceVal;

	private Text mdefenceVal;

	private Text lifeVal;

	private Text lifePercentVal;

	private Text attackHurtPercentVal;

	private Text txt_FightValue;

	private Slider slider_TSstarLevel;

	private Slider sliger_TSJingdu;

	private Text text_TSJingdu;

	/// <summary>
	/// Base occupation from CalcOriginalOccupationID; it picks the Wing_ and WingBegin_ file names
	/// and the stat row layout, so it must be set before InitPartData runs.
	/// </summary>
	private int occupation;

	/// <summary>
	/// Each total below is the level-node base plus the star-node bonus, recomputed by
	/// InitChiBangInfo.
	/// </summary>
	private int intTotalMinAttackV;

	private int intTotalMaxAttackV;

	private int intTotalMinMAttackV;

	private int intTotalMaxMAttackV;

	private int intTotalMinDefenseV;

	private int intTotalMinMDefenseV;

	private int intTotalMaxLifeV;

	private int intTotalHitVV;

	private int intTotalMGHitV;

	private int intTotalDodgeV;

	private int intTotalMGDodgeV;

	/// <summary>
	/// Both percent values come from the level node alone, with no star bonus added.
	/// </summary>
	private double intBasMaxLifeVPercent;

	private double intBasAddAttackInjurePercent;

	/// <summary>
	/// Current list selection, read by the wear button, title, model and wing attach calls; null
	/// when no item matches the player's tier.
	/// </summary>
	private WingItem SelectWingItem;

	private static UnityAction fku;

	private void Awake()
	{
		// Paths must match the prefab hierarchy; a missing child makes Find return null and the
		// following GetComponent or Find call throw.
		coinsPanel = base.transform.Find("TopObj/coinsPlane");
		_RolePoint = base.transform.Find("MiddelContent/RolePoint");
		_dragArea = base.transform.Find("MiddelContent/DragArea").GetComponent<UiItemControl>();
		attributeTrans = base.transform.Find("RightContent/attibutesText");
		attributeTransVal = base.transform.Find("RightContent/attibutesText (1)");
		Update = base.transform.Find("RightContent/btn_shengji").GetComponent<Button>();
		TiShengActivityTipIcon = base.transform.Find("RightContent/btn_shengji/ActivityTipIcon");
		jieshuText = base.transform.Find("TopObj/txt_jieji").GetComponent<Text>();
		title = base.transform.Find("TopObj/txt_title").GetComponent<Text>();
		Dingji = base.transform.Find("BottomContent/Dingjie").GetComponent<Text>();
		closeBtn = base.transform.Find("TopObj/Btn_Close").GetComponent<Button>();
		wingItemList = base.transform.Find("LeftContent/Panel/Scroll View/Viewport/Content");
		peidaiBtn = base.transform.Find("BottomContent/btn_wear").GetComponent<Button>();
		txt_peidai = base.transform.Find("BottomContent/btn_wear/Text").GetComponent<Text>();
		slider_TSstarLevel = base.transform.Find("BottomContent/tsStarUpslider").GetComponent<Slider>();
		sliger_TSJingdu = base.transform.Find("BottomContent/tsProgress Bar").GetComponent<Slider>();
		text_TSJingdu = base.transform.Find("BottomContent/tsProgress Bar/Text").GetComponent<Text>();
		wgongText = attributeTrans.Find("wugong").GetComponent<Text>();
		wmingzhongText = attributeTrans.Find("wuzhong").GetComponent<Text>();
		wbaojiText = attributeTrans.Find("wubaoji").GetComponent<Text>();
		mmingzhongText = attributeTrans.Find("mzhong").GetComponent<Text>();
		mbaojiText = attributeTrans.Find("mbaoji").GetComponent<Text>();
		wdefence = attributeTrans.Find("wdefence").GetComponent<Text>();
		mdefence = attributeTrans.Find("mdefence").GetComponent<Text>();
		life = attributeTrans.Find("life").GetComponent<Text>();
		lifePercent = attributeTrans.Find("lifepercent").GetComponent<Text>();
		attackHurtPercent = attributeTrans.Find("attackHurtPercent").GetComponent<Text>();
		wgongTextVal = attributeTransVal.Find("wugong").GetComponent<Text>();
		wmingzhongTextVal = attributeTransVal.Find("wuzhong").GetComponent<Text>();
		wbaojiTextVal = attributeTransVal.Find("wubaoji").GetComponent<Text>();
		mmingzhongTextVal = attributeTransVal.Find("mzhong").GetComponent<Text>();
		mbaojiTextVal = attributeTransVal.Find("mbaoji").GetComponent<Text>();
		wdefenceVal = attributeTransVal.Find("wdefence").GetComponent<Text>();
		mdefenceVal = attributeTransVal.Find("mdefence").GetComponent<Text>();
		lifeVal = attributeTransVal.Find("life").GetComponent<Text>();
		lifePercentVal = attributeTransVal.Find("lifepercent").GetComponent<Text>();
		attackHurtPercentVal = attributeTransVal.Find("attackHurtPercent").GetComponent<Text>();
		txt_FightValue = base.transform.Find("RightContent/txt_pingfen").GetComponent<Text>();
		// Drag handlers are hooked at wake time, so drags can arrive before any model has loaded.
		_dragArea.ItemDragBegin += DragModelBegin;
		_dragArea.ItemDrag += DragModel;
	}

	private void InitTextInPrefabs()
	{
	}

	public override void StartEx()
	{
		base.StartEx();
		// Four server events call the refresh methods: list rebuild, wear label, progress bars and
		// tier-up reselection.
		MonoEventManager.Subscribe(base.gameObject, "WingView", "S2CInitPartData", InitPartData);
		MonoEventManager.Subscribe(base.gameObject, "WingView", "S2cSetPeiDai", SetPeiDaiBtn);
		MonoEventManager.Subscribe(base.gameObject, "WingView", "S2cSetChiBang", SetChiBang);
		MonoEventManager.Subscribe(base.gameObject, "WingView", "S2cSetJingJieChengGong", JingJieChengGong);
		// Asks the server for wing data; OnEnter still fills the view from whatever MyWingData
		// holds at that moment.
		Singleton<GameNetworkManager>.Instance.SpriteQueryWingData();
		InitTextInPrefabs();
		closeBtn.onClick.AddListener(delegate
		{
			UISystem.Pop(UIType.WingView, true);
		});
		peidaiBtn.onClick.AddListener(peidaiBtnCallback);
		Update.onClick.AddListener(shengjiBtnCallback);
		UIUtility.AddCoinView(coinsPanel);
		// Shows or hides the upgrade button's tip icon as the tip's IsActive changes; the null
		// check covers a missing child.
		GameActivityTipsManager.RegActivityTipItem(5101, delegate(int s, ActivityTipItem e)
		{
			if (TiShengActivityTipIcon != null)
			{
				TiShengActivityTipIcon.gameObject.SetActive(e.IsActive);
			}
		}, false, false);
	}

	public override void OnEnter(BaseContext context)
	{
		base.OnEnter(context);
		// Clearing oldRole makes ShowWingModel build a fresh model on this entry instead of
		// reusing the previous one.
		oldRole = null;
		RefreshWingData();
	}

	private void RefreshWingData()
	{
		// occupation must be resolved before InitPartData because it picks the XML file names.
		occupation = GameGlobal.CalcOriginalOccupationID(GameGlobal.Data.roleData.Occupation);
		InitPartData();
	}

	private void RegisterWingItemClick(WingItem sender)
	{
		sender.ClickItem += ClickItemEvent;
	}

	private void ClickItemEvent(WingItem sender)
	{
		// Null arrives when no item matches the player's tier, and the whole refresh is then
		// skipped.
		if (sender != null)
		{
			// Every flag is cleared first so only one item stays selected.
			foreach (WingItem wingItem in wingItemDic.Values)
			{
				wingItem.isSelect = false;
			}
			sender.isSelect = true;
			SelectWingItem = sender;
			InitChiBangInfo(SelectWingItem.Tag);
			XElement levelNode = null;
			// The model is shown only when Wingxml has a Level node whose ID equals the item's
			// 1-based position.
			levelNode = GameGlobal.GetXElement(Wingxml, "Level", "ID", sender.Tag.ToString());
			if (levelNode == null)
			{
				return;
			}
			ShowWingModel();
		}
	}

	private void peidaiBtnCallback()
	{
		if (!(SelectWingItem != null))
		{
			return;
		}
		// Using <= 0 means nothing is worn, so the selected wing is sent; if the selected wing is
		// the one worn, 0 is sent to take it off; any other wing is sent to swap.
		if (GameGlobal.Data.roleData.MyWingData.Using <= 0)
		{
			Singleton<GameNetworkManager>.Instance.SpriteWingoffonCmd(SelectWingItem.WingID);
		}
		else if (SelectWingItem.WingID == GameGlobal.Data.roleData.MyWingData.Using)
		{
			Singleton<GameNetworkManager>.Instance.SpriteWingoffonCmd(0);
		}
		else
		{
			Singleton<GameNetworkManager>.Instance.SpriteWingoffonCmd(SelectWingItem.WingID);
		}
	}

	private void shengjiBtnCallback()
	{
		UISystem.Push(new WingDetailContent(), false);
	}

	public void InitPartData()
	{
		if (GameGlobal.Data.roleData.MyWingData == null)
		{
			return;
		}
		tempWingStarExp = GameGlobal.Data.roleData.MyWingData.StarExp;
		// Every child of the Config element in the occupation's Wing file becomes one list item,
		// in document order.
		Wingxml = GameGlobal.GetGameResXml(string.Format("Config/Wing/Wing_{0}.xml", occupation));
		List<XElement> xElementList = GameGlobal.GetXElementList(GameGlobal.GetXElement(Wingxml, "Config"), "*");
		// Old items are destroyed and the dictionary cleared so a repeat call, such as from the
		// server event, does not duplicate entries.
		UIUtility.DestroyAllChild(wingItemList);
		wingItemDic.Clear();
		for (int i = 1; i <= xElementList.Count; i++)
		{
			XElement wingNode = xElementList[i - 1];
			if (wingNode != null)
			{
				WingItem wingItem = GlobalMethod.NEW<WingItem>(null);
				wingItem.transform.SetParent(wingItemList);
				wingItem.transform.localPosition = Vector3.zero;
				wingItem.transform.localScale = Vector3.one;
				wingItem.goodsId = GameGlobal.GetXElementAttributeInt(wingNode, "GLGoods", -1, false);
				wingItem.WingID = GameGlobal.GetXElementAttributeInt(wingNode, "ID", -1, false);
				wingItem.WingName = GameGlobal.GetXElementAttributeStr(wingNode, "Name", string.Empty, false);
				// Tag is the item's 1-based position in the XML, separate from WingID; Level node
				// lookups and tier checks use Tag.
				wingItem.Tag = i;
				wingItemDic.Add(wingItem.WingID, wingItem);
				RegisterWingItemClick(wingItem);
				// Positions past the player's tier are locked, treating positions as tier numbers:
				// WingID 3 leaves items 1 to 3 open and locks item 4 onward.
				if (i > GameGlobal.Data.roleData.MyWingData.WingID)
				{
					wingItem.IsOpen = false;
				}
			}
		}
		if (GameGlobal.Data.roleData.MyWingData != null)
		{
			// TryGetValue leaves SelectWingItem null if no item has the player's WingID, and
			// ClickItemEvent then does nothing.
			wingItemDic.TryGetValue(GameGlobal.Data.roleData.MyWingData.WingID, out SelectWingItem);
			ClickItemEvent(SelectWingItem);
		}
		else
		{
			wingItemDic.TryGetValue(1, out SelectWingItem);
			ClickItemEvent(SelectWingItem);
		}
		// Runs after the selection so SetChiBang can compare the selected item with the player's
		// tier.
		SetChiBang();
		ShowChengBangType();
	}

	public void SetChiBang()
	{
		int wingID = GameGlobal.Data.roleData.MyWingData.WingID;
		// Runs before the null check on MyWingData, so the wing data must already be set;
		// SelectWingItem stays null when the player's tier has no list item, e.g. no wing yet.
		if (SelectWingItem != null && wingID == Convert.ToInt32(SelectWingItem.Tag.ToString()))
		{
			InitChiBangInfo(SelectWingItem.Tag);
		}
		WingData myWingData = GameGlobal.Data.roleData.MyWingData;
		if (myWingData == null)
		{
			return;
		}
		// Below forge level 10 the bar shows progress toward the next star, using the StarExp of
		// the star node at ForgeLevel + 1: StarExp 30 against 120 gives a bar value of 0.25 and
		// the text 30/120.
		if (myWingData.ForgeLevel != 10)
		{
			XElement wingStarXmlNode = GetWingStarXmlNode(myWingData.WingID.ToString(), (myWingData.ForgeLevel + 1).ToString());
			if (wingStarXmlNode != null)
			{
				double nextStarExp = GameGlobal.GetXElementAttributeDouble(wingStarXmlNode, "StarExp", -1.0, false);
				sliger_TSJingdu.value = (float)(myWingData.StarExp / nextStarExp);
				text_TSJingdu.text = $"{myWingData.StarExp}/{nextStarExp}";
				// The star slider's maximum is fixed at 10, and the forge level is its value.
				slider_TSstarLevel.maxValue = 10f;
				slider_TSstarLevel.value = myWingData.ForgeLevel;
			}
		}
		else
		{
			// At forge level 10 the bars are filled only if WingLvUp.xml has a Star node for the
			// next tier; otherwise they keep their earlier values.
			XElement gameResXml = GameGlobal.GetGameResXml("Config/Wing/WingLvUp.xml");
			if (gameResXml == null)
			{
				return;
			}
			XElement nextTierNode = GameGlobal.GetXElement(gameResXml, "Star", "Level", (myWingData.WingID + 1).ToString());
			if (nextTierNode != null)
			{
				slider_TSstarLevel.value = 10f;
				text_TSJingdu.text = string.Format("100/100");
				sliger_TSJingdu.value = 1f;
			}
		}
		// Tier 9 at forge level 10 hides both bars and shows the Dingji label instead; every other
		// state hides that label.
		if (myWingData.WingID == 9 && myWingData.ForgeLevel == 10)
		{
			slider_TSstarLevel.gameObject.SetActive(false);
			sliger_TSJingdu.gameObject.SetActive(false);
			Dingji.gameObject.SetActive(true);
		}
		else
		{
			Dingji.gameObject.SetActive(false);
		}
		tempWingStarExp = myWingData.StarExp;
	}

	private void InitChiBangInfo(int SelectChiBangID)
	{
		if (GameGlobal.Data.roleData.MyWingData == null)
		{
			return;
		}
		string wingID = GameGlobal.Data.roleData.MyWingData.WingID.ToString();
		XElement levelNode = null;
		// Stats come from the player's own tier, not the selected item; SelectChiBangID only
		// decides further down whether the wear button shows.
		levelNode = GameGlobal.GetXElement(Wingxml, "Level", "ID", wingID);
		jieshuText.text = string.Format(GameGlobal.GetLang("{0}阶"), wingID);
		title.text = SelectWingItem.WingName;
		// A new WingProperData is made on each call, even when the level node is missing and the
		// method returns early.
		WingProperData = new WingProperData();
		if (levelNode == null)
		{
			return;
		}
		// An attribute absent from the node reads as -1 and is summed as such.
		int baseMinAttackV = GameGlobal.GetXElementAttributeInt(levelNode, "MinAttackV", -1, false);
		int baseMaxAttackV = GameGlobal.GetXElementAttributeInt(levelNode, "MaxAttackV", -1, false);
		int baseMinMAttackV = GameGlobal.GetXElementAttributeInt(levelNode, "MinMAttackV", -1, false);
		int baseMaxMAttackV = GameGlobal.GetXElementAttributeInt(levelNode, "MaxMAttackV", -1, false);
		int baseMinDefenseV = GameGlobal.GetXElementAttributeInt(levelNode, "MinDefenseV", -1, false);
		int baseMinMDefenseV = GameGlobal.GetXElementAttributeInt(levelNode, "MinMDefenseV", -1, false);
		int baseHitV = GameGlobal.GetXElementAttributeInt(levelNode, "HitV", -1, false);
		int baseMGHitV = GameGlobal.GetXElementAttributeInt(levelNode, "MGHitV", -1, false);
		int baseDodge = GameGlobal.GetXElementAttributeInt(levelNode, "Dodge", -1, false);
		int baseMGDodgeV = GameGlobal.GetXElementAttributeInt(levelNode, "MGDodgeV", -1, false);
		int baseMaxLifeV = GameGlobal.GetXElementAttributeInt(levelNode, "MaxLifeV", -1, false);
		intBasMaxLifeVPercent = GameGlobal.GetXElementAttributeDouble(levelNode, "MaxLifeVPercent", -1.0, false);
		intBasAddAttackInjurePercent = GameGlobal.GetXElementAttributeDouble(levelNode, "AddAttackInjurePercent", -1.0, false);
		int starMinAttackV = 0;
		int starMaxAttackV = 0;
		int starMinMAttackV = 0;
		int starMaxMAttackV = 0;
		int starMinDefenseV = 0;
		int starMinMDefenseV = 0;
		int starMaxLifeV = 0;
		int starHitV = 0;
		int starMGHitV = 0;
		int starDodge = 0;
		int starMGDodgeV = 0;
		int starLevel = 1;
		if (GameGlobal.Data.roleData.MyWingData.WingID < Convert.ToInt32(wingID))
		{
			starLevel = 10;
		}
		else if (GameGlobal.Data.roleData.MyWingData.WingID == Convert.ToInt32(wingID))
		{
			starLevel = GameGlobal.Data.roleData.MyWingData.ForgeLevel;
		}
		// Tier 3 at forge level 4 reads the Item with Star 4 under Wing ID 3; when no node exists,
		// every star bonus stays 0 and each total equals its base.
		XElement wingStarXmlNode = GetWingStarXmlNode(wingID, starLevel.ToString());
		if (wingStarXmlNode != null)
		{
			starMinAttackV = GameGlobal.GetXElementAttributeInt(wingStarXmlNode, "MinAttackV", -1, false);
			starMaxAttackV = GameGlobal.GetXElementAttributeInt(wingStarXmlNode, "MaxAttackV", -1, false);
			starMinMAttackV = GameGlobal.GetXElementAttributeInt(wingStarXmlNode, "MinMAttackV", -1, false);
			starMaxMAttackV = GameGlobal.GetXElementAttributeInt(wingStarXmlNode, "MaxMAttackV", -1, false);
			starMinDefenseV = GameGlobal.GetXElementAttributeInt(wingStarXmlNode, "MinDefenseV", -1, false);
			starMinMDefenseV = GameGlobal.GetXElementAttributeInt(wingStarXmlNode, "MinMDefenseV", -1, false);
			starHitV = GameGlobal.GetXElementAttributeInt(wingStarXmlNode, "HitV", -1, false);
			starMGHitV = GameGlobal.GetXElementAttributeInt(wingStarXmlNode, "MGHitV", -1, false);
			starDodge = GameGlobal.GetXElementAttributeInt(wingStarXmlNode, "Dodge", -1, false);
			starMGDodgeV = GameGlobal.GetXElementAttributeInt(wingStarXmlNode, "MGDodgeV", -1, false);
			starMaxLifeV = GameGlobal.GetXElementAttributeInt(wingStarXmlNode, "MaxLifeV", -1, false);
		}
		// Base MinAttackV 120 plus star 30 gives 150, shown as the low end of the attack range.
		intTotalMinAttackV = baseMinAttackV + starMinAttackV;
		intTotalMaxAttackV = baseMaxAttackV + starMaxAttackV;
		intTotalMinMAttackV = baseMinMAttackV + starMinMAttackV;
		intTotalMaxMAttackV = baseMaxMAttackV + starMaxMAttackV;
		intTotalMinDefenseV = baseMinDefenseV + starMinDefenseV;
		intTotalMinMDefenseV = baseMinMDefenseV + starMinMDefenseV;
		intTotalMaxLifeV = baseMaxLifeV + starMaxLifeV;
		intTotalHitVV = baseHitV + starHitV;
		intTotalMGHitV = baseMGHitV + starMGHitV;
		intTotalDodgeV = baseDodge + starDodge;
		intTotalMGDodgeV = baseMGDodgeV + starMGDodgeV;
		WingProperData.MinAttackV = intTotalMinAttackV;
		WingProperData.MaxAttackV = intTotalMaxAttackV;
		WingProperData.MinMAttackV = intTotalMinMAttackV;
		WingProperData.MaxMAttackV = intTotalMaxMAttackV;
		WingProperData.MinDefenseV = intTotalMinDefenseV;
		WingProperData.MinMDefenseV = intTotalMinMDefenseV;
		WingProperData.HitV = intTotalHitVV;
		WingProperData.Dodge = intTotalDodgeV;
		WingProperData.MGHitV = intTotalMGHitV;
		WingProperData.MGDodgeV = intTotalMGDodgeV;
		WingProperData.MaxLifeV = intTotalMaxLifeV;
		WingProperData.intBasMaxLifeVPercent = intBasMaxLifeVPercent;
		WingProperData.intBasAddAttackInjurePercent = intBasAddAttackInjurePercent;
		int fightValue = 0;
		txt_FightValue.text = string.Format(GameGlobal.GetLang("战斗力：{0}"), fightValue);
		// Base occupations 0 and 2 list physical stats first and base occupation 1 lists magic
		// first; an advanced occupation counts as its base. Any other value leaves these five
		// rows as they were.
		if (occupation == 0 || occupation == 2)
		{
			wgongText.text = $"{GameGlobal.GetLang("物理攻击")}";
			wmingzhongText.text = $"{GameGlobal.GetLang("物理命中")}";
			wbaojiText.text = $"{GameGlobal.GetLang("物理暴击")}";
			mmingzhongText.text = $"{GameGlobal.GetLang("魔法命中")}";
			mbaojiText.text = $"{GameGlobal.GetLang("魔法暴击")}";
			wgongTextVal.text = $"{intTotalMinAttackV}-{intTotalMaxAttackV}";
			wmingzhongTextVal.text = $"{intTotalHitVV}";
			wbaojiTextVal.text = $"{intTotalDodgeV}";
			mmingzhongTextVal.text = $"{intTotalMGHitV}";
			mbaojiTextVal.text = $"{intTotalMGDodgeV}";
		}
		else if (occupation == 1)
		{
			wgongText.text = $"{GameGlobal.GetLang("魔法攻击")}";
			wmingzhongText.text = $"{GameGlobal.GetLang("魔法命中")}";
			wbaojiText.text = $"{GameGlobal.GetLang("魔法暴击")}";
			mmingzhongText.text = $"{GameGlobal.GetLang("物理命中")}";
			mbaojiText.text = $"{GameGlobal.GetLang("物理暴击")}";
			// This layout fills the same rows as the other branch, with the magic and physical
			// totals swapped.
			wgongTextVal.text = $"{intTotalMinMAttackV}-{intTotalMaxMAttackV}";
			wmingzhongTextVal.text = $"{intTotalMGHitV}";
			wbaojiTextVal.text = $"{intTotalMGDodgeV}";
			mmingzhongTextVal.text = $"{intTotalHitVV}";
			mbaojiTextVal.text = $"{intTotalDodgeV}";
		}
		// These five rows are filled the same way for every occupation.
		wdefence.text = $"{GameGlobal.GetLang("物理防御")}";
		mdefence.text = $"{GameGlobal.GetLang("魔法防御")}";
		life.text = $"{GameGlobal.GetLang("基础生命")}";
		lifePercent.text = $"{GameGlobal.GetLang("生命值")}";
		attackHurtPercent.text = $"{GameGlobal.GetLang("攻击伤害")}";
		wdefenceVal.text = $"{intTotalMinDefenseV}";
		mdefenceVal.text = $"{intTotalMinMDefenseV}";
		lifeVal.text = $"{intTotalMaxLifeV}";
		// Fractions are scaled to percent, so 0.25 shows as 25%; a missing attribute reads -1 and
		// shows as -100%.
		lifePercentVal.text = $"{intBasMaxLifeVPercent * 100.0}%";
		attackHurtPercentVal.text = $"{intBasAddAttackInjurePercent * 100.0}%";
		// The wear button appears only for tiers the player has reached: with WingID 3 it shows
		// for items 1 to 3 and is hidden for item 5.
		if (GameGlobal.Data.roleData.MyWingData.WingID >= SelectChiBangID)
		{
			peidaiBtn.gameObject.SetActive(true);
			SetPeiDaiBtn();
		}
		else
		{
			peidaiBtn.gameObject.SetActive(false);
		}
	}

	private XElement GetWingStarXmlNode(string id, string starid)
	{
		// Reads WingBegin_{occupation}.xml, finds the Wing element whose ID matches, then its Item
		// child whose Star matches; each missing step returns null.
		XElement gameResXml = GameGlobal.GetGameResXml($"Config/Wing/WingBegin_{occupation}.xml");
		if (gameResXml == null)
		{
			return null;
		}
		XElement xElement = GameGlobal.GetXElement(gameResXml, "Wing", "ID", id);
		if (xElement == null)
		{
			return null;
		}
		xElement = GameGlobal.GetXElement(xElement, "Item", "Star", starid);
		if (xElement == null)
		{
			return null;
		}
		return xElement;
	}

	/// <summary>
	/// After a tier-up, reselects the new tier and unlocks it. The dictionary must hold that
	/// WingID, or wingItem is null and IsOpen throws.
	/// </summary>
	public void JingJieChengGong()
	{
		WingItem wingItem;
		wingItemDic.TryGetValue(GameGlobal.Data.roleData.MyWingData.WingID, out wingItem);
		ClickItemEvent(wingItem);
		wingItem.IsOpen = true;
	}

	private void ShowChengBangType()
	{
		int wingID = GameGlobal.Data.roleData.MyWingData.WingID;
	}

	public void SetPeiDaiBtn()
	{
		// The label follows peidaiBtnCallback's branches, so the take-off label shows only when
		// the selected wing is the one worn; SelectWingItem must be non-null here.
		if (GameGlobal.Data.roleData.MyWingData.Using <= 0)
		{
			txt_peidai.text = GameGlobal.GetLang("佩戴");
		}
		else if (GameGlobal.Data.roleData.MyWingData.Using == SelectWingItem.WingID)
		{
			txt_peidai.text = GameGlobal.GetLang("卸下");
		}
		else
		{
			txt_peidai.text = GameGlobal.GetLang("佩戴");
		}
	}

	private void DragModel(PointerEventData eventdata)
	{
		// A 40-pixel move to the right gives an angle of -0.5 × 40 × 2 = -40 degrees about Y.
		Vector2 dragDelta = new Vector2(eventdata.position.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);
		// Storing the position makes each call rotate by the step since the last event, not since
		// the press.
		_dragStartPos = eventdata.position;
		// Multiplying on the left applies the turn in the parent's frame; oldRole must already be
		// loaded when drags arrive.
		oldRole.transform.localRotation = Quaternion.Euler(0f, -0.5f * dragDelta.x * 2f, 0f) * oldRole.transform.localRotation;
	}

	private void DragModelBegin(PointerEventData eventdata)
	{
		// Resets the reference point so the first drag step counts from the press position.
		_dragStartPos = eventdata.position;
	}

	private void ShowWingModel()
	{
		RoleData roleData = GameGlobal.Data.CurrentSession.roleData;
		if (oldRole == null)
		{
			// Old children are removed before the new model is built under _RolePoint.
			UIUtility.DestroyAllChild(_RolePoint);
			// The callback reads SelectWingItem when the model finishes loading, so it attaches
			// whichever wing is selected at that moment.
			GlobalMethod.CreatePlayer3dModel(roleData.Occupation, roleData.RoleSex, roleData.RoleName, _RolePoint, roleData.GoodsDataList, null, null, 150f, delegate(GameObject go)
			{
				oldRole = go;
				// Sets the starting facing to 180 degrees about Y, which the drag handlers then
				// rotate from.
				oldRole.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
				roleAnimCtl = oldRole.AddComponent<NPCDialogAnimCtl>();
				GlobalMethod.AddWingOnPlayer(oldRole, SelectWingItem.WingID, true);
			}, -1, NDKRoleSpore.AniControllerName.Skill);
		}
		else
		{
			GlobalMethod.AddWingOnPlayer(oldRole, SelectWingItem.WingID, true);
			// Resetting the angle drops any drag rotation when another wing is chosen.
			oldRole.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		}
	}
}
