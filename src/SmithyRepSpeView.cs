/*
 * Runs the equipment refining screen: current entries and their score on the left, newly rolled
 * candidate entries and their score in the middle, and the material or diamond cost on the right.
 * AddEquip rebuilds all three from curGoodsData, called either from OnEnter or, when ISAddEquip is
 * clear, from OnEnable. The refine button sends EquipRenascence after at most one confirmation,
 * and the replace button sends EquipSubstitute. Their results arrive as logic events that rebuild
 * either the candidate list and cost, or the whole screen. While the diamond panel shows, Update
 * polls the market price so priceGot can price the missing material. Two compare buttons fill
 * lstCompare for EquipScoreContext.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using UIFramework;

using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;

public class SmithyRepSpeView : BaseView
{
	private Button btn_close;

    private PackItem packItem;

    private ScrollRect scl_old;
    private ScrollRect scl_new;
    private Text txt_scoreOld;
    private Text txt_scoreNew;
    private Button btn_compare;
    private GameObject obj_baseCompare;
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

    public GoodsData curGoodsData = null;
    /// <summary>
    /// Set by AddEquip and cleared by OnExit, so OnEnable and OnEnter do not both rebuild the same
    /// equipment.
    /// </summary>
    private bool ISAddEquip = false;
    private int matGoodsId = 0;
    /// <summary>
    /// Units still missing for the chosen material, or 0 when the bag holds enough; this drives the
    /// diamond panel and its price.
    /// </summary>
    private int matLackNum = 0;
    /// <summary>
    /// Scores of the current and candidate entries; a higher candidate score triggers a
    /// confirmation before refining again.
    /// </summary>
    private int zdlOld = 0;
    private int zdlNew = 0;
    /// <summary>
    /// Whether candidates exist; it is applied to the replace button only when a row animation
    /// finishes. It keeps its old value when the goods have no candidate list.
    /// </summary>
    private bool btnRplIsInter = false;

    /// <summary>
    /// Starts just under the 15 second poll interval, so the first price request goes out about a
    /// tenth of a second after the diamond panel appears.
    /// </summary>
    private float priceUpdateTimePassed = 14.9f;

    /// <summary>
    /// Indexed by the refine reply's ret code; code 5 gets a recharge dialog instead of its text.
    /// </summary>
    string[] RenascenceErr = {
			"",
			"洗炼成功",
			"未找到洗炼道具配置",
			"在背包里没有找到要洗炼的道具",
			"消耗物品不正确",
			"消耗不足",
	};
    string[] SubstituteErr = {
			"",
			"替换成功",
			"没有找到的物品",
			"没有替换属性",
	};
    //属性比对的列表
    List<string> lstCompare = new List<string>();

    void Awake()
    {
        this.btn_close = this.transform.Find("bg/btn_close").GetComponent<Button>();
        this.packItem = PackItem.CreateSmithyIcon(this.transform.Find("bg/bg_full/right/packItem"), PackItemType.SmithyCostL);

        this.scl_old = this.transform.Find("bg/bg_full/left/scl_old").GetComponent<ScrollRect>();
        this.scl_new = this.transform.Find("bg/bg_full/middle/scl_new").GetComponent<ScrollRect>();
        this.txt_scoreOld = this.transform.Find("bg/bg_full/left/txt_scoreOld").GetComponent<Text>();
        this.txt_scoreNew = this.transform.Find("bg/bg_full/middle/txt_scoreNew").GetComponent<Text>();
        this.btn_compare = this.transform.Find("bg/bg_full/middle/btn_compare").GetComponent<Button>();
        this.obj_baseCompare = this.transform.Find("bg/bg_full/middle/scl_new/obj_baseCompare").gameObject;
        this.txt_baseCompare = this.transform.Find("bg/bg_full/middle/scl_new/obj_baseCompare/txt_baseCompare").GetComponent<Text>();
        this.btn_baseCompare = this.transform.Find("bg/bg_full/middle/scl_new/obj_baseCompare/btn_baseCompare").GetComponent<Button>();

        this.btn_do = this.transform.Find("bg/btn_do").GetComponent<Button>();
        this.btn_replace = this.transform.Find("bg/btn_replace").GetComponent<Button>();
        
        this.cryif_DiamondNeed = this.transform.Find("bg/bg_full/right/obj_costMoney/cryif_DiamondNeed").GetComponent<CurrencyInfo>();
        this.cryif_DiamondHave = this.transform.Find("bg/bg_full/right/obj_costMoney/cryif_DiamondHave").GetComponent<CurrencyInfo>();
        this.cryif_MoneyNeed = this.transform.Find("bg/bg_full/right/cryif_MoneyNeed").GetComponent<CurrencyInfo>();
        this.cryif_MoneyHave = this.transform.Find("bg/bg_full/right/cryif_MoneyHave").GetComponent<CurrencyInfo>();
        this.obj_costMoney = this.transform.Find("bg/bg_full/right/obj_costMoney").gameObject;
        this.obj_costGoods = this.transform.Find("bg/bg_full/right/obj_costGoods").gameObject;
        this.packItem_cost = PackItem.CreateSmithyIcon(this.transform.Find("bg/bg_full/right/obj_costGoods/packItem_cost"), PackItemType.SmithyCostS);
        this.tgl_useMoney = this.transform.Find("bg/bg_full/right/tgl_useMoney").GetComponent<Toggle>();

        this.prefabRepSpeItem = this.transform.Find("prefabRepSpeItem").gameObject;

        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("bg/bg_full/middle/btn_compare").GetComponent<Image>(), "smithy", "n_BI");
    }

    public override void StartEx()
    {
        base.StartEx();
        this.btn_close.onClick.AddListener(this.btnCloseCallBack);
        this.btn_do.onClick.AddListener(this.btnDoCallback);
        this.btn_replace.onClick.AddListener(this.btnReplaceCallback);
        // Switching the toggle re-decides which cost panel is visible.
        this.tgl_useMoney.onValueChanged.AddListener((b) =>
        {
            GlobalMethod.PlayUISound("ui_10", "ui");
            this.UpdateCostUse();
        });

        this.btn_compare.onClick.AddListener(this.btnCompareCallback);
        this.btn_baseCompare.onClick.AddListener(this.btnBaseCompareCallback);

        // The close sound plays on press rather than on click.
        EventTriggerListener.Get(this.btn_close.gameObject).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        //锻造数据的获取
        MonoEventManager.Subscribe<int, int, int>(this.gameObject, "priceGot", "RequireServerPrice", this.priceGot);
        // Refine and replace results arrive as logic events rather than as raw server messages.
        MonoEventManager.Subscribe<EquipProAgileRenascence>(this.gameObject, LogicEventName.EVE_PropertyEquipRenascene,
            LogicEventName.GROUP_UI, this.OnPropertyEquipRenascene);
        MonoEventManager.Subscribe(this.gameObject, LogicEventName.EVE_PropertyEquipSubstitute,
            LogicEventName.GROUP_UI, this.OnPropertyEquipSubstitute);
        MonoEventManager.AddServerMsgListener(this.gameObject, 1200, this.showServerCompare);   //属性比对
    }

    /// <summary>
    /// Rebuilds when the view is re-enabled with goods still held but the guard cleared; after
    /// OnExit, curGoodsData is null and nothing happens.
    /// </summary>
    private void OnEnable()
    {
        if (!ISAddEquip && curGoodsData != null)
            AddEquip(curGoodsData);
    }

    private void onDisable()
    {
        this.ISAddEquip = false;
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        this.ISAddEquip = false;
        // Dropping the goods makes the next opening depend on the context passed to OnEnter.
        this.curGoodsData = null;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Expects a SmithyRepSpeContext; with any other context the as cast yields null and
        // reading goodsData throws.
        if (!this.ISAddEquip)
            AddEquip((context as SmithyRepSpeContext).goodsData);

    }

    void AddEquip(GoodsData gd)
    {
        this.ISAddEquip = true;
		// When goods were already shown, as after a replace, the new data is published as changed
		// before it is stored and redrawn.
		if (this.curGoodsData != null)
			TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.EVE_PackItemDataChange, new object[]{ gd });
        this.curGoodsData = gd;
		this.packItem.GoodInfo = this.curGoodsData;
        this.AddCailiao(this.curGoodsData);
        this.AddXilianOldPropsList(this.curGoodsData);
        this.AddXilianNewPropsList(this.curGoodsData);
    }

    void btnCloseCallBack()
    {
        UISystem.Pop(UIType.SmithyRepSpe);
    }

    //锻造
    public void AddCailiao(GoodsData gd)
    {
        GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
        if (gn == null)
            return;

        //当前装备强化等级
        int curLevel = EquipTipsView.GetGoodCurLevel(gd, gn);
        //洗炼消耗表
        ConsumeAgileNode cn = DataTableManager.Get<ConfigConsumeAgile>().GetAgileNode(gn.QualityID, curLevel);
        // Unknown goods, or a missing or too short cost row, return before matGoodsId or the cost
        // panel change.
        if (cn == null || cn.ItemAgiles == null || cn.ItemAgiles.Length < 2)
            return;

        int itemAgile_Count = cn.ItemAgiles.Length;
        int costMatGoodsId = cn.ItemAgiles[itemAgile_Count - 2];
        int matNeedCount = cn.ItemAgiles[itemAgile_Count - 1];
        for (int i = 0; i < (itemAgile_Count - 1); i += 2)
        {
            int goodID = cn.ItemAgiles[i];		//配置的材料ID
            int goodsCount = cn.ItemAgiles[i + 1];		//配置的数量
            int totalCount = GameGlobal.GetTotalGoodsCountByID(goodID); //玩家拥有的数量
            if (totalCount >= goodsCount)
            {
                costMatGoodsId = goodID;
                matNeedCount = goodsCount;
                break;
            }
        }
        // Stored even when not positive; in that case the cost icon keeps its previous goods.
        this.matGoodsId = costMatGoodsId;
        GoodsData goodsData;
        if (costMatGoodsId > 0)
        {
            goodsData = GameGlobal.GetDummyGoodsData(costMatGoodsId);
            this.packItem_cost.GoodInfo = goodsData;
            this.packItem_cost.SetSmithyCount(matNeedCount, ReCalcCost);
        }
        int curMatCount = GameGlobal.GetTotalGoodsCountByID(matGoodsId);
		if (curMatCount < matNeedCount)
		{
			this.matLackNum = matNeedCount - curMatCount;
		}
		else
		{
			this.matLackNum = 0;
		}

        // Both money widgets use the same currency setting from the cost row.
        string typestring = cn.Money;
        this.cryif_MoneyNeed.SetTypeAndIfCost(typestring);
        this.cryif_MoneyHave.SetTypeAndIfCost(typestring);

        this.UpdateCostUse();
    }

	/// <summary>
	/// Recomputes the shortfall for a count passed in by the cost item, then refreshes the panel
	/// choice.
	/// </summary>
	private void ReCalcCost(int need)
	{
		int curMatCount = GameGlobal.GetTotalGoodsCountByID(matGoodsId);
		if(curMatCount < need)
		{
			matLackNum = need - curMatCount;
		}
		else
		{
			matLackNum = 0;
        }
        UpdateCostUse();
	}

    /// <summary>
    /// Runs only while the diamond panel is active. Elapsed time grows by frame time, and a price
    /// request goes out once it reaches 15 seconds.
    /// </summary>
    private void Update()
    {
        if (this.obj_costMoney.activeSelf)
        {
            if (priceUpdateTimePassed >= 15f)
            {
                // Market type 1 here matches the only type that priceGot accepts.
                GameNetworkManager.RequireForgeMatPrice(1, this.matGoodsId);
                priceUpdateTimePassed = 0f;
            }
            else
                priceUpdateTimePassed += Time.deltaTime;
        }
    }

    /// <summary>
    /// Ignores replies for other goods or market types. The diamond need is shortfall times unit
    /// price, e.g. 3 missing at 20 each shows 60.
    /// </summary>
    void priceGot(int goodsid, int price, int markettype)
    {
        if (goodsid == this.matGoodsId && markettype == 1)
        {
            cryif_DiamondNeed.SetCount(this.matLackNum * price);
        }
    }

    private void UpdateCostUse()
    {
        // Diamonds are used only when material is short and the toggle is on; otherwise the
        // material panel shows even with the toggle on.
        if (matLackNum > 0 && tgl_useMoney.isOn)
        {
            obj_costGoods.SetActive(false);
            obj_costMoney.SetActive(true);
            // Resetting near the interval requests a fresh price almost immediately after
            // switching to diamonds.
            priceUpdateTimePassed = 14.9f;
        }
        else
        {
            obj_costGoods.SetActive(true);
            obj_costMoney.SetActive(false);
        }
    }
    /// <summary>
    /// 洗炼当前属性 老属性
    /// </summary>
    /// <param name="gd"></param>
    void AddXilianOldPropsList(GoodsData gd)
    {
        this.scl_old.content.transform.DestroyChildren();
        txt_scoreOld.text = string.Empty;
        int count = 0;
        if (gd.EpicPro != null && gd.EpicPro.online != null)
        {
            AddXilianPropsList(this.scl_old.content.transform, gd.EpicPro.online.Values);
            count = gd.EpicPro.online.Count;
        }
        // With no current entries the score is 0, without asking EquipScoreMgr.
        zdlOld = count <= 0 ? 0 : EquipScoreMgr.Share.GetEquipScore(gd);
        txt_scoreOld.text = string.Format(GameGlobal.GetLang("评分: {0}"), zdlOld);
    }
    /// <summary>
    /// 洗炼后的属性 新属性
    /// </summary>
    /// <param name="gd"></param>
    void AddXilianNewPropsList(GoodsData gd)
    {
        this.scl_new.content.transform.DestroyChildren();
        txt_scoreNew.text = string.Empty;
        int count = 0;
        // Stays disabled until a row animation finishes and re-enables it from btnRplIsInter.
        btn_replace.interactable = false;
        if (gd.EpicPro != null && gd.EpicPro.substitute != null)
        {
            count = gd.EpicPro.substitute.Count;
            btnRplIsInter = count > 0;
            AddXilianPropsList(this.scl_new.content.transform, gd.EpicPro.substitute);
        }
        // The true argument is passed for the candidate score.
        zdlNew = count <= 0 ? 0 : EquipScoreMgr.Share.GetEquipScore(gd, true);
        txt_scoreNew.text = string.Format(GameGlobal.GetLang("评分: {0}"), zdlNew);
        setCompareBtns(gd);
    }
    /// <summary>
    /// Compares an estimate of extra base stats before and after replacement. Each estimate is the
    /// configured effect for the quality and entry count, plus half of each of three special
    /// values; current entries give the old estimate and candidates the new one. A lower estimate
    /// shows red text, a higher one green, and an equal one hides the hint. Values are read from
    /// curGoodsData, which every shown caller passes as gd.
    /// </summary>
    private void setCompareBtns(GoodsData gd)
    {
        if (gd == null)
        {
            btn_compare.gameObject.SetActive(false);
            obj_baseCompare.SetActive(false);
        }
        else if (gd.EpicPro == null || gd.EpicPro.online == null || gd.EpicPro.substitute == null)
        {
            btn_compare.gameObject.SetActive(false);
            obj_baseCompare.SetActive(false);
        }
        else
        {
            int count_old = curGoodsData.EpicPro.online.Count;
            int count_new = curGoodsData.EpicPro.substitute.Count;

            float oldExtraBasePro = DataTableManager.Get<ConfigExtraAgileEffect>().GetExtraAgileEffect(curGoodsData.Quality, count_old);
            oldExtraBasePro += GlobalMethod.JuabeSpecialPro(curGoodsData, 45) * 0.5f;
            oldExtraBasePro += GlobalMethod.JuabeSpecialPro(curGoodsData, 54) * 0.5f;
            oldExtraBasePro += GlobalMethod.JuabeSpecialPro(curGoodsData, 55) * 0.5f;

            float newExtraBasePro = DataTableManager.Get<ConfigExtraAgileEffect>().GetExtraAgileEffect(curGoodsData.Quality, count_new);
            newExtraBasePro += GlobalMethod.JuabeSpecialProSub(curGoodsData, 45) * 0.5f;
            newExtraBasePro += GlobalMethod.JuabeSpecialProSub(curGoodsData, 54) * 0.5f;
            newExtraBasePro += GlobalMethod.JuabeSpecialProSub(curGoodsData, 55) * 0.5f;

            // The server compare button shows only when candidates exist.
            btn_compare.gameObject.SetActive(count_new > 0);

            if (oldExtraBasePro > newExtraBasePro)
            {
                obj_baseCompare.SetActive(true);
                txt_baseCompare.text = GameGlobal.GetLang("基础属性降低");
                txt_baseCompare.ChangeTextColor("ed4343");
            }
            else if (oldExtraBasePro < newExtraBasePro)
            {
                obj_baseCompare.SetActive(true);
                txt_baseCompare.text = GameGlobal.GetLang("基础属性提升");
                txt_baseCompare.ChangeTextColor("1df26d");
            }
            else
            {
                obj_baseCompare.SetActive(false);
            }
        }
    }

    /// <summary>
    /// btn_do is locked first and unlocked from each row's animation callback, along with the
    /// replace button, so both stay locked while rows animate in. delayCount staggers the rows and
    /// counts only rows that have text.
    /// </summary>
    private void AddXilianPropsList(Transform tr, IEnumerable<EquipProAgile> propList, int site = 2)//site 0随机1锁定2全部
    {
        if (propList == null)
            return;
        SmithyRepSpeItem srsItem;
        StringBuilder sbstr = new StringBuilder();
        int delayCount = 0;
        btn_do.interactable = false;
        foreach (EquipProAgile tempPro in propList)
        {
            if (site != 2 && tempPro.site != site)
                continue;
            // The text colour comes from the viewed equipment, not from the entry.
            GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(curGoodsData.GoodsID);
            string str = GlobalMethod.GetProStr(tempPro.vale, sbstr, gn.GoodsColor, false);
            if (!string.IsNullOrEmpty(str))
            {
                srsItem = Instantiate(this.prefabRepSpeItem).AddComponent<SmithyRepSpeItem>();
                srsItem.gameObject.SetActive(true);
                srsItem.Word = str;
                srsItem.transform.SetParent(tr);
                srsItem.transform.localScale = Vector3.one;
                srsItem.transform.localPosition = Vector3.zero;
                GlobalMethod.PlayUIAnim(srsItem.gameObject, delayCount, UIMoveType.leftToRight, 20, delegate ()
                {
                    btn_do.interactable = true;
                    btn_replace.interactable = btnRplIsInter;
                });
                ++delayCount;
            }
        }
    }

    /// <summary>
    /// Checks run in order: material missing without the diamond toggle, then too little gold, then
    /// missing goods. After that, at most one confirmation is shown: the first match among a
    /// valuable candidate entry, 7 or more candidates, or a candidate score above the current one.
    /// Otherwise the request goes straight out.
    /// </summary>
    void btnDoCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (!this.tgl_useMoney.isOn && this.matLackNum > 0)
        {
            GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(this.matGoodsId);
            if (gn != null)
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}数量不足，可勾选右侧自动商城购买"), GameGlobal.GetLang(gn.Title)));
            return;
        }
        else if (GameGlobal.Data.roleData.YinLiang < this.cryif_MoneyNeed.count)
        {
            HintMsgView.Hint(GameGlobal.GetLang("金币数量不足"));
            return;
        }
        if (this.curGoodsData == null)
            return;

        if (this.curGoodsData.EpicPro != null && this.curGoodsData.EpicPro.substitute != null && this.curGoodsData.EpicPro.substitute.Count > 0 && this.haveGoodProp(this.curGoodsData.EpicPro.substitute))
        {
            string text = GameGlobal.GetLang("已洗出较好属性，确定继续洗炼？");
            string[] arr = { GameGlobal.GetLang("继续"), GameGlobal.GetLang("取消") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), text, arr, delegate (int i)
            {
                // Only callback value 1 sends the refine request.
                if (i == 1)
                {
                    GameNetworkManager.EquipRenascence(this.curGoodsData.Id, this.matGoodsId, !tgl_useMoney.isOn ? 0 : 1); // 0金币 1钻石
                }
            });
            return;
        }

        //如果续练的属性条数大于等于7，提示是否继续
        if (this.curGoodsData.EpicPro != null && this.curGoodsData.EpicPro.substitute != null && this.curGoodsData.EpicPro.substitute.Count >= 7)
        {
            string text = string.Format(GameGlobal.GetLang("您的装备已洗练出{0}条词条，继续洗练将重新生成，是否继续？"), this.curGoodsData.EpicPro.substitute.Count);
            string[] arr = { GameGlobal.GetLang("继续"), GameGlobal.GetLang("取消") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), text, arr, delegate (int i)
            {
                if (i == 1)
                {
                    GameNetworkManager.EquipRenascence(this.curGoodsData.Id, this.matGoodsId, !tgl_useMoney.isOn ? 0 : 1); // 0金币 1钻石
                }
            });
            return;
        }

        if (this.curGoodsData.EpicPro != null && this.curGoodsData.EpicPro.substitute != null && this.curGoodsData.EpicPro.substitute.Count > 0 && this.zdlNew > this.zdlOld)
        {
            string text = GameGlobal.GetLang("新生成的属性评分大于老属性，继续洗练将重新生成，是否继续？");
            string[] arr = { GameGlobal.GetLang("继续"), GameGlobal.GetLang("取消") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), text, arr, delegate (int i)
            {
                if (i == 1)
                {
                    GameNetworkManager.EquipRenascence(this.curGoodsData.Id, this.matGoodsId, !tgl_useMoney.isOn ? 0 : 1); // 0金币 1钻石
                }
            });
            return;
        }

        GameNetworkManager.EquipRenascence(this.curGoodsData.Id, this.matGoodsId, !tgl_useMoney.isOn ? 0 : 1); // 0金币 1钻石
    }

    /// <summary>
    /// The result comes back as EVE_PropertyEquipSubstitute, which rebuilds the whole screen.
    /// </summary>
    void btnReplaceCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        GameNetworkManager.EquipSubstitute(this.curGoodsData.Id);
    }

    void btnCompareCallback()
    {
        // Only equipped goods (Using 1) can be compared; the server reply is handled by
        // showServerCompare.
        if (this.curGoodsData.Using != 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("只能比较穿在身上的装备"));
            return;
        }
        GameNetworkManager.CompareEquipSocre(curGoodsData.Id);
    }

    /// <summary>
    /// For each base property, estimates the new value as effectID percent of the extra effect. The
    /// extra effect comes from the candidate count plus half of three special candidate values.
    /// Both values are truncated to int, and only changes are listed, as name|old|new|Up or Down.
    /// Example: effectID 150 and extra 40 give 60; against a base of 55 the line is name|55|60|Up.
    /// The score view opens only when some value changes.
    /// </summary>
    void btnBaseCompareCallback()
    {
        GoodsData srcEq = curGoodsData;
        if (srcEq == null || srcEq.EpicPro == null || srcEq.EpicPro.online == null || srcEq.EpicPro.substitute == null)
            return;

        int count = srcEq.EpicPro.substitute.Count;

        // Cleared so earlier comparisons, local or from the server, do not carry over.
        lstCompare.Clear();
        foreach (int pid in srcEq.newBaseProperty.baseProperty.Keys)
        {
            float basePro = srcEq.newBaseProperty.baseProperty[pid].vale;

            float extraBasePro = DataTableManager.Get<ConfigExtraAgileEffect>().GetExtraAgileEffect(srcEq.Quality, count);
            extraBasePro += GlobalMethod.JuabeSpecialProSub(srcEq, 45) * 0.5f;
            extraBasePro += GlobalMethod.JuabeSpecialProSub(srcEq, 54) * 0.5f;
            extraBasePro += GlobalMethod.JuabeSpecialProSub(srcEq, 55) * 0.5f;
            float Pro = srcEq.newBaseProperty.baseProperty[pid].effectID / 100.0f * extraBasePro;
            int basePro_in = (int)basePro;
            int Pro_in = (int)Pro;
            StringBuilder sbstr = new StringBuilder();
            sbstr.Append(PlayerInfo.GetStrName((ExtPropIndexesBaseEquip)pid));
            sbstr.Append("|");
            sbstr.Append(basePro_in.ToString());
            sbstr.Append("|");
            sbstr.Append(Pro_in.ToString());
            sbstr.Append("|");

            if (Pro_in > basePro_in)
                sbstr.Append("Up");
            else if (Pro_in < basePro_in)
                sbstr.Append("Down");
            if (Pro_in != basePro_in)
                lstCompare.Add(sbstr.ToString());
        }
        if(lstCompare.Count > 0)
            UISystem.Push(new EquipScoreContext(lstCompare));
    }

    /// <summary>
    /// True when any entry with a site other than 0 has a value whose entry description sets
    /// Valuables to 1; site 0 entries are never checked.
    /// </summary>
    private bool haveGoodProp(IEnumerable<EquipProAgile> propList)
    {
        if (propList == null)
            return false;

        foreach (EquipProAgile tempPro in propList)
        {
            for (int i = 0; i < tempPro.vale.Count; i++)
            {
                if (tempPro.site == 0)
                    continue;
                EntryDescribeNode en = DataTableManager.Get<ConfigEntryDescribe>().GetEntryDescribeNodeByID(tempPro.vale[i].ID);
                if (en != null && en.Valuables == 1)
                    return true;
            }
        }
        return false;
    }

    private void OnPropertyEquipRenascene(EquipProAgileRenascence data)
    {
        // Codes at or past the message table get no hint, but the success handling below still
        // depends only on ret 1.
        if (data.ret < this.RenascenceErr.Length)
        {
            switch (data.ret)
            {
                case 5:
                    {
                        string[] arr = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
                        HintMsgView.ShowMessageBox(GameGlobal.GetLang("充值"), GameGlobal.GetLang("您的钻石不足，是否前往充值？"), arr, delegate (int i)
                        {
                            // Only callback value 2 opens the recharge shop.
                            if (i == 2)
                            {
                                UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi));
                            }
                        });
                    }
                    break;
                default:
                    {
                        HintMsgView.Hint(GameGlobal.GetLang(this.RenascenceErr[data.ret]));
                    }
                    break;
            }
        }

        if (data.ret == 1)
        {
            // Only the candidate list and the cost are rebuilt; the current entries stay as shown.
            this.scl_new.content.transform.DestroyChildren();
            this.AddXilianNewPropsList(this.curGoodsData);
            this.AddCailiao(this.curGoodsData);
        }
    }

    /// <summary>
    /// Because curGoodsData is set, AddEquip also publishes it as changed before redrawing.
    /// </summary>
    private void OnPropertyEquipSubstitute()
    {
        AddEquip(this.curGoodsData);
    }

    /// <summary>
    /// On ret 1, builds the list and opens the score view even when no attribute differs. Codes 2,
    /// 3 and 5 show fixed messages, and any other code is shown with its number.
    /// </summary>
    private void showServerCompare(NetworkEventArgs e)
    {
        EquipPropsDataProvisional sd = e.protoObj as EquipPropsDataProvisional;
        switch (sd.ret)
        {
            case 1:     //确认显示比对界面
                this.compareEquipPropData(sd.equipProps);
                UISystem.Push(new EquipScoreContext(lstCompare), false);
                break;
            case 2:
                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("未找到此物品"));
                break;
            case 3:
                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("物品没有替换词条"));
                break;
            case 5:
                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("5秒内只能进行一次比对"));
                break;
            default:
                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("属性比对未知错误:") + sd.ret);
                break;
        }
    }

    /// <summary>
    /// Fills lstCompare from the 25 listed attributes in a fixed order, so the score view lists
    /// changes in that order.
    /// </summary>
    private void compareEquipPropData(EquipPropsData epd)
    {
        //先初始化比对的列表
        this.lstCompare.Clear();

        this.compareOne(PlayerInfo.Type.MaxHp, epd);
        this.compareOne(PlayerInfo.Type.MaxMp, epd);
        this.compareOne(PlayerInfo.Type.pMinAttack, epd);
        this.compareOne(PlayerInfo.Type.pMaxAttack, epd);
        this.compareOne(PlayerInfo.Type.mMinAttack, epd);
        this.compareOne(PlayerInfo.Type.mMaxAttack, epd);
        this.compareOne(PlayerInfo.Type.pHit, epd);
        this.compareOne(PlayerInfo.Type.mHit, epd);
        this.compareOne(PlayerInfo.Type.pCrit, epd);
        this.compareOne(PlayerInfo.Type.pCritDamage, epd);
        this.compareOne(PlayerInfo.Type.mCrit, epd);
        this.compareOne(PlayerInfo.Type.mCritDamage, epd);
        this.compareOne(PlayerInfo.Type.pDefense, epd);
        this.compareOne(PlayerInfo.Type.mDefense, epd);
        this.compareOne(PlayerInfo.Type.pDodge, epd);
        this.compareOne(PlayerInfo.Type.mDodge, epd);
        this.compareOne(PlayerInfo.Type.pCritResistance, epd);
        this.compareOne(PlayerInfo.Type.mCritResistance, epd);
        this.compareOne(PlayerInfo.Type.pCritResistanceDatage, epd);
        this.compareOne(PlayerInfo.Type.mCritResistanceDatage, epd);
        this.compareOne(PlayerInfo.Type.FireResistance, epd);
        this.compareOne(PlayerInfo.Type.LightningResistance, epd);
        this.compareOne(PlayerInfo.Type.WindResistance, epd);
        this.compareOne(PlayerInfo.Type.IceResistance, epd);
        this.compareOne(PlayerInfo.Type.DrugResistance, epd);
    }

    /// <summary>
    /// Reads the attribute once with null and once with epd, compares the truncated values, and
    /// appends name|old|new|Up or Down only when they differ.
    /// </summary>
    private void compareOne(PlayerInfo.Type t, EquipPropsData epd)
    {
        //先获取对应的数据 3个都是int 所以这里用int
        int olddata = (int)PlayerInfo.GetDouble(t, null);
        int newdata = (int)PlayerInfo.GetDouble(t, epd);

        if (olddata != newdata)
        {
            StringBuilder sbstr = new StringBuilder();
            sbstr.Append(PlayerInfo.GetStrName(t));
            sbstr.Append("|");
            sbstr.Append(olddata.ToString());
            sbstr.Append("|");
            sbstr.Append(newdata.ToString());
            sbstr.Append("|");

            if (newdata > olddata)
                sbstr.Append("Up");
            else
                sbstr.Append("Down");

            this.lstCompare.Add(sbstr.ToString());
        }
    }

}
