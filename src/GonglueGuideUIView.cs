/*
 * Shows, for a goods ID, its icon and title plus a list of rows for the ways to obtain it. The
 * rows come from two static config dictionaries: ConfigCheatsList entries keyed by goods ID or by
 * the small codes 0–4, and ConfigCheats entries keyed by output way. OnEnter draws the icon, may
 * remap the ID through the gem-attribute table, then builds rows through SetWindowType and
 * SetGonglueItemInfo. Each row's button closes the view and runs the way's parsed action through
 * InitDPSelectedItem. GotoNpcScaleDir runs the same action without opening the view. The static
 * recordCount is set on enter and cleared when a row's action is taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using UnityEngine.Events;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using ProtoBuf;
using TeldeRia.Common.Manager;

public class GonglueGuideUIView : BaseView
{
	Button closeBtn;
	Text lblPrompt;
	Text lblHint;
	Transform listBox;
	/// <summary>
	/// Shared across instances. OnEnter sets it from the context, and the row and quick-buy buttons
	/// reset it to null.
	/// </summary>
	static object recordCount = null; 
	/// <summary>
	/// Static caches filled once while empty, and shared by instances and the static navigation
	/// methods.
	/// </summary>
	static Dictionary<int,NodeCheats> baodianPromptDict = new Dictionary<int, NodeCheats>();
	static Dictionary<int, NodeCheatsList> baodianlistDict = new Dictionary<int, NodeCheatsList>();
	public static object RecordCount
	{
		get { return recordCount; }
	}
	int GoodsID; //为了显示icon的配置的道具ID
	Image _ImgQualityBg;
	Image _ImgIcon;
	void Awake ()
	{
		closeBtn = transform.Find ("BlackBg/btn_close").GetComponent<Button> ();
		listBox = transform.Find ("Panel/Scroll View/Viewport/Content");
		lblPrompt = transform.Find ("Panel/PackItem/Name").GetComponent<Text> ();
		_ImgQualityBg  = transform.Find ("Panel/PackItem/QualityLine").GetComponent<Image>();
		_ImgIcon = transform.Find ("Panel/PackItem/Icon").GetComponent<Image>();
		LoadBaoDianList ();
		LoadGoodsList ();
		closeBtn.onClick.AddListener (CloseBtnCallBack);
	}
	/// <summary>
	/// 更新道具的icon
	/// </summary>
	/// <param name="goodsID">Goods identifier.</param>
	/// <param name="hasNum">Has number.</param>
	/// <param name="needNum">Need number.</param>
	private void UpdateIcon(int goodsID, int hasNum, int needNum){
		//如果道具大于1000，则认为该道具ID就是显示的道具ID的图片，否则需要设置默认的道具ID
		if (goodsID < 1000) {
			// IDs below 1000 are small codes swapped for an icon goods ID. Codes 1 and 4 map to
			// the same icon, and any other small code is logged and looked up unchanged.
			switch (goodsID) {
			case 0: //金币
				goodsID = 8003;
				break;
			case 1: //肉票
				goodsID = 8011;
				break;
			case 2: //绑定卷
				goodsID = 8013;
				break;
			case 3: //突破硬币
				goodsID = 8012;
				break;
			case 4: //宝石积分
				goodsID = 8011;
				break;
			default:
				Debug.LogError("not found id:" + goodsID);
				break;
			}
		}
		//更新背景及道具图片
		GoodNode goodNode = DataTableManager.Get<ConfigGoods> ().GetGoodsXmlNodeByID (goodsID);
		// If the goods node is missing, the quality line and icon keep whatever they showed
		// before.
		if (goodNode != null)
		{
			GlobalMethod.GetQualityLine (goodNode.QualityID, _ImgQualityBg);
			spriteLoaderExt.LoadSprite (this._ImgIcon, "goods", goodNode.IconCode, true);
		}
	}


	public override void OnEnter (BaseContext context)
	{
		base.OnEnter (context);
		GonglueGuideUIViewContent content = context as GonglueGuideUIViewContent;
		// Convert.ToInt32 accepts an int or a numeric string in goodId; other content throws.
		GoodsID = Convert.ToInt32(content.goodId);
		int hasNum = GlobalMethod.GetGoodsAllNumByID (GoodsID);
		UpdateIcon (GoodsID, hasNum, content.m_NeedNum);
		recordCount = content.recordCount;
		// The remap happens after UpdateIcon, so the icon uses the original ID while the list and
		// title use the remapped one.
		SpecialGoodId();
		SetWindowType (GoodsID);
		ResetScrollrect();
	}
	private void ResetScrollrect()
	{
		// Moves the content back to y = 0 so the list opens at its start.
		listBox.localPosition = new Vector3 (listBox.localPosition.x, 0f, listBox.localPosition.z);
	}
	/// <summary>
	/// 道具对应的ID的特殊处理2016/11/23
	/// 根据道具ID取道具属性表“道具ID”对应项 来得到对应的道具名和道具ID，并使用这个道具ID去获取npc位置
	/// </summary>
	private void SpecialGoodId(){
		GemattributeNode node = DataTableManager.Get<ConfigGemattribute> ().GetNode (GoodsID);
		if (node != null) {
			// The remap always takes the level-0 goods ID of the gem's SubType.
			GoodsID = DataTableManager.Get<ConfigGemattribute> ().GetGoodIdBySubType (node.SubType, 0); //默认取0级数据的配置
		}
	}
	void LoadBaoDianList ()
	{
		//表是静态加载的，只需要初始化时加载一次
		if (baodianPromptDict == null || baodianPromptDict.Count <= 0) {
			baodianPromptDict = DataTableManager.Get <ConfigCheats> ().GetBaoDianList ();
		}
	}
	void LoadGoodsList ()
	{
		if (baodianlistDict == null || baodianlistDict.Count <= 0) {
			baodianlistDict = DataTableManager.Get<ConfigCheatsList> ().GetGoodsList ();
		}
	}
	void CloseBtnCallBack ()
	{
		GlobalMethod.PlayUISound ("ui_8","ui");
		lblPrompt.text = string.Empty;
		// Rows are destroyed here on close, not when the view re-enters.
		UIUtility.DestroyAllChild (listBox);
		// QuickLiquidView is closed together with this view whenever it is open.
		if (UISystem.IsUIOpen (UIType.QuickLiquidView,true)) {
			UISystem.Pop (UIType.QuickLiquidView,true);
		}
		if (UISystem.IsUIOpen (UIType.GonglueGuideUIView,true)) {
			UISystem.Pop (UIType.GonglueGuideUIView,true);
		}
	}
	/// <summary>
	/// Pops each of nine specific views that is open. It runs before a type-1 action so the
	/// destination is not hidden behind them.
	/// </summary>
	private static void OnGoCloseWindow(){
		if (UISystem.IsUIOpen (UIType.QuickLiquidView, true)) {
			UISystem.Pop (UIType.QuickLiquidView, true);
		}
		if (UISystem.IsUIOpen (UIType.RoleInfoView, true)) {
			UISystem.Pop (UIType.RoleInfoView, true);
		}
		if (UISystem.IsUIOpen (UIType.AutoUserDrugsUIView, true)) {
			UISystem.Pop (UIType.AutoUserDrugsUIView, true);
		}
		if (UISystem.IsUIOpen (UIType.GonglueGuideUIView, true)) {
			UISystem.Pop (UIType.GonglueGuideUIView, true);
		}
		if (UISystem.IsUIOpen (UIType.SkillView, true)) {
			UISystem.Pop (UIType.SkillView, true);
		}
		if (UISystem.IsUIOpen (UIType.SkillUnderstandView, true)) {
			UISystem.Pop (UIType.SkillUnderstandView, true);
		}
		if (UISystem.IsUIOpen (UIType.FreightTaskUIView, true)) {
			UISystem.Pop (UIType.FreightTaskUIView, true);
		}
		if (UISystem.IsUIOpen (UIType.PetMainView, true)) {
			UISystem.Pop (UIType.PetMainView, true);
		}
		if (UISystem.IsUIOpen (UIType.Smithy, true)) {
			UISystem.Pop (UIType.Smithy, true);
		}
	}
	static bool ParseBtnAction (int key, out string desc, out int actionType, out string action)
	{
		// If the key is missing, the method returns false with desc and action empty and
		// actionType -1. Otherwise it returns the condition result, with desc and the action
		// filled from the node.
		NodeCheats data = null;
		bool isCanCome = false;
		desc = string.Empty;
		actionType = -1;
		action = string.Empty;
		if (baodianPromptDict.TryGetValue (key, out data)) {
			isCanCome = GlobalMethod.ConditionCheck (data, out desc);
			actionType = GlobalMethod.ParseAction (data, out action);
		}
		return isCanCome;
	}
	
	static void InitDPSelectedItem (int actionType, string actionValue, int onlyId = 0, int goodid = 0)
	{
		// Type 0 parses actionValue as one int and passes onlyId through. Type 1 needs exactly
		// "k,l", and l replaces onlyId. Other types, or a type-1 value without exactly two parts,
		// do nothing.
		switch (actionType) {
		case 0:
			{
				GlobalMethod.ProcessGuideRequest (actionType, int.Parse (actionValue), onlyId, goodid);
			}
			break;
		case 1:
			{
				string[] so = actionValue.Split (',');
				if (so.Length == 2) {
					OnGoCloseWindow();
					int k = int.Parse (so [0]);
					int l = int.Parse (so [1]);
					GlobalMethod.ProcessGuideRequest (actionType, k, l, goodid);
				}
			}
			break;
		}
	}

	/// <summary>
	/// 设置不同强化类型的窗口内容
	/// </summary>
	/// <param name="type">Type.</param>
	public void SetWindowType (int type)
	{
		//从表获取该窗口类型的对应的配置
		NodeCheatsList xml = null;
		// Only the small codes 0–4 have entries here; any other ID below 1000 leaves xml null and
		// shows nothing.
		if (type < 1000)
		{
			switch (type)
			{
			case 0: 
				baodianlistDict.TryGetValue(0,out xml);
				break;
			case 1:
				baodianlistDict.TryGetValue(1,out xml);
				break;
			case 2:
				baodianlistDict.TryGetValue(2,out xml);
				break;
			case 3:
				baodianlistDict.TryGetValue(3,out xml);
				break;
			case 4:
				baodianlistDict.TryGetValue(4,out xml);
				break;
			}

			if (xml != null)
			{
				//设置提示语
				string body = GameGlobal.GetLang (xml.Goodsname);
				lblPrompt.text = body;
				// OutputID has the form "way,index|way,index". For "3,5|7,1", rows are built for
				// way 3 with index 5 and way 7 with index 1, and an entry where either part parses
				// to 0 is logged and skipped.
				string[] itemStr = xml.OutputID.Split ('|');
				for (int i = 0; i < itemStr.Length; i++)
				{
					string id = itemStr [i].Split (',') [0];
					string itemIndex = itemStr [i].Split (',') [1];
					int idon = 0;
					int.TryParse (id, out idon);
					int idonIndex = 0;
					int.TryParse (itemIndex, out idonIndex);
					if (idon == 0 || idonIndex == 0) {
						Debug.LogError ("GonglueGuideUIView---" + itemStr[i]);
						continue;
					}
					SetGonglueItemInfo (idon, idonIndex, type);
				}
			}
		}
		else
		{
			//从XML中获取对应类型的数据项，包括提示语，icon，来源列表
			baodianlistDict.TryGetValue(type, out xml);
			if (xml == null)
			{
				// On a missing entry the hint is shown and the prompt and list are left as they
				// were.
				HintMsgView.Hint("cheat.xml表格没配");
				return;
			}
			int goodsid = xml.Goodsicon;
			GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsid);
			int shortcut = xml.shortcut;
			// The title is wrapped in a rich-text color tag built from the goods' GoodsColor.
			string lblbody= "<color=#" + node.GoodsColor + ">" + GameGlobal.GetLang(node.Title) + "</color>";
			lblPrompt.text = lblbody;
			string[] itemStr = xml.OutputID.Split('|');
			UIUtility.DestroyAllChild(listBox);
			// The quick-buy row, when enabled, is added before the output-way rows, so it appears
			// first.
			if (shortcut == 1) //如果有可以快捷购买
			{
				SetQuickWayInfo(xml);
			}
			for (int i = 0; i < itemStr.Length; i++)
			{
				string id = itemStr[i].Split(',')[0];
				string itemIndex = itemStr[i].Split(',')[1];
				int idon = 0;
				int.TryParse(id, out idon);
				int idonIndex = 0;
				int.TryParse(itemIndex, out idonIndex);
				if (idon == 0 || idonIndex == 0)
				{
					Debug.LogError("GonglueGuideUIView---" + itemStr[i]);
					continue;
				}
				// The displayed goods ID (type) is what reaches the action as its goodid.
				SetGonglueItemInfo(idon, idonIndex,type);
			}
		}
	}
	//xml文件中的outPut项和action解析出方法
	public void SetGonglueItemInfo (int outPutWay, int OnlyGoodid, int Goodid)
	{
		NodeCheats data = null;
		// Ways missing from baodianPromptDict produce no row at all.
		if (baodianPromptDict.TryGetValue (outPutWay, out data)) {
			GonglueGuideItem cell = GlobalMethod.NEW<GonglueGuideItem>(null);
			cell.transform.SetParent (listBox);
			cell.transform.localPosition = Vector3.zero;
			cell.transform.localScale = Vector3.one;
			cell.Name = GameGlobal.GetLang (data.Name);
			
			string desc = string.Empty;
			string action = string.Empty;
			int actionType = -1;
			bool iscan = ParseBtnAction (outPutWay, out desc, out actionType, out action);
			// The button shows only when the way's condition currently passes.
			cell.gotoBtn.gameObject.SetActive (iscan);
			String lang = data.ShortcutButton;
			cell.gotoText.text = GameGlobal.GetLang (lang);
			// The lambda captures iscan, desc and the action as they were when the row was built,
			// so nothing is rechecked on click. The click closes the view, publishes the
			// pet-window close event, then runs the action and clears recordCount.
			cell.gotoBtn.onClick.AddListener (delegate {
				GlobalMethod.PlayUISound("ui_5","ui");
				CloseBtnCallBack ();
				LogicEvnetSystem.Publish (LogicEventType.EVE_ClosePetWindow, null);
				if (!iscan) {
					cell.gotoText.text = desc;
				} else {
					InitDPSelectedItem (actionType, action, OnlyGoodid, Goodid);
				}
				recordCount = null;
			});
		}
	}
	/// <summary>
	/// 供道具材料不足时  点击 立即前往 按钮时调用 前往npc
	/// </summary>
	/// <returns><c>true</c> 成功，<c>false</c>失败.</returns>
	/// <param name="goodsID">材料ID </param>
	/// <param name="type">传入0</param>
	public static bool GotoNpcScaleDir (int goodsID, int type)
	{
		// A static entry point can run before any instance's Awake, so it loads both caches
		// itself.
		if (baodianlistDict == null || baodianlistDict.Count <= 0) {
			baodianlistDict = DataTableManager.Get<ConfigCheatsList> ().GetGoodsList ();
		}
		if (baodianPromptDict == null || baodianPromptDict.Count <= 0) {
			baodianPromptDict = DataTableManager.Get <ConfigCheats> ().GetBaoDianList ();
		}
		NodeCheatsList node = null;
		baodianlistDict.TryGetValue(goodsID, out node);
		if (node == null) {
			NKDebugTool.LogError ("not found in CheatsList.xml id" + goodsID);
			return false;
		}
		string[] itemStr = node.OutputID.Split ('|');
		for (int i = 0; i < itemStr.Length; i++) {
			int outputID = int.Parse(itemStr[i].Split (',') [0]);
			// Only entries whose way equals type are considered. The first one whose condition
			// passes runs its action and returns true, and otherwise the result is false. Unlike
			// SetWindowType, int.Parse here throws on a malformed entry.
			if (outputID == type) {
				int outIndex = int.Parse (itemStr [i].Split (',') [1]);
				string desc = string.Empty;
				string action = string.Empty;
				int actionType = -1;
				bool can = ParseBtnAction (outputID, out desc, out actionType, out action);
				if (can) {
					InitDPSelectedItem (actionType, action, outIndex, goodsID);
					return true;
				}
			}
		}
		return false;
	}
	public static void GotoNpcScale (int actionType, string actionValue, int onlyId = 0, int goodid = 0)
	{
		// Public wrapper that runs an already parsed action directly.
		InitDPSelectedItem (actionType, actionValue, onlyId, goodid);
	}
/// <summary>
/// 设置快捷购买的内容
/// </summary>
/// <param name="xml">xml.</param>
public void SetQuickWayInfo(NodeCheatsList xml)
{
	string shortcut1 = xml.shortcut1;
	string[] o = shortcut1.Split ('|');
	foreach (string str in o) {
		// If any shortcut1 entry's first field is 801 while the role's Faction is 0 or less, no
		// quick-buy row is added.
		if (int.Parse (str.Split (',')[0]) == 801 && GameGlobal.Data.roleData.Faction <= 0) {
			return;
		}
	}
	GonglueGuideItem cell = GlobalMethod.NEW<GonglueGuideItem>(null);
	cell.transform.SetParent(listBox);
	cell.transform.localPosition = Vector3.zero;
	cell.transform.localScale = Vector3.one;
	cell.Name = GameGlobal.GetLang("快捷购买");
	// The recommend label is switched on only for this row.
	cell.txt_tuijian.gameObject.SetActive (true);
	// The raw shortcut1 string is passed unparsed to QuickPurchaseContent after this view closes.
	cell.gotoBtn.onClick.AddListener(delegate {
		CloseBtnCallBack();
		UISystem.Push(new QuickPurchaseContent(shortcut1));
		recordCount = null;
	});
	
}
}
