/*
 * Runs the normal strengthen panel for one equipment item. OnEnter takes the goods from the
 * context, and AddEquip builds one row per configured forge level through UpdateLevel and picks a
 * row; UpdateChoseInfo then fills the right side with the title, button text, cost material and
 * currency mode. btnDoCallback sends ForgeEquip with the selected level and the use-money flag.
 * The reply comes back as the GetStrengthenResult event, which reloads the item and rebuilds the
 * rows. While the money panel is shown, Update requests the material price every 15 seconds and
 * priceGot turns the reply into the displayed cost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using System;
using UnityEngine.Events;
using UIFramework;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.EventSystem;

public class SmithyStrNolView : BaseView
{
    Button btn_close;

    // left // 强化阶段描述
    ScrollRect scl_levelItem;

    // right
    Text txt_title;  // 先是强化第几级
    PackItem packItem;

    Image img_star;
    Text txt_baseup;
    Text txt_perfect;

    PackItem packItem_cost;
    GameObject obj_useGoods;
    GameObject obj_useMoney;
    CurrencyInfo cryif_need;
    CurrencyInfo cryif_have;
    Toggle tgl_useMoney;
    Text txt_tgl;

    Button btn_do;
    Text txt_do;
    /// <summary>
    /// Caps the level AddEquip moves to after a strengthen result: Forge_level 19 gives 20, and
    /// Forge_level 20 also gives 20.
    /// </summary>
    public static int MaxForgeLevel = 20;
    //--------------
    GameObject prefabStrNolItem;

    bool m_bShowTip = true;
    /// <summary>
    /// Goods db id sent with ForgeEquip; UpdateLevel sets it from goods data looked up again by id,
    /// and it is -1 before the first UpdateLevel.
    /// </summary>
    long ForgeDbID = -1;

    /// <summary>
    /// Set by ShowPerfectWord; the next UpdateUseObjs clears it without showing the controls again,
    /// so the perfect state survives one refresh.
    /// </summary>
    bool isPrefect = false;
    /// <summary>
    /// Kept for the life of this view instance, so AddEquip turns the money toggle back on for the
    /// next item when it was last on.
    /// </summary>
    bool isUseMoney = false;// 上一次界面选择
    public GoodsData curGoodsData;
    /// <summary>
    /// Backing field of CurLevel, 1-based, with 0 meaning no row is selected.
    /// </summary>
    int curLevel = 0;

    /// <summary>
    /// Rows in level order, so levelItems[L - 1] is the row for level L; rows beyond the current
    /// config count are kept and hidden rather than destroyed.
    /// </summary>
    List<SmithyStrNolItem> levelItems = new List<SmithyStrNolItem>();
    /// <summary>
    /// The row currently highlighted; LevelItemSelected and the CurLevel setter clear it before
    /// another row is highlighted.
    /// </summary>
    SmithyStrNolItem oldLevelItem;

    void Awake()
    {
        btn_close = transform.Find("bg/btn_close").GetComponent<Button>();
        btn_close.onClick.AddListener(btnCloseCallBack);
        scl_levelItem = transform.Find("bg/bg_full/left/scl_levelItem").GetComponent<ScrollRect>();

        txt_title = transform.Find("bg/bg_full/right/bg_title/txt_levelTitle").GetComponent<Text>();
        packItem = PackItem.CreateSmithyIcon(transform.Find("bg/bg_full/right/packItem"), PackItemType.SmithyCostL);

        txt_perfect = transform.Find("bg/bg_full/right/txt_perfect").GetComponent<Text>();
        img_star = transform.Find("bg/bg_full/right/img_star").GetComponent<Image>();
        txt_baseup = transform.Find("bg/bg_full/right/baseup/txt_baseup").GetComponent<Text>();

        obj_useGoods = transform.Find("bg/bg_full/right/obj_useGoods").gameObject;
        obj_useMoney = transform.Find("bg/bg_full/right/obj_useMoney").gameObject;

        cryif_need = transform.Find("bg/bg_full/right/obj_useMoney/cryif_need").GetComponent<CurrencyInfo>();
        cryif_have = transform.Find("bg/bg_full/right/obj_useMoney/cryif_have").GetComponent<CurrencyInfo>();
        tgl_useMoney = transform.Find("bg/bg_full/right/tgl_useMoney").GetComponent<Toggle>();
        packItem_cost = PackItem.CreateSmithyIcon(transform.Find("bg/bg_full/right/obj_useGoods/packItem_cost"), PackItemType.SmithyCostS);
        txt_tgl = transform.Find("bg/bg_full/right/tgl_useMoney/txt_tgl").GetComponent<Text>();
        btn_do = transform.Find("bg/bg_full/right/btn_do").GetComponent<Button>();
        txt_do = transform.Find("bg/bg_full/right/btn_do/txt_do").GetComponent<Text>();
        prefabStrNolItem = transform.Find("prefabStrNolItem").gameObject;
    }

    public override void StartEx()
    {
        base.StartEx();

        // 更新左方的材料数量
        cryif_need.SetCount(0);
        cryif_have.Refresh();

        txt_perfect.text = GameGlobal.GetLang("装备已十分完美，无需强化");
        txt_perfect.gameObject.SetActive(false);

        // Listeners are added in StartEx; a toggle change plays a sound, remembers the choice and
        // redraws the goods and money panels through UpdateUseObjs.
        tgl_useMoney.onValueChanged.AddListener((bool b) =>
        {
            GlobalMethod.PlayUISound("ui_10", "ui");
            isUseMoney = b;
            UpdateUseObjs();
        });

        EventTriggerListener.Get(btn_close.gameObject).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };

        btn_do.onClick.AddListener(btnDoCallback);

        // The subscriptions are bound to this gameObject: rows publish the selection event, the
        // strengthen reply carries the network fields plus a flag, and priceGot receives goods id,
        // price and market type.
        MonoEventManager.Subscribe<SmithyStrNolItem>(gameObject, "SmithyStrNolItemSelected", "Smithy", LevelItemSelected);
        MonoEventManager.Subscribe<NetworkEventArgs, bool>(gameObject, "GetStrengthenResult", "Smithy", GetStrengthenResult);
        MonoEventManager.Subscribe<int, int, int>(gameObject, "priceGot", "RequireServerPrice", priceGot);
    }

    private void GetStrengthenResult(NetworkEventArgs e, bool isqianghua)
    {
        // Reply fields are read by position as result code, goods db id, level and base percent;
        // int.Parse throws on a non-numeric field.
        int result = int.Parse(e.fields[0]);
        long itemId = System.Convert.ToInt64(e.fields[1]);
        int level = int.Parse(e.fields[2]);
        int basePercent = int.Parse(e.fields[3]);
        switch(result)
        {
            case 0: //	0：成功	-1：未知错误	-2：装备不存在	-3：已达最高级	-5：角色等级不足	-7：材料或钻石不足
                GoodsData gd = GameGlobal.GetGoodsDataByDbID(itemId);
                if (null != gd)
                {
                    // CurLevel is captured before AddEquip because AddEquip can move the selection
                    // to the next level; the hint then reports the level just forged and that
                    // level's config range at index level1 - 1.
                    int level1 = CurLevel;

                    // bFirst false makes AddEquip pick the level itself: Forge_level + 1 when the
                    // flag is false, the unchanged CurLevel when it is true.
                    AddEquip(gd,false,isqianghua);
					if( isqianghua == false )
						HintMsgView.Hint(GameGlobal.GetLang("装备强化") + level1 + GameGlobal.GetLang("级成功，基础属性提升") + basePercent + GameGlobal.GetLang("%，(本级可提升") + TeldeRia.Common.Manager.DataTableManager.Get<ConfigForgeLevel>().EquipForgeConfigs[GetCurGoodsCate()][level1 - 1].MinAddPercent + "%~" + TeldeRia.Common.Manager.DataTableManager.Get<ConfigForgeLevel>().EquipForgeConfigs[GetCurGoodsCate()][level1 - 1].MaxAddPercent + "%)");
					else
						HintMsgView.Hint(GameGlobal.GetLang("装备补缀") + level1 + GameGlobal.GetLang("级成功，新的基础属性提升") + basePercent + GameGlobal.GetLang("%，(本级可提升") + TeldeRia.Common.Manager.DataTableManager.Get<ConfigForgeLevel>().EquipForgeConfigs[GetCurGoodsCate()][level1 - 1].MinAddPercent + "%~" + TeldeRia.Common.Manager.DataTableManager.Get<ConfigForgeLevel>().EquipForgeConfigs[GetCurGoodsCate()][level1 - 1].MaxAddPercent + "%)");
				}
                break;

            case -7:
                // Mode 0 uses the Money3 currency and leads to the exchange shop; any other mode
                // uses Money4 and offers the recharge screen.
                if (Mode == 0)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("需要的道具不够，水晶不足"));
                    UISystem.Push(new ShopUIExchangeContent());
                }
                else
                {
                    // 钻石不足
                    string title = GameGlobal.GetLang("充值");
                    string msg = GameGlobal.GetLang("您的钻石不足，是否前往充值？");
                    string[] btnsArr = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
                    HintMsgView.ShowMessageBox(title, msg, btnsArr,
                        delegate(int i)
                        {
                            // Index 2 is taken as the second button of the two labels; any other
                            // index closes the box without action.
                            if (i != 2) return;
                            UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi));
                        },
                        "default");
                }
                break;

            default:
                break;
        }
    }
    void btnCloseCallBack()
    {
        UISystem.Pop();
    }

    void btnDoCallback()
    {
        // Without the money toggle, any shortage of the material stops the request here and the
        // hint names the missing goods from the goods config.
        if (!tgl_useMoney.isOn && matLackNum > 0)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            GoodNode goodNode = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(matGoodsId);
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}数量不足，可勾选右侧自动商城购买"), GameGlobal.GetLang(goodNode.Title)));
            return;
        }
        if (tgl_useMoney.isOn && cryif_have.count < cryif_need.count && matLackNum > 0)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        }

        // Goods with Binding 0 go through a confirmation box first, and the request is sent only
        // when index 2 comes back.
        if (curGoodsData.Binding == 0)
        {
            {
                string[] btnsArr = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("当前装备未绑定，强化后将绑定，是否确认继续强化？"), btnsArr,
                    (int i) =>
                    {
                        if (i != 2)
                        {
                            return;
                        }

                        // The wait overlay is shown with a 30 second limit before ForgeEquip,
                        // which passes the db id, the selected level and canUseMoney (0 or 1).
                        HintMsgView.ShowNetWaiting(30f);
                        GameNetworkManager.ForgeEquip(ForgeDbID, CurLevel, canUseMoney);
                    },
                    "default");
            }
        }
        else
        {
            HintMsgView.ShowNetWaiting(30f);
            GameNetworkManager.ForgeEquip(ForgeDbID, CurLevel, canUseMoney);
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        m_bShowTip = true;
        // The context must be a SmithyStrNolContext carrying goodsData; with any other context
        // type the cast gives null and reading goodsData throws.
        AddEquip((context as SmithyStrNolContext).goodsData);
    }
    /// <summary>
    /// bFirst true lets UpdateLevel choose the row itself and scroll to the top; false forces the
    /// level computed below.
    /// </summary>
    void AddEquip(GoodsData gd,bool bFirst = true,bool isqianghua = false)
    {
        curGoodsData = gd;
        packItem.GoodInfo = curGoodsData;

        IsQianghua = isqianghua;

        // Forge_level 3 gives lvl 4, the next level to strengthen, limited to MaxForgeLevel.
        int lvl = Mathf.Min(gd.Forge_level + 1, MaxForgeLevel);

        if (!isqianghua)
        {
            UpdateLevel(bFirst == true ? -1 : lvl);
        }
        else
        {
            UpdateLevel(bFirst == true ? -1 : CurLevel);
        }

        // Setting isOn fires the toggle listener only when the value changes, so a toggle that is
        // already on is left as it is.
        if (isUseMoney)
            tgl_useMoney.isOn = true;
    }

    /// <summary>
    /// The forge category picks which list of EquipForgeConfig applies to the current goods; every
    /// config lookup in this class goes through it.
    /// </summary>
    int GetCurGoodsCate()
    {
        return GameGlobal.GetGoodsForgeCate(curGoodsData);
    }

    /// <summary>
    /// Grows or trims the row list to the config count, fills each row from ForgeProps and the
    /// config, updates the star and total bonus, then selects either lvl or a default row.
    /// </summary>
    void UpdateLevel(int lvl = -1)
    {
        // 初始化一些控件
        List<EquipForgeConfig> cfgs = TeldeRia.Common.Manager.DataTableManager.Get<ConfigForgeLevel>().EquipForgeConfigs[GetCurGoodsCate()];
        // One achieved percent per forged level at index level - 1; the fill loop below reads it
        // only for levels up to Forge_level.
        List<int> curStepList = curGoodsData.ForgeProps;   // 当前强化等级  没有强化的就是null

        // Stops the fill at the first unforged level: that row and earlier ones are shown, later
        // ones hidden. With Forge_level 3 and 10 configs, rows 1-3 show their percents, row 4 is
        // shown empty and becomes selLvl, and rows 5-10 are hidden.
        int limitLvl = int.MaxValue;

        // 设置点高亮
        int selLvl = -1;

        // 缩放configlist容器
        // 压入新的
        for (int i = Mathf.Min(cfgs.Count, levelItems.Count); i < Mathf.Max(cfgs.Count, levelItems.Count); ++i)
        {
            // The enclosing loop only covers the gap between config count and row count: 10
            // configs and 0 rows creates rows 1-10, while a later list of 8 configs hides rows 9
            // and 10.
            if (i < cfgs.Count)
            {
                //管理
                SmithyStrNolItem item = Instantiate(prefabStrNolItem).AddComponent<SmithyStrNolItem>();
                // The row is activated before Level is set, because the Level setter writes to
                // txt_level, which the row's Awake finds, and Awake does not run while the object
                // is inactive.
                item.gameObject.SetActive(true);
                item.transform.SetParent(scl_levelItem.content.transform);
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;

                // Level is 1-based and set once, so levelItems[i].Level equals i + 1, which later
                // lookups by Level - 1 rely on.
                item.Level = i + 1;

                //list 方便快速操作  一定要在 item管理之后
                levelItems.Add(item);
            }
            else // 压出旧的
            {
                levelItems[i].gameObject.SetActive(false);
            }
        }

        // set
        for (int i = 0; i < cfgs.Count; ++i)
        {
            // find item
            SmithyStrNolItem item = levelItems[i];

            // Forged levels show their achieved percent against that level's configured min and
            // max.
            if (curGoodsData.Forge_level >= item.Level)
            {
                item.SetStrengthPercent(curStepList[item.Level - 1], cfgs[item.Level - 1].MaxAddPercent, cfgs[item.Level - 1].MinAddPercent);
                item.gameObject.SetActive(true);
            }
            else if (item.Level > limitLvl)
            {
                item.gameObject.SetActive(false);
            }
            else
            {
                item.gameObject.SetActive(true);

                selLvl = item.Level;
                // A current value of 0 hides the slider and shows the min-max range text for the
                // first unforged level.
                item.SetStrengthPercent(0, cfgs[item.Level - 1].MaxAddPercent, cfgs[item.Level - 1].MinAddPercent);

                limitLvl = item.Level;
            }
        }

        // update 右侧信息
        GameGlobal.EquipForgeInfo eforgeData = GameGlobal.CalEquipForgeInfo(curGoodsData);

        // star level 2   star level 1
        GlobalMethod.SetForgeStarSprite(img_star, eforgeData.Starlevel1, eforgeData.Starlevel2);
        txt_baseup.text = ((int)eforgeData.ForgeTotal).ToString() + "%";

        // 缓存强化所有数据
        GoodsData result = GameGlobal.GetGoodsDataByDbID(curGoodsData.Id);
        // The forge id comes from the goods looked up again by Id rather than from curGoodsData
        // itself.
        ForgeDbID = result.Id;

        // 无强制 level 则选取默认level
        if (lvl == -1)
        {
            // 强化界面  显示顶部
            scl_levelItem.verticalNormalizedPosition = 1;

            // By default the first unforged level is selected; when every level is forged,
            // ChosePropLevelItem picks a level that isn't full or shows the perfect state.
            if (selLvl != -1)
                CurLevel = selLvl;
            else
                ChosePropLevelItem();
        }
        else
        {
            // 指定强化点
            CurLevel = lvl;
        }

    }
    /// <summary>
    /// The setter clears the highlight for 0 and otherwise selects row value - 1, which also
    /// refreshes the right side; values above levelItems.Count throw.
    /// </summary>
    public int CurLevel
    {
        get { return curLevel; }
        set
        {
            curLevel = value;
            if (curLevel == 0)
            {
                if (oldLevelItem != null)
                {
                    oldLevelItem.SelectItem(false);
                    oldLevelItem = null;
                }
            }
            else
                LevelItemSelected(levelItems[curLevel - 1]);
        }
    }

    // 选中强化点
    void LevelItemSelected(SmithyStrNolItem item)
    {
        if (oldLevelItem != null)
        {
            oldLevelItem.SelectItem(false);
        }

        item.SelectItem();
        oldLevelItem = item;

        // When the chosen row is already full, UpdateChoseInfo calls ChosePropLevelItem, which
        // selects another row and comes back through this method.
        UpdateChoseInfo(oldLevelItem.Level);
        if(gameObject.activeInHierarchy)
        {
            // The coroutine is started by name so a scroll still pending from an earlier selection
            // can be stopped by name; coroutines can't start while the object is inactive in the
            // hierarchy.
            StopCoroutine("UpdateSclPosition");
            StartCoroutine("UpdateSclPosition");
        }


    }

    /// <summary>
    /// After one frame, so the layout has sized the content, the scroll is clamped to keep the
    /// selected row in view, with each row taken as 60 units tall. With content 600, viewport 300
    /// and Level 8: x = 420, vMax = 1 + (300 - 420 - 60) / 300 = 0.4, vMin = 1 - 420 / 300 = -0.4,
    /// so a position above 0.4 drops to 0.4.
    /// </summary>
    IEnumerator UpdateSclPosition()
    {
        yield return null;
        Rect rect = scl_levelItem.content.GetComponent<RectTransform>().rect;
        float Y = rect.height;
        float y = scl_levelItem.viewport.rect.height;
        float x = (oldLevelItem.Level - 1) * 60.0f;
        float vMax = 1 + (y - x - 60) / (Y - y);
        float vMin = 1 - x / (Y - y);
        if(scl_levelItem.verticalNormalizedPosition > vMax)
        {
            scl_levelItem.verticalNormalizedPosition = vMax;
        }
        else if(scl_levelItem.verticalNormalizedPosition < vMin)
        {
            scl_levelItem.verticalNormalizedPosition = vMin;
        }
    }

    /// <summary>
    /// Market type used for the price request and matched against price replies; set through Mode
    /// by UpdateChoseInfo.
    /// </summary>
    int mode;
    /// <summary>
    /// True after a result handled with the flag set; ChosePropLevelItem then searches from
    /// CurLevel onward before falling back to the start.
    /// </summary>
    bool IsQianghua = false;

    int Mode
    {
        get { return mode; }
        // Switches the toggle label and both currency widgets together: 0 selects Money3, anything
        // else Money4.
        set { mode = value;

        txt_tgl.text = mode == 0 ? GameGlobal.GetLang("数量不足自动消耗水晶") : GameGlobal.GetLang("数量不足自动消耗钻石");

        if (mode == 0)
        {
            cryif_need.SetCurrencyType(PlayerInfo.Type.Money3);
            cryif_have.SetCurrencyType(PlayerInfo.Type.Money3);
        }
        else
        {
            cryif_need.SetCurrencyType(PlayerInfo.Type.Money4);
            cryif_have.SetCurrencyType(PlayerInfo.Type.Money4);
        }

        }
    }
    /// <summary>
    /// Material id for CurLevel; set in AddGoodsList and used for price requests and the shortage
    /// hint.
    /// </summary>
    int matGoodsId;
    /// <summary>
    /// Material units still missing after counting owned goods, never below 0.
    /// </summary>
    int matLackNum;

    /// <summary>
    /// Mirrors the money toggle as 0 or 1 and is sent with ForgeEquip.
    /// </summary>
    int canUseMoney;
    void UpdateChoseInfo(int lvl)
    {
        // 刷新 物价请求间隔
        priceUpdateTimePassed = 14.9f;

        // The backing field is written directly, because the CurLevel setter would call
        // LevelItemSelected, which calls this method again.
        curLevel = lvl;
        isPrefect = false;

        txt_title.text = string.Format(GameGlobal.GetLang("{0}级强化"), lvl);

        // update bottom
        SmithyStrNolItem item = levelItems[lvl - 1];
        int state = GetLevelItemForgeState(item);
        // A full row (state 3) can't be strengthened, so another row is chosen and its info is
        // shown instead.
        if (state == 3)
        {
            ChosePropLevelItem();
            return;
        }

        // State 1, an unforged level, gets the first button label; state 2, forged but below
        // maximum, gets the second.
        txt_do.text = state == 1? GameGlobal.GetLang("强化") : GameGlobal.GetLang("补缀");

        int costLvl = int.Parse(GameGlobal.GetSystemParamByName("ForgeCostLevel"));
        // Levels below the system parameter ForgeCostLevel use Mode 0, the rest Mode 1: with
        // ForgeCostLevel 10, level 9 gives 0 and level 10 gives 1; int.Parse throws if the
        // parameter isn't numeric.
        Mode = (lvl < costLvl) ? 0 : 1;

        // AddGoodsList reads CurLevel, which was set above, to find the material and its count.
        AddGoodsList(0);
        
    }

    /// <summary>
    /// Picks the first unforged level (state 1), else the first level below maximum (state 2), and
    /// shows the perfect state when neither exists.
    /// </summary>
    void ChosePropLevelItem()
    {
        SmithyStrNolItem oneItemToUp = null;
        SmithyStrNolItem goodItemToUp = null;

        List<EquipForgeConfig> cfgs = TeldeRia.Common.Manager.DataTableManager.Get<ConfigForgeLevel>().EquipForgeConfigs[GetCurGoodsCate()];
        // 正常强化是从前向后的
        if (!IsQianghua)
        {
            // The forward scan stops at the first state-1 row and keeps the first state-2 row seen
            // before it only as a fallback: with states 3, 2, 1 the third row is chosen.
            for (int i = 0; i < cfgs.Count; ++i)
            {
                int status = GetLevelItemForgeState(levelItems[i]);
                if (null == oneItemToUp && 1 == status)
                {
                    oneItemToUp = levelItems[i];
                    break;
                }
                else if(null == goodItemToUp && 2 == status)
                {
                    goodItemToUp = levelItems[i];
                }
            }
        }
        // 补缀是从当前level的下一级向后查找
        else
        {
            // This scan starts at the current level's own row, index CurLevel - 1, and takes the
            // first state-2 row from there on; CurLevel must be at least 1 here.
            for (int i = CurLevel - 1; i < cfgs.Count; ++i)
            {
                int status = GetLevelItemForgeState(levelItems[i]);

                if (null == goodItemToUp && 2 == status)
                {
                    goodItemToUp = levelItems[i];
                    break;
                }
            }

            // With no state-2 row from the current level on, the same forward scan as for
            // strengthening runs from level 1.
            if(null == goodItemToUp) { 
                // 没有的情况下从头找
                for (int i = 0; i < cfgs.Count; ++i)
                {
                    int status = GetLevelItemForgeState(levelItems[i]);
                    if (null == oneItemToUp && 1 == status)
                    {
                        oneItemToUp = levelItems[i];
                        break;
                    }
                    else if (null == goodItemToUp && 2 == status)
                    {
                        goodItemToUp = levelItems[i];
                    }
                }
            }
        }

        if (null != oneItemToUp)
        {
            LevelItemSelected(oneItemToUp);
        }
        else if (null != goodItemToUp)
        {
            LevelItemSelected(goodItemToUp);
        }
        else // empty   status == 3
        {
            // No row can be improved, so the cost area and button give way to the perfect text.
            ShowPerfectWord();
        }
    }

    /// <summary>
    /// Hides the toggle, both cost panels and the button and shows the perfect text; the title is
    /// formatted with level 20.
    /// </summary>
    void ShowPerfectWord(bool bShow = true)
    {
        if (bShow)
        {
            isPrefect = true;

            txt_title.text = string.Format(GameGlobal.GetLang("{0}级强化"), 20);

            tgl_useMoney.gameObject.SetActive(false);
            obj_useGoods.SetActive(false);
            obj_useMoney.gameObject.SetActive(false);

            txt_perfect.gameObject.SetActive(true);

            btn_do.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns 1 when the level has no recorded percent (list null, too short, or value 0), 2 while
    /// below the config MaxAddPercent, and 3 otherwise: with a maximum of 10, a recorded 7 gives 2
    /// and 10 gives 3.
    /// </summary>
    int GetLevelItemForgeState(SmithyStrNolItem item)
    {
        List<int> curStepList = curGoodsData.ForgeProps;
        int level = item.Level;
        if (null == curStepList || curStepList.Count < level) return 1;

        EquipForgeConfig cfg = TeldeRia.Common.Manager.DataTableManager.Get<ConfigForgeLevel>().EquipForgeConfigs[GetCurGoodsCate()][level - 1];

        if (0 == curStepList[level - 1])
        {
            return 1;
        }
        int full = cfg.MaxAddPercent;
        if (curStepList[level - 1] < full)
        {
            return 2;
        }
        return 3;
    }

    /// <summary>
    /// Reads the material id and count for CurLevel from the config, shows the cost icon and works
    /// out the shortage; nothing happens while CurLevel is 0.
    /// </summary>
    void AddGoodsList(int forgeLevel)
    {
        if (CurLevel == 0) return;

        int matId = TeldeRia.Common.Manager.DataTableManager.Get<ConfigForgeLevel>().EquipForgeConfigs[GetCurGoodsCate()][CurLevel - 1].NeedGoods;
        int needNum = TeldeRia.Common.Manager.DataTableManager.Get<ConfigForgeLevel>().EquipForgeConfigs[GetCurGoodsCate()][CurLevel - 1].NeedGoodsNum;

        packItem_cost.GoodInfo = GameGlobal.GetDummyGoodsData(matId);
        // ReCalcCost is handed to the cost icon so that a changed count recomputes the shortage
        // and the panels.
        packItem_cost.SetSmithyCount(needNum, ReCalcCost);

        // update 物品消耗数量
        int have = GameGlobal.GetTotalGoodsCountByID(matId);
        // Needing 5 with 3 owned leaves 2 short; owning 8 gives -3, which is clamped to 0.
        matLackNum = needNum - have;
        if (matLackNum < 0) matLackNum = 0;

        matGoodsId = matId;

        UpdateUseObjs();
    }

    /// <summary>
    /// Same shortage sum as AddGoodsList, but with the count reported by the cost icon.
    /// </summary>
    void ReCalcCost(int need)
    {
        int have = GameGlobal.GetTotalGoodsCountByID(matGoodsId);

        matLackNum = need - have;
        if (matLackNum < 0) matLackNum = 0;

        UpdateUseObjs();
    }
    private const float m_foreChcekPriceTime = 15;
    /// <summary>
    /// Starts just under the 15 second interval, so the first price request goes out about 0.1 s
    /// after the money panel appears; UpdateChoseInfo restores this value for each new level.
    /// </summary>
    private float priceUpdateTimePassed = 14.9f;

    void Update()
    {
        // Time is counted only while the money panel is shown; on reaching 15 seconds a request
        // goes out and the counter restarts at 0.
        if (obj_useMoney.activeSelf)
        {
            if (priceUpdateTimePassed >= m_foreChcekPriceTime)
            {
                GameNetworkManager.RequireForgeMatPrice(Mode, matGoodsId);
                priceUpdateTimePassed = 0;
            }
            else
            {
                priceUpdateTimePassed += Time.deltaTime;
            }
        }
    }

    private void priceGot(int goodsid, int price, int markettype)
    {
        // A reply for another goods or market type only refreshes the owned amount; a match shows
        // shortage times unit price, e.g. 2 short at 30 each shows 60.
        if(goodsid == matGoodsId && markettype == Mode)
        {
            cryif_need.SetCount(matLackNum * price);
        }
        cryif_have.Refresh();
    }

    static EventTriggerListener.VoidDelegate etg = null;
    static Action<int> eth = null;
    void UpdateUseObjs()
    {
        // 满级不显示
        if (!isPrefect)
        {
            // The money panel replaces the goods cost only when the toggle is on and material is
            // short; the counter is then pushed to the interval so Update requests a price on its
            // next frame.
            tgl_useMoney.gameObject.SetActive(true);
            btn_do.gameObject.SetActive(true);
            txt_perfect.gameObject.SetActive(false);

            bool b = tgl_useMoney.isOn;
            // canUseMoney follows the toggle even when nothing is short.
            canUseMoney = b == false ? 0 : 1;

            if (b && matLackNum > 0)
            {
                obj_useGoods.SetActive(false);
                obj_useMoney.SetActive(true);

                // 使用占位符 强制刷新价格
                priceUpdateTimePassed = m_foreChcekPriceTime;
            }
            else
            {
                obj_useGoods.SetActive(true);
                obj_useMoney.SetActive(false);
            }
        }
        else
        {
            // The first call after ShowPerfectWord leaves the controls hidden and just clears the
            // flag.
            isPrefect = false;
        }
    }
}
