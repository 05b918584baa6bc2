/*
 * Runs a character screen with four panels, which are attributes, currency points, achievements
 * and fight power, along with a draggable 3D leader model and a coin bar. Awake looks up every
 * panel and row template, wires the buttons and tabs, registers tip-icon callbacks and event
 * subscriptions, and then hides all panels. OnEnter reads a tab index and a sub-tab index from its
 * context, switches on the matching toggle, and runs the attribute, fight-point and integral
 * refreshes. Each refresh rebuilds rows from PlayerInfo values and data tables. PlayerInfo events
 * and logic events rerun the refreshes later. The model's Y rotation is stored so that a recreated
 * model keeps the angle the player dragged it to.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common;
using Spine.Unity;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;

public class RoleInfoView : UIFramework.BaseView
{
    /// <summary>
    /// Main tab chosen by the entering context. OnEnter switches on 0, 1, 2 and 3, and any other
    /// value selects no tab.
    /// </summary>
    private int firstIndex;
    /// <summary>
    /// Sub-tab of the attribute panel from the entering context. ToggleValueChanged1 reads it once
    /// and then sets it to -1, so later tab switches take the default branch.
    /// </summary>
    private int secondIndex;

    private Transform Attribute;
    private Transform Integral;
    private Transform Achievement;
    private Transform Fighting;

    private Image img_feng;

    private Transform AttributeTipIcon;

    private SkeletonGraphic skeGraphic;
    private CoinSpine coin;
    private Toggle toggle1;
    private Toggle toggle2;
    private Toggle toggle4;

    private void Awake()
    {
        // These subscriptions are tied to this gameObject and the UI group, so the refresh
        // handlers can run whenever the matching logic event fires, even before OnEnter.
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_RefreshIntegral, LogicEventName.GROUP_UI, TryRefreshIntegral);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_RefreshRoleInfo, LogicEventName.GROUP_UI, RefreshAttribute);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_RefreshFightPoint, LogicEventName.GROUP_UI, RefreshFightPoint);

        Attribute = transform.Find("Attribute");
        Integral = transform.Find("Integral");
        Achievement = transform.Find("Achievement");
        Fighting = transform.Find("Fighting");

        // The tab toggles only show or hide their panels. The panel content is filled by the
        // Refresh methods.
        toggle1 = transform.Find("Main/Tabs/Tab (1)").GetComponent<Toggle>();
        toggle1.onValueChanged.AddListener(ToggleValueChanged1);

        toggle2 = transform.Find("Main/Tabs/Tab (2)").GetComponent<Toggle>();
        toggle2.onValueChanged.AddListener(ToggleValueChanged2);

        toggle4 = transform.Find("Main/Tabs/Tab (4)").GetComponent<Toggle>();
        toggle4.onValueChanged.AddListener(ToggleValueChanged4);

        skeGraphic = transform.Find("Main/Tabs").GetComponent<SkeletonGraphic>();
        AttributeTipIcon = base.transform.Find("Main/Tabs/Tab (1)/ActivityTipIcon");

        // The panel roots found above must exist before these setup calls, because each of them
        // looks up children under its panel.
        AwakeAttribute();
        AwakeIntegral();
        AwakeAchievement();
        AwakeFightPoint();

        // All panels start hidden. OnEnter turns on the right one by setting a toggle, whose
        // handler activates its panel.
        Attribute.gameObject.SetActive(false);
        Integral.gameObject.SetActive(false);
        Achievement.gameObject.SetActive(false);
        Fighting.gameObject.SetActive(false);

        // The coin bar loads asynchronously, so coin stays null until this callback runs. PreExit
        // checks it for null for this reason.
        UIUtility.AysnAddCoinSpine(transform.Find("Main/CoinsPos"), (spine) =>
        {
            coin = spine;
            coin.SetMoneys(false, GameGlobal.GetLang("角色"), OnClose);
        });

        // The callback shows or hides the red-dot icon on the first tab whenever the RoleAttribute
        // tip item changes state.
        GameActivityTipsManager.RegActivityTipItem((int)ActivityTipTypes.RoleAttribute, delegate (int s, ActivityTipItem e)
        {            
            if (AttributeTipIcon != null)
            {
                AttributeTipIcon.gameObject.SetActive(e.IsActive);
            }            
        }, false, false);
    }


    /// <summary>
    /// 强制清除Spine缓存数据
    /// </summary>
    public override void PreExit()
    {
        // Spine state is reset here, before the view finishes exiting, for both the tab graphic
        // and the coin bar. Both are null-checked because the coin may not have loaded yet.
        base.PreExit();
        if (skeGraphic != null)
        {
            skeGraphic.ResetSpine();
        }
        if (coin != null)
        {
            coin.ResetPlay();
        }
    }

    public override void OnExit(UIFramework.BaseContext context)
    {
        base.OnExit(context);
        // The leader model is handed back only while it is still parented under this view's model
        // anchor. If another view has already reparented it, it is left alone.
        if (oldRole != null && oldRole.transform.parent == _RolePoint)
        {
            NKRolesSpore.Instance.OnSetLeaderModelBack();
        }
    }

    private void OnClose()
    {
        UISystem.Pop(UIFramework.UIType.RoleInfoView);
    }

    private void TryRefreshIntegral()
    {
        // activeInHierarchy is false when the panel or any parent is hidden, so integral rows are
        // rebuilt only while they can be seen.
        if (Integral.gameObject.activeInHierarchy) RefreshIntegral();
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        // Each fresh entry resets the model angle to 180 degrees. OnResume then keeps whatever
        // angle the drags left.
        _fRememberRotY = 180f;
        // The context must be a RoleInfoContext. Otherwise `as` yields null and the next line
        // throws.
        var info = context as RoleInfoContext;
        firstIndex = info.firstIndex;
        secondIndex = info.secondIndex;

        switch (firstIndex)
        {
            case 0:
                // Setting isOn raises onValueChanged only when the value really changes. The
                // explicit handler call makes sure the panel is shown even if the toggle was
                // already on.
                toggle1.isOn = true;
                ToggleValueChanged1(true);
                break;
            case 1:
                toggle2.isOn = true;
                ToggleValueChanged2(true);
                checkPointRoleProps(ActivityTipTypes.RoleProps);
                break;
            case 2:
                // Index 2 selects no tab and only opens the drug view on top, so every panel stays
                // hidden underneath.
                UISystem.Push(new AutoUserDrugsUIViewContext(), false);
                break;
            case 3:
                toggle4.isOn = true;
                ToggleValueChanged4(true);
                checkPointRoleProps(ActivityTipTypes.RoleProps);
                break;
        }
        // These refreshes run for every index, so hidden panels are already filled when the player
        // switches tabs.
        RefreshAttribute();
        RefreshFightPoint();
        RefreshIntegral();
        SetSpineEnterState();
        UISystem.guideManager.CheckHuiXieGuide();
    }

    public override void OnResume(UIFramework.BaseContext context)
    {
        base.OnResume(context);
        ShowRoleModel();
    }

    public void Update()
    {
        // The model reference is polled each frame until the cache returns one, because
        // ShowRoleModel may return null when it is first called.
        if (null == oldRole)
        {
            oldRole = NKForeverCachMgr.Instance.GetShowLeaderAvatarModel();
        }
    }

    /// <summary>
    /// Extra height, in pixels, added to each detailed-attribute title block on top of its row
    /// height.
    /// </summary>
    private float _fheightOffset = 2.0f;

    #region 通用逻辑

    private void SetSpineEnterState()
    {
        if (skeGraphic != null)
        {
            skeGraphic.Play(true);
        }
    }

    #endregion 通用逻辑

    #region 成就

    private void AwakeAchievement()
    {

    }

    /// <summary>
    /// Shows or hides the achievement panel and rebuilds its cells only when it is being shown.
    /// </summary>
    private void ToggleValueChanged3(bool v)
    {
        Achievement.gameObject.SetActive(v);
        if (v)
        {
            RefreshAchievement();
        }
        GlobalMethod.PlayUISound("ui_4", "ui");
    }

    private void RefreshAchievement()
    {
        SetAchievementCell();
    }

    private void SetAchievementCell()
    {
        // The hidden template under the scroll view is cloned, activated and parented under the
        // content with zero position and unit scale.
        GameObject cell = Achievement.Find("Scroll View/Cell").gameObject;
        Transform Parent = Achievement.Find("Scroll View/Viewport/Content").transform;
        for (int i = 0; i < Parent.transform.childCount - 5; i++)
        {
            GameObject obj = Instantiate(cell);
            if (obj == null) break;
            obj.SetActive(true);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.SetParent(Parent);
            obj.transform.localScale = Vector3.one;
        }
    }

    #endregion 成就

    #region 属性面板

    /// <summary>
    /// Y angle of the leader model in degrees. It is written by each drag and passed to
    /// OnCreate3DLeaderPlayer so a recreated model faces the same way.
    /// </summary>
    private float _fRememberRotY = 180f;
    private Dictionary<int, GameObject> cellDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Fight power per fight type, filled for types 1 to 10 by RefreshFightPoint and read by
    /// RefreshFightPointCells.
    /// </summary>
    public Dictionary<GetFightType, int> fightDic = new Dictionary<GetFightType, int>();
    /// <summary>
    /// Rows for the integral panel, cleared and refilled from the config on each RefreshIntegral.
    /// </summary>
    private List<Par> parList = new List<Par>();

    private List<int> HpGoods;
    private List<int> goodsid;
    private Transform BloodTipIcon;
    private Transform PowerTipIcon;
    private Transform TupoTipIcon;
    private Toggle tglBase;
    private Toggle tglAllBase;
    private Toggle tglGod;
    private Text TxtExpValue;

    private int HpGoodId
    {
        // Read fresh from GlobalMethod on each access instead of being cached.
        get { return GlobalMethod.BackSuitGoodidByAddHp(); }
    }

    private int MpGoodId
    {
        get { return GlobalMethod.BackSuitGoodidByMpAdd(); }
    }

    private void AwakeAttribute()
    {
        // These handlers update the HP, MP and EXP bars in place without a full RefreshAttribute.
        // OnDestroy removes them again.
        PlayerInfo.hpmpChange += HPMPChange;
        PlayerInfo.expChange += EXPChange;

        // Shows the UID value and the occupation string with colored rich-text tags.
        Attribute.Find("Left/RoleID").GetComponent<Text>().text = string.Format("<color=#BBDBF3FF>UID: </color>{0}    <color=#BBDBF3FF>{1}</color>", PlayerInfo.GetStr(PlayerInfo.Type.ID), PlayerInfo.GetStr(PlayerInfo.Type.Occupation));
        Attribute.Find("Left/Title").GetComponent<Text>().text = PlayerInfo.GetStr(PlayerInfo.Type.TitleName);
        Attribute.Find("Left/BtnTitle").GetComponent<Button>().onClick.AddListener(() =>
        {
            UISystem.Push(new RoleInfoViewDesignationContext(), false);
        });

        // Korean text is drawn at a smaller fixed size in this label, and also in the attribute
        // cells below.
        if (GameGlobal.currentLanguage == "Korean")
        {
            Attribute.Find("Left/RoleID").GetComponent<Text>().fontSize = 19;
        }

        Attribute.Find("Left/BtnFeng").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            GameNetworkManager.RequestSealIdInfo();
        });

        // The button label comes from a localization key through GetLang.
        var textFeng = base.transform.Find("Attribute/Left/BtnFeng/Text").GetComponent<Text>();
        textFeng.text = TeldeRia.Common.Data.GameGlobal.GetLang("封");

        _txtFightScore = Attribute.Find("Left/ScoreRoot/EquipScore").GetComponent<Text>();
        _scoreRoot = Attribute.Find("Left/ScoreRoot").GetComponent<CanvasGroup>();

        // Clicking the HP name opens the attribute tip at the HP row's local position, so the tip
        // appears next to that row.
        Text text = Attribute.Find("Right/Simple/Hp/Text").GetComponent<Text>();
        text.text = PlayerInfo.GetStrName(PlayerInfo.Type.Hp);
        text.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickAttr((int)PlayerInfo.Type.Hp, Attribute.Find("Right/Simple/Hp").localPosition);
        });
        BloodTipIcon = Attribute.Find("Right/Simple/Hp/Button/ActivityTipIcon");
        // The HP plus button clears the RoleHp tip count to 0 before opening the drug view, which
        // hides BloodTipIcon through the callback registered below.
        Attribute.Find("Right/Simple/Hp/Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            GameActivityTipsManager.OnChangeItemCountValue((int)ActivityTipTypes.RoleHp, 0);
            GlobalMethod.PlayUISound("ui_3", "ui");
            UISystem.Push(new AutoUserDrugsUIViewContext(), false);
        });

        text = Attribute.Find("Right/Simple/Mp/Text").GetComponent<Text>();
        text.text = PlayerInfo.GetStrName(PlayerInfo.Type.Mp);
        text.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickAttr((int)PlayerInfo.Type.Mp, Attribute.Find("Right/Simple/Mp").localPosition);
        });

        PowerTipIcon = Attribute.Find("Right/Simple/Mp/Button/ActivityTipIcon");
        // The MP plus button works like the HP one but clears the RoleMp tip.
        Attribute.Find("Right/Simple/Mp/Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            GameActivityTipsManager.OnChangeItemCountValue((int)ActivityTipTypes.RoleMp, 0);
            GlobalMethod.PlayUISound("ui_3", "ui");
            UISystem.Push(new AutoUserDrugsUIViewContext(), false);
        });

        text = Attribute.Find("Right/Simple/Exp/Text").GetComponent<Text>();
        text.text = PlayerInfo.GetStrName(PlayerInfo.Type.Exp);
        text.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickAttr((int)PlayerInfo.Type.Exp, Attribute.Find("Right/Simple/Exp").localPosition);
        });

        TupoTipIcon = Attribute.Find("Right/Simple/Exp/Button/ActivityTipIcon");
        Attribute.Find("Right/Simple/Exp/Button/Text").GetComponent<Text>().text = GameGlobal.GetLang("突破");
        // The break button's label, interactable state and mode are set again by SetBreakBtnName
        // whenever the level or experience changes.
        btn_break = Attribute.Find("Right/Simple/Exp/Button").GetComponent<Button>();
        txt_break = Attribute.Find("Right/Simple/Exp/Button/Text").GetComponent<Text>();
        btn_break.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_3", "ui");
            DealWithBreakClick();
        });

        TxtExpValue = Attribute.Find("Right/Simple/TxtExp").GetComponent<Text>();
        // The simple sub-panel starts visible and the other two hidden. The three toggles below
        // each show or hide only their own sub-panel.
        Attribute.Find("Right/Simple").gameObject.SetActive(true);
        Attribute.Find("Right/Detailed").gameObject.SetActive(false);
        Attribute.Find("Right/Fruit").gameObject.SetActive(false);
        Attribute.Find("Right/Tabs/Tab (1)/Label").GetComponent<Text>().text = GameGlobal.GetLang("基础属性");
        tglBase = Attribute.Find("Right/Tabs/Tab (1)").GetComponent<Toggle>();
        tglBase.onValueChanged.AddListener((bool b) =>
        {
            Attribute.Find("Right/Simple").gameObject.SetActive(b);
            GlobalMethod.PlayUISound("ui_4", "ui");
        });

        Attribute.Find("Right/Tabs/Tab (2)/Label").GetComponent<Text>().text = GameGlobal.GetLang("详细属性");
        tglAllBase = Attribute.Find("Right/Tabs/Tab (2)").GetComponent<Toggle>();
        tglAllBase.GetComponent<Toggle>().onValueChanged.AddListener((bool b) =>
        {
            Attribute.Find("Right/Detailed").gameObject.SetActive(b);
            GlobalMethod.PlayUISound("ui_4", "ui");
        });

        Attribute.Find("Right/Tabs/Tab (3)/Label").GetComponent<Text>().text = GameGlobal.GetLang("仙药");
        tglGod = Attribute.Find("Right/Tabs/Tab (3)").GetComponent<Toggle>();
        tglGod.GetComponent<Toggle>().onValueChanged.AddListener((bool b) =>
        {
            Attribute.Find("Right/Fruit").gameObject.SetActive(b);
            GlobalMethod.PlayUISound("ui_4", "ui");
        });

        // Sends a guide request with fixed arguments, then plays the click sound first.
        Attribute.Find("Right/Fruit/Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            GlobalMethod.ProcessGuideRequest(0, 2200, 5105, 0);
        });
        Attribute.Find("Right/Fruit/Text").GetComponent<Text>().text = GameGlobal.GetLang("突破等级越高，可提升属性上限越高");

        // Anchor under which the 3D leader model is created. OnExit compares the model's parent
        // against it.
        _RolePoint = Attribute.Find("Left/RolePoint");

        simpleAtkCell = Attribute.Find("Right/Simple/Atk").gameObject;
        simpleAttributeCell = Attribute.Find("Right/Simple/Cell").gameObject;
        simpleAttributeParent = Attribute.Find("Right/Simple/Grid").transform;
        // The simple and detailed templates are hidden here, so only their clones, made with
        // UIUtility.AddCell, appear in the grids.
        simpleAttributeCell.SetActive(false);

        detailedTitleCell = transform.Find("Attribute/Right/Detailed/TitleCell").gameObject;
        detailedAttributeCell = transform.Find("Attribute/Right/Detailed/AttrCell").gameObject;
        detailedParent = transform.Find("Attribute/Right/Detailed/Scroll View/Viewport/Content/Cells").GetComponent<RectTransform>();
        detailedContent = transform.Find("Attribute/Right/Detailed/Scroll View/Viewport/Content").GetComponent<RectTransform>();
        _dragArea = Attribute.Find("Left/DragArea").GetComponent<UiItemControl>();
        detailedTitleCell.SetActive(false);
        detailedAttributeCell.SetActive(false);
        // Drag-begin records the start point and each drag event rotates the model by the movement
        // since the last event.
        _dragArea.ItemDragBegin += DragModelBegin;
        _dragArea.ItemDrag += DragModel;
        // These callbacks show the HP and MP red dots, and checkPointRoleProps reads the same two
        // tip items.
        GameActivityTipsManager.RegActivityTipItem((int)ActivityTipTypes.RoleHp, delegate (int s, ActivityTipItem e)
        {            
            if (BloodTipIcon != null)
            {
                BloodTipIcon.gameObject.SetActive(e.IsActive);
            }            
        }, false, false);

        GameActivityTipsManager.RegActivityTipItem((int)ActivityTipTypes.RoleMp, delegate (int s, ActivityTipItem e)
        {
            
            if (PowerTipIcon != null)
            {
                PowerTipIcon.gameObject.SetActive(e.IsActive);
            }
        }, false, false);

        GameNetworkManager.S_ExchangeLuckyInfo();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Removing the PlayerInfo handlers stops those events from calling into this view after it
        // is destroyed.
        PlayerInfo.expChange -= EXPChange;
        PlayerInfo.hpmpChange -= HPMPChange;
        NKRolesSpore.Instance.OnSetLeaderModelBack();
        // The Spine tab graphic is torn down here: its tracks are cleared, its data asset
        // reference is dropped, its texture is unloaded, and the component is destroyed at once.
        skeGraphic.AnimationState.ClearTracks();
        skeGraphic.skeletonDataAsset = null;
        Resources.UnloadAsset(skeGraphic.material.mainTexture);
        DestroyImmediate(skeGraphic);
    }

    private void ToggleValueChanged1(bool v)
    {
        // The handler runs for both on and off. The sub-tab switch below therefore also runs when
        // the tab is turned off, and with secondIndex at -1 that clears the attribute tip.
        Attribute.gameObject.SetActive(v);

        switch (secondIndex)
        {
            // Sub-tab 0 and any unknown value select the base attributes and clear the
            // RoleAttribute tip. Sub-tabs 1 and 2 instead recompute the tip from the HP and MP
            // tips.
            case 0:
                tglBase.isOn = true;
                GameActivityTipsManager.OnChangeItemCountValue((int)ActivityTipTypes.RoleAttribute, 0);
                break;
            case 1:
                tglAllBase.isOn = true;
                checkPointRoleProps(ActivityTipTypes.RoleProps);
                break;
            case 2:
                tglGod.isOn = true;
                checkPointRoleProps(ActivityTipTypes.RoleProps);
                break;
            // Sub-tab 3 shows the base attributes and opens the drug view on top.
            case 3:
                tglBase.isOn = true;
                UISystem.Push(new AutoUserDrugsUIViewContext(), false);
                break;
            default:
                GameActivityTipsManager.OnChangeItemCountValue((int)ActivityTipTypes.RoleAttribute, 0);
                break;
        }
        // Resetting to -1 makes the context's sub-tab apply only to the first activation after
        // OnEnter.
        secondIndex = -1;
        GlobalMethod.PlayUISound("ui_4", "ui");
    }

    /// <summary>
    /// Sets the RoleAttribute tip count to 1 when either the HP or the MP tip is active, and to 0
    /// otherwise. For example, with HP inactive and MP active the result is 1, so the first tab
    /// keeps its red dot.
    /// </summary>
    private void checkPointRoleProps(ActivityTipTypes type)
    {
        int isNotice = 0;

        if (GameActivityTipsManager.GetActivityTipItem((int)ActivityTipTypes.RoleHp).IsActive)
        {
            isNotice = 1;
        }
        else if (GameActivityTipsManager.GetActivityTipItem((int)ActivityTipTypes.RoleMp).IsActive)
        {
            isNotice = 1;
        }

        GameActivityTipsManager.OnChangeItemCountValue((int)ActivityTipTypes.RoleAttribute, isNotice);
    }

    private void RefreshAttribute()
    {
        // 1 updates the HP bar and 2 updates the MP bar, the same codes the hpmpChange event
        // passes to HPMPChange.
        HPMPChange(1);
        HPMPChange(2);
        EXPChange();

        // Old clones are destroyed before rebuilding so that repeated refreshes don't stack rows
        // in the grid.
        UIUtility.DestroyAllChild(simpleAttributeParent);
        int occ = PlayerInfo.GetInt(PlayerInfo.Type.Occupation);
        // Occupations 1 and 3 show the magic attack, hit and crit values. Every other occupation
        // shows the physical ones.
        if (occ == 1 || occ == 3)
        {
            AddSimpleAttribute(PlayerInfo.Type.mAttack);
            AddSimpleAttribute(PlayerInfo.Type.STR);
            AddSimpleAttribute(PlayerInfo.Type.mHit);
            AddSimpleAttribute(PlayerInfo.Type.mCrit);
        }
        else
        {
            AddSimpleAttribute(PlayerInfo.Type.pAttack);
            AddSimpleAttribute(PlayerInfo.Type.STR);
            AddSimpleAttribute(PlayerInfo.Type.pHit);
            AddSimpleAttribute(PlayerInfo.Type.pCrit);
        }

        // The call order sets the order of the cells in the grid.
        AddSimpleAttribute(PlayerInfo.Type.DEX);
        AddSimpleAttribute(PlayerInfo.Type.pDefense);
        AddSimpleAttribute(PlayerInfo.Type.mDefense);
        AddSimpleAttribute(PlayerInfo.Type.INT);
        AddSimpleAttribute(PlayerInfo.Type.pDodge);
        AddSimpleAttribute(PlayerInfo.Type.mDodge);
        AddSimpleAttribute(PlayerInfo.Type.VIT);
        AddSimpleAttribute(PlayerInfo.Type.pCritResistance);
        AddSimpleAttribute(PlayerInfo.Type.mCritResistance);
        SetBreakBtnName();

        // height must start at 0 because AddDetailedTitle adds each block's height to it and
        // places the next title below the total.
        height = 0;
        UIUtility.DestroyAllChild(detailedParent);
        detailedContent.sizeDelta = Vector2.zero;

        // The second argument must match the number of AddDetailedAttribute calls that follow,
        // because it sizes the block. With 7 rows the block is (3 + 1 + 1) × 35 + 2 = 177 pixels.
        Transform parentTrans = AddDetailedTitle(GameGlobal.GetLang("基础"), 7);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.MaxHp);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.MaxMp);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.Xiuwei);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.Xiulian);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.Lucky);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.PkPoint);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.ActivityValue);

        // With 10 rows this block takes (5 + 0 + 1) × 35 + 2 = 212 pixels, so it starts at y =
        // -177 and ends at 389.
        parentTrans = AddDetailedTitle(GameGlobal.GetLang(GameGlobal.GetLang("攻击")), 10);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.pMinAttack);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.pMaxAttack);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.mMinAttack);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.mMaxAttack);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.pHit);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.mHit);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.pCrit);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.pCritDamage);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.mCrit);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.mCritDamage);

        parentTrans = AddDetailedTitle(GameGlobal.GetLang("防御"), 8);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.pDefense);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.mDefense);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.pDodge);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.mDodge);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.pCritResistance);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.mCritResistance);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.pCritResistanceDatage);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.mCritResistanceDatage);

        parentTrans = AddDetailedTitle(GameGlobal.GetLang("抗性"), 8);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.FireResistance);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.LightningResistance);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.WindResistance);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.IceResistance);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.DrugResistance);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.DeDizziness);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.DeImmobilize);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.DeSlowDown);

        parentTrans = AddDetailedTitle(GameGlobal.GetLang("控制增强"), 3);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.ReinfDizziness);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.ReinfImmobilize);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.ReinfSlowDown);

        parentTrans = AddDetailedTitle(GameGlobal.GetLang("忽视抗性"), 5);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.IgnoreDeFireV);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.IgnoreDeElectricityV);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.IgnoreDeWindV);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.IgnoreDeIceV);
        AddDetailedAttribute(parentTrans, PlayerInfo.Type.IgnoreDePoisonV);

        RefreshFruit();
        // Creating the model again here applies _fRememberRotY to the new instance.
        ShowRoleModel();

        // The score root is faded in from transparent to opaque over 0.4 seconds with DOTween on
        // each refresh.
        _scoreRoot.alpha = 0f;
        _scoreRoot.DOFade(1f, 0.4f);
        _txtFightScore.text = string.Format("{0}{1}", GameGlobal.GetLang("战力:"), PlayerInfo.GetAllFightingPoint());
    }

    /// <summary>
    /// type 1 updates HP and type 2 updates MP. Other values change nothing.
    /// </summary>
    private void HPMPChange(int type)
    {
        switch (type)
        {
            case 1:
                // The slider gets current over max as a float. For example, 350 HP of 500 gives
                // 0.7.
                Attribute.Find("Right/Simple/Hp/Slider").GetComponent<Slider>().value = PlayerInfo.GetInt(PlayerInfo.Type.Hp) / (float)PlayerInfo.GetInt(PlayerInfo.Type.MaxHp);
                Attribute.Find("Right/Simple/Hp/Slider/Text").GetComponent<Text>().text = string.Format("<color=#FFFFFFFF>{0}/</color><color=#FFFFFFFF>{1}</color>", PlayerInfo.GetInt(PlayerInfo.Type.Hp), PlayerInfo.GetInt(PlayerInfo.Type.MaxHp));
                break;
            case 2:
                Attribute.Find("Right/Simple/Mp/Slider").GetComponent<Slider>().value = PlayerInfo.GetInt(PlayerInfo.Type.Mp) / (float)PlayerInfo.GetInt(PlayerInfo.Type.MaxMp);
                Attribute.Find("Right/Simple/Mp/Slider/Text").GetComponent<Text>().text = string.Format("<color=#FFFFFFFF>{0}/</color><color=#FFFFFFFF>{1}</color>", PlayerInfo.GetInt(PlayerInfo.Type.Mp), PlayerInfo.GetInt(PlayerInfo.Type.MaxMp));
                break;
        }
    }

    private void EXPChange()
    {
        // Experience is read as long and divided as float. For example, 1500 of 6000 gives a bar
        // at 0.25.
        Attribute.Find("Right/Simple/Exp/Slider").GetComponent<Slider>().value = PlayerInfo.GetLong(PlayerInfo.Type.Exp) / (float)PlayerInfo.GetLong(PlayerInfo.Type.MaxExp);
        Attribute.Find("Right/Simple/Exp/Slider/Text").GetComponent<Text>().text = string.Format("<color=#FFFFFFFF>{0}/</color><color=#FFFFFFFF>{1}</color>", PlayerInfo.GetLong(PlayerInfo.Type.Exp), PlayerInfo.GetLong(PlayerInfo.Type.MaxExp));
        Attribute.Find("Left/RoleName").GetComponent<Text>().text = string.Format("{0} Lv.{1}", PlayerInfo.GetStr(PlayerInfo.Type.Name), PlayerInfo.GetStr(PlayerInfo.Type.Level));
        // At the maximum level nothing happens. Below it, experience that has reached the cap
        // flags the attribute tab and updates the break button.
        if (isMaxLevel())
        {
        }
        else if (PlayerInfo.GetLong(PlayerInfo.Type.Exp) >= PlayerInfo.GetLong(PlayerInfo.Type.MaxExp))
        {
            // The red dot is raised only when the attribute tab isn't already open.
            if (!toggle1.isOn)
            {
                GameActivityTipsManager.OnChangeItemCountValue((int)ActivityTipTypes.RoleAttribute, 1);
            }
            SetBreakBtnName();
        }
        // The extra experience line is set only once role data exists, and otherwise keeps its
        // previous text.
        if (GameGlobal.Data.roleData != null)
        {
            TxtExpValue.text = GameGlobal.GetLang("迎头经验：") + GameGlobal.Data.roleData.HeadOnExp.ToString();
        }
    }

    /// <summary>
    /// Returns true only when the break node for the role's seal ID has UnlockManNum equal to -1
    /// and the role's level has reached that node's Limitlevel. Any missing role or node gives
    /// false.
    /// </summary>
    private bool isMaxLevel()
    {
        if (GameGlobal.IsRoleExist())
        {
            var graduateNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(GameGlobal.Data.roleData.ServerSealID);
            if (graduateNode != null)
            {
                if (graduateNode.UnlockManNum == -1)
                {
                    return GameGlobal.Data.roleData.Level >= graduateNode.Limitlevel;
                }
            }
        }
        return false;
    }

    #region BaseAttr
    /// <summary>
    /// Shared attack row that is edited in place instead of cloned. It is not under the grid that
    /// RefreshAttribute clears.
    /// </summary>
    private GameObject simpleAtkCell;
    private GameObject simpleAttributeCell;
    private Transform simpleAttributeParent;

    private void AddSimpleAttribute(PlayerInfo.Type type)
    {
        GameObject go = null;
        switch (type)
        {
            case PlayerInfo.Type.mAttack:
                {
                    // The single attack row is reused, so RemoveAllListeners below keeps listeners
                    // from piling up with each refresh.
                    go = simpleAtkCell;
                    string minAttack = PlayerInfo.GetStr(PlayerInfo.Type.mMinAttack);
                    string maxAttack = PlayerInfo.GetStr(PlayerInfo.Type.mMaxAttack);

                    // The numeric enum value is stored in the object name and parsed back in the
                    // click handler to tell the tip view which attribute was clicked.
                    go.name = ((int)type).ToString();
                    go.transform.GetComponent<Text>().text = PlayerInfo.GetStrName(PlayerInfo.Type.mAttack) + ":";
                    // The attack value is shown as min~max, built from the separate min and max
                    // attack values.
                    go.transform.Find("Text").GetComponent<Text>().text = string.Format("<color=#E7EBF6FF>{0}~</color><color=#E7EBF6FF>{1}</color>", minAttack, maxAttack);

                    go.GetComponent<Button>().onClick.RemoveAllListeners();
                    go.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        OnClickAttr(int.Parse(go.name), go.transform.localPosition);
                    });
                    break;
                }
            case PlayerInfo.Type.pAttack:
                {
                    go = simpleAtkCell;
                    string minAttack = PlayerInfo.GetStr(PlayerInfo.Type.pMinAttack);
                    string maxAttack = PlayerInfo.GetStr(PlayerInfo.Type.pMaxAttack);

                    go.name = ((int)type).ToString();
                    go.transform.GetComponent<Text>().text = PlayerInfo.GetStrName(PlayerInfo.Type.pAttack) + ":";
                    go.transform.Find("Text").GetComponent<Text>().text = string.Format("<color=#E7EBF6FF>{0}~</color><color=#E7EBF6FF>{1}</color>", minAttack, maxAttack);

                    go.GetComponent<Button>().onClick.RemoveAllListeners();
                    go.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        OnClickAttr(int.Parse(go.name), go.transform.localPosition);
                    });
                }
                break;
            default:
                // Other attributes get a fresh clone under the grid, which RefreshAttribute
                // empties first.
                go = UIUtility.AddCell(simpleAttributeCell, simpleAttributeParent);
                go.name = ((int)type).ToString();
                go.transform.GetComponent<Text>().text = PlayerInfo.GetStrName(type) + ":";
                go.transform.Find("Text").GetComponent<Text>().text = PlayerInfo.GetStr(type);
                if (GameGlobal.currentLanguage == "Korean")
                {
                    go.transform.GetComponent<Text>().fontSize = 10;
                    go.transform.Find("Text").GetComponent<Text>().fontSize = 10;
                }
                go.GetComponent<Button>().onClick.RemoveAllListeners();
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // The tip position adds the grid's local offset, because the clone's position
                    // is relative to the grid.
                    OnClickAttr(int.Parse(go.name), go.transform.localPosition + simpleAttributeParent.localPosition);
                });
                break;
        }
    }

    private void SetBreakBtnName()
    {
        // The level is read as a double and truncated to int for the break-table lookups.
        int backLevel = (int)PlayerInfo.GetDouble(PlayerInfo.Type.Level, null);
        BreakLevelNode backNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelnode(backLevel);
        if (backNode != null)
        {
            // Below ManualLevelup the button is shown disabled in level-up mode. Exactly at
            // ManualLevelup it is enabled in level-up mode (0). Above it, up to Limitlevel, it is
            // enabled in break mode (1). Levels above Limitlevel leave the button as it was.
            if (backLevel < backNode.ManualLevelup)
            {
                btn_break.interactable = false;
                txt_break.text = GameGlobal.GetLang("升级");
                currentBreakType = 0;
            }
            else if (backLevel == backNode.ManualLevelup)
            {
                btn_break.interactable = true;
                txt_break.text = GameGlobal.GetLang("升级");
                currentBreakType = 0;
            }
            else if (backLevel > backNode.ManualLevelup && backLevel <= backNode.Limitlevel)
            {
                btn_break.interactable = true;
                txt_break.text = GameGlobal.GetLang("突破");
                currentBreakType = 1;
            }
        }
    }

    #endregion BaseAttr

    #region DetailAttr
    private GameObject detailedTitleCell;
    private GameObject detailedAttributeCell;
    private RectTransform detailedParent;
    private RectTransform detailedContent;
    /// <summary>
    /// Running height of the detailed content, which AddDetailedTitle accumulates. RefreshAttribute
    /// resets it to 0.
    /// </summary>
    private float height = 0;
    private Button btn_break;
    private Text txt_break;
    /// <summary>
    /// 0 means the button is in level-up mode and 1 means break mode. SetBreakBtnName sets it.
    /// </summary>
    private int currentBreakType;
    private CanvasGroup _scoreRoot;
    private Text _txtFightScore;
    private UiItemControl _dragArea;
    private Vector2 _dragStartPos;

    /// <summary>
    /// Places a title clone at the current running height and reserves rows of 35 pixels for
    /// cellCount attributes in two columns, plus one row for the title and the offset. It then sets
    /// the scroll content to the total plus 10 and returns the block's Grid for its rows.
    /// </summary>
    private Transform AddDetailedTitle(string name, int cellCount)
    {
        GameObject go = UIUtility.AddCell(detailedTitleCell, detailedParent);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, -height, 0);
        go.transform.Find("Text").GetComponent<Text>().text = name;
        // cellCount / 2 + cellCount % 2 rounds up to whole two-column rows. For example, 5 cells
        // need 3 rows, plus 1 for the title, so 4 × 35 + 2 = 142.
        height += ((cellCount / 2) + (cellCount % 2) + 1) * 35 + _fheightOffset;
        detailedContent.sizeDelta = new Vector2(0f, height + 10);
        return go.transform.Find("Grid").transform;
    }

    /// <summary>
    /// Clones one detailed row into the given block grid, labels it with the attribute name and
    /// value, and wires a click that opens the attribute tip.
    /// </summary>
    private void AddDetailedAttribute(Transform parent, PlayerInfo.Type type)
    {
        GameObject go = UIUtility.AddCell(detailedAttributeCell, parent);
        go.name = ((int)type).ToString();
        go.transform.GetComponent<Text>().text = PlayerInfo.GetStrName(type) + ":";
        go.transform.Find("Text").GetComponent<Text>().text = PlayerInfo.GetStr(type);
        if (GameGlobal.currentLanguage == "Korean")
        {
            go.transform.GetComponent<Text>().fontSize = 12;
            go.transform.Find("Text").GetComponent<Text>().fontSize = 12;
            go.transform.Find("Text").GetComponent<Text>().resizeTextForBestFit = false;
        }
        go.GetComponent<Button>().onClick.RemoveAllListeners();
        go.GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            string str = string.Empty;
            // Only the Lucky row adds the computed rate text to the tip.
            if (type == PlayerInfo.Type.Lucky)
            {
                str = GetLuckyContent();
            }
            // The position adds the local offsets of each parent up to the scroll view, so the tip
            // is placed relative to the attribute panel's right side.
            OnClickAttr(int.Parse(go.name), go.transform.localPosition + parent.localPosition + parent.parent.localPosition + detailedParent.localPosition + detailedContent.localPosition + Attribute.transform.Find("Right/Detailed/Scroll View/Viewport").localPosition + Attribute.transform.Find("Right/Detailed/Scroll View").localPosition, str);
        });
    }

    #endregion DetailAttr

    /// <summary>
    /// Every attribute click goes through here. It packs the attribute index, a 2D position and
    /// optional extra text into a Par and pushes the tip view over this one.
    /// </summary>
    private void OnClickAttr(int index, Vector3 pos, string extraContent = "")
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        RoleInfoAttributeTipsView.Par par = new RoleInfoAttributeTipsView.Par();
        par.index = index;
        par.pos = new Vector2(pos.x, pos.y);
        par.m_ExtraContent = extraContent;
        UISystem.Push(new RoleInfoAttributeTipsViewContext(par), false);
    }

    /// <summary>
    /// The rate is Lucky × coefficient − correction, clamped to 0, with both factors read from
    /// system parameters. For example, Lucky 3, coefficient 10 and correction 5 give 25%. A
    /// negative result shows 0%.
    /// </summary>
    private string GetLuckyContent()
    {
        // int.Parse throws if the parameter is missing or not a whole number.
        int coefficient = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("LuckyCoefficient"));
        int correction = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("LuckyCorrection"));
        int LuckyValue = PlayerInfo.GetInt(PlayerInfo.Type.Lucky);
        int rate = LuckyValue * coefficient - correction;
        rate = (rate < 0) ? 0 : rate;

        string result = string.Format(" <color=green>{0}%</color>", rate);

        return result;
    }

    private void ShowTips(int goodsID)
    {
        // Builds display-only goods data for the ID and opens its tip at a fixed horizontal offset
        // of -170.
        GoodsData data = GlobalMethod.GetDummyGoodsDataMu(goodsID, 0, 0, 0, 0, 0, 1);
        TipsData tipsData = new TipsData(data, TipsSender.QuickEquip);
        tipsData.m_OverridePos = new Vector3(-170f, 0, 0);
        UISystem.Push(new TipsContext(tipsData), false);
    }

    /// <summary>
    /// Sorts out a break-button click. If the current level maps to a manual level-up entry, it
    /// checks experience and asks for confirmation before a level-up request. Otherwise it checks
    /// for a break entry, experience, cultivation value and the last table entry, and then asks for
    /// confirmation before a break request.
    /// </summary>
    private void DealWithBreakClick()
    {
        int curBackLevel = (int)PlayerInfo.GetDouble(PlayerInfo.Type.Level, null);
        int backManLevelId = DataTableManager.Get<ConfigBreakLevel>().GetBackManualLevelupToId(curBackLevel);
        // A non-zero ID means the current level needs a manual level-up and not a break.
        bool ischange = (backManLevelId != 0);
        if (ischange)
        {
            long losingExp = PlayerInfo.GetLong(PlayerInfo.Type.MaxExp);
            // Experience must be strictly greater than the bar maximum. Being exactly equal is
            // refused.
            bool isenougLosingExp = (GameGlobal.Data.roleData.Experience > losingExp);
            if (!isenougLosingExp)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您当前经验不足，不能进行升级！"));
                return;
            }

            BreakLevelNode backBreakLevelnod = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(backManLevelId);
            if (backBreakLevelnod != null)
            {
                string[] valuelist = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang(backBreakLevelnod.LevelupDesc), valuelist, delegate (int i)
                {
                    // The callback gets 1 for the first button and 2 for the second. Only 2 sends
                    // the request, and the level-up path sends 0 while the break path below sends
                    // 1.
                    switch (i)
                    {
                        case 1:
                            break;
                        case 2:
                            GameNetworkManager.SpriteRoleBreak(0);
                            break;
                        default:
                            break;
                    }
                });
            }
            return;
        }

        // An ID of 0 means no break is set for this level, and the hint shows the level at which
        // breaking opens.
        int backBreakLevelId = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelToId(curBackLevel);
        bool issetBreakLevel = (backBreakLevelId != 0);
        if (!issetBreakLevel)
        {
            int backLevel = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevel(curBackLevel);
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("突破功能将在{0}级开启！"), backLevel));
            return;
        }

        BreakLevelNode backBreakLevelRodes = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(backBreakLevelId);
        double Magicka = PlayerInfo.GetDouble(PlayerInfo.Type.Xiuwei, null);
        long requiredExp = PlayerInfo.GetLong(PlayerInfo.Type.MaxExp);
        bool ismaxExprience = (GameGlobal.Data.roleData.Experience > requiredExp);
        if (!ismaxExprience)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您当前经验不足，不能进行突破！"));
            return;
        }

        // The role's cultivation value must be at least the node's requirement. The hint shows
        // both with two decimals and the target level as Limitlevel + 1.
        bool isBack = (Magicka >= backBreakLevelRodes.Magicka);
        if (!isBack)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("当前修为是{0:N2}，突破到{1}级需要{2:N2}修为，升级技能可以增加修为"), Magicka, (backBreakLevelRodes.Limitlevel + 1), backBreakLevelRodes.Magicka));
            return;
        }

        // When the ID equals the entry count, the node is treated as the last one and its
        // description is shown only as a hint, with no request.
        if (backBreakLevelId == DataTableManager.Get<ConfigBreakLevel>().BreakLevelDic.Count)
        {
            HintMsgView.Hint(GameGlobal.GetLang(backBreakLevelRodes.BreakDesc));
            return;
        }

        string[] valuelist1 = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang(backBreakLevelRodes.BreakDesc), valuelist1, delegate (int i)
        {
            switch (i)
            {
                case 1:
                    break;
                case 2:
                    GameNetworkManager.SpriteRoleBreak(1);
                    break;
                default:
                    break;
            }
        });

    }

    #region 仙药

    /// <summary>
    /// The four fruit rows in order of strength, intelligence, dexterity and constitution. They are
    /// built once and updated on each refresh.
    /// </summary>
    private List<GameObject> fruitCells = new List<GameObject>();

    private void RefreshFruit()
    {
        Transform parent = Attribute.Find("Right/Fruit/Scroll View/Viewport/Grid");
        if (parent == null || !GameGlobal.IsRoleExist())
        {
            return;
        }
        // The goods IDs whose tips the four rows' icon buttons open, in the same order as the
        // names below.
        int[] GTs = { 5105, 5107, 5106, 5108 };
        // The rows are built only when the grid has no children, so later refreshes reuse the rows
        // in fruitCells.
        if (parent.childCount == 0)
        {
            string[] names = { GameGlobal.GetLang("力量"), GameGlobal.GetLang("智力"), GameGlobal.GetLang("敏捷"), GameGlobal.GetLang("体质") };
            for (int i = 0; i < 4; ++i)
            {
                GameObject cell = Attribute.Find("Right/FruitCell").gameObject;
                if (cell == null) { continue; }
                GameObject go = Instantiate(cell);
                if (go == null) { continue; }
                go.SetActive(true);
                go.transform.SetParent(parent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.transform.Find("Text").GetComponent<Text>().text = string.Format(GameGlobal.GetLang("{0}属性上限"), names[i]);

                // Copying the array entry into a loop-local variable gives each click handler its
                // own ID. Capturing i itself would give every handler the final value of i.
                int goodsID = GTs[i];
                go.transform.Find("IconQ").GetComponent<Button>().onClick.AddListener(() =>
                {
                    ShowTips(goodsID);
                });
                fruitCells.Add(go);
            }
        }

        // The updates below index all four rows, so fewer than four means there is nothing safe to
        // index.
        if (fruitCells.Count < 4) { return; }
        var breakLevelList = DataTableManager.Get<ConfigReincarnationPoint>().Dict;
        if (breakLevelList.Count == 0) { return; }
        int backLevel = (int)PlayerInfo.GetDouble(PlayerInfo.Type.Level, null);
        // The attribute caps come from the break node for the truncated current level.
        BreakLevelNode backLevelNode = DataTableManager.Get<ConfigBreakLevel>().GetBackFrutCountData(backLevel);

        GameObject go0 = fruitCells[0];
        int tv = PlayerInfo.GetInt(PlayerInfo.Type.TempSTR);
        GlobalMethod.AsynLoadSprite(go0.transform.Find("IconQ/Icon").GetComponent<Image>(), "goods", "5101");
        go0.transform.Find("Slider/Text").GetComponent<Text>().text = string.Format("<color=#08CE00FF>{0}/</color><color=#EDECEAFF>{1}</color>", tv, backLevelNode.Strength);
        // Each bar shows the current temporary attribute over the cap. For example, 40 of 160
        // gives 0.25.
        go0.transform.Find("Slider").GetComponent<Slider>().value = tv / (float)backLevelNode.Strength;

        go0 = fruitCells[1];
        tv = PlayerInfo.GetInt(PlayerInfo.Type.TempINT);
        GlobalMethod.AsynLoadSprite(go0.transform.Find("IconQ/Icon").GetComponent<Image>(), "goods", "5103");
        go0.transform.Find("Slider/Text").GetComponent<Text>().text = string.Format("<color=#08CE00FF>{0}/</color><color=#EDECEAFF>{1}</color>", tv, backLevelNode.Intelligence);
        go0.transform.Find("Slider").GetComponent<Slider>().value = tv / (float)backLevelNode.Intelligence;

        go0 = fruitCells[2];
        tv = PlayerInfo.GetInt(PlayerInfo.Type.TempDEX);
        GlobalMethod.AsynLoadSprite(go0.transform.Find("IconQ/Icon").GetComponent<Image>(), "goods", "5102");
        go0.transform.Find("Slider/Text").GetComponent<Text>().text = string.Format("<color=#08CE00FF>{0}/</color><color=#EDECEAFF>{1}</color>", tv, backLevelNode.Dexterity);
        go0.transform.Find("Slider").GetComponent<Slider>().value = tv / (float)backLevelNode.Dexterity;

        go0 = fruitCells[3];
        tv = PlayerInfo.GetInt(PlayerInfo.Type.TempVIT);
        GlobalMethod.AsynLoadSprite(go0.transform.Find("IconQ/Icon").GetComponent<Image>(), "goods", "5104");
        go0.transform.Find("Slider/Text").GetComponent<Text>().text = string.Format("<color=#08CE00FF>{0}/</color><color=#EDECEAFF>{1}</color>", tv, backLevelNode.Constitution);
        go0.transform.Find("Slider").GetComponent<Slider>().value = tv / (float)backLevelNode.Constitution;
    }

    #endregion 仙药

    #region Model

    /// <summary>
    /// Current leader model instance. It is set by ShowRoleModel, filled by Update while null, and
    /// rotated by drags.
    /// </summary>
    public GameObject oldRole = null;
    public NPCDialogAnimCtl roleAnimCtl;

    private void DragModel(PointerEventData eventData)
    {
        // The movement is measured since the last drag event, not since the drag began, because
        // the start point moves forward each time.
        Vector2 offset = new Vector2(eventData.position.x - _dragStartPos.x, eventData.position.y - _dragStartPos.y);
        _dragStartPos = eventData.position;
        // The turn is -0.5 × dx × 2, so -1 degree about Y for each horizontal pixel. For example,
        // a 10-pixel move right turns the model by -10 degrees, applied before its current
        // rotation.
        oldRole.transform.localRotation =
            Quaternion.Euler(0, -0.5f * offset.x * 2, 0)
            * oldRole.transform.localRotation;
        _fRememberRotY = oldRole.transform.localRotation.eulerAngles.y;
    }

    private void DragModelBegin(PointerEventData eventData)
    {
        _dragStartPos = eventData.position;
    }

    public Transform GetRolePoint()
    {
        return _RolePoint;
    }

    private Transform _RolePoint;

    private void ShowRoleModel()
    {
        // The model is created under the anchor with the stored Y angle. A new animation
        // controller is added only when a model comes back.
        GameObject role = NKRolesSpore.Instance.OnCreate3DLeaderPlayer(_RolePoint, 180f, _fRememberRotY, true);
        if (role != null)
        {
            oldRole = role;
            roleAnimCtl = oldRole.AddComponent<NPCDialogAnimCtl>();
        }
    }
    #endregion Model

    #endregion 属性面板

    #region FightPoint
    private RectTransform content;
    private Transform cell;
    private Transform cellParent;

    private void AwakeFightPoint()
    {
        // The cell template is hidden so that only its clones appear in the list.
        cell = Fighting.transform.Find("Scroll View/Cell");
        cell.gameObject.SetActive(false);
        cellParent = Fighting.transform.Find("Scroll View/Viewport/Cells");
        content = Fighting.transform.Find("Scroll View/Viewport/Cells").GetComponent<RectTransform>();
        content.sizeDelta = Vector2.zero;
    }

    private void ToggleValueChanged4(bool v)
    {
        Fighting.gameObject.SetActive(v);
        GlobalMethod.PlayUISound("ui_4", "ui");
    }

    private void RefreshFightPoint()
    {
        // Fight power is cached for fight types 1 to 10, which are the only keys
        // RefreshFightPointCells can find.
        for (int i = 1; i < 11; i++)
        {
            fightDic[(GetFightType)i] = PlayerInfo.GetFightPointByType((GetFightType)i);
        }

        // Level and rebirths are combined into one number. For example, level 45 with 2 rebirths
        // gives 245, which is compared with each entry's MinLv–MaxLv range.
        int backLevel = PlayerInfo.GetInt(PlayerInfo.Type.Level) + PlayerInfo.GetInt(PlayerInfo.Type.RebirthCount) * 100;
        content.sizeDelta = Vector2.zero;
        // The height and the old rows are cleared together, because SetFightPointCell adds to the
        // height once per new row.
        UIUtility.DestroyAllChild(cellParent);
        cellDic.Clear();

        foreach (var item in DataTableManager.Get<ConfigFightingView>().Dict)
        {
            // Both range ends are inclusive, so an entry with MinLv 245 or MaxLv 245 still shows
            // for 245.
            if (item.Value.MinLv > backLevel || item.Value.MaxLv < backLevel)
            {
                continue;
            }
            SetFightPointCell(item.Key);
        }
        RefreshFightPointCells();
        RefreshFightPointAll();

    }

    /// <summary>
    /// Clones one fight-power row for a config ID, fills its name, icon and go-to button, and grows
    /// the content by one cell height plus the grid's vertical spacing.
    /// </summary>
    private void SetFightPointCell(int id)
    {
        GameObject go = Instantiate(cell.gameObject);
        if (go == null)
            return;
        go.SetActive(true);
        go.name = id.ToString();
        go.transform.SetParent(cellParent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        NodeFightingView node = DataTableManager.Get<ConfigFightingView>().Dict[id];
        if (node != null)
        {
            go.transform.Find("Name").GetComponent<Text>().text = GameGlobal.GetLang(node.Name);
            go.transform.Find("BtnOpen").GetComponent<Button>().onClick.AddListener(() =>
            {
                UISystem.Push(new RoleInfoViewGotoContext(node), false);
                GlobalMethod.PlayUISound("ui_5", "ui");
            });
            go.transform.Find("Icon").GetComponent<Image>().LoadSprite("attribute", node.Icon);
        }
        float space = cellParent.GetComponent<GridLayoutGroup>().spacing.y;
        float cellHeight = go.GetComponent<RectTransform>().sizeDelta.y;
        content.sizeDelta += new Vector2(0f, cellHeight + space);
        // The row is stored by config ID so RefreshFightPointCells can fill its power texts.
        cellDic[id] = go;
    }

    private void RefreshFightPointAll()
    {
        int FightPoint = PlayerInfo.GetAllFightingPoint();
        Fighting.transform.Find("Title").GetComponent<Text>().text = (GameGlobal.GetLang("总战斗力:") + FightPoint);
    }

    private void RefreshFightPointCells()
    {
        foreach (var item in cellDic)
        {
            NodeFightingView node = DataTableManager.Get<ConfigFightingView>().Dict[item.Key];
            if (node != null)
            {
                // The suggested value is FightP2 once current power reaches FightP1, and FightP1
                // otherwise. For example, with FightP1 1000 and FightP2 2000, power 1200 shows
                // 2000 and power 800 shows 1000.
                int fp = fightDic[(GetFightType)node.Type];
                int rfp = (fp >= node.FightP1) ? node.FightP2 : node.FightP1;
                GameObject go = null;
                if (cellDic.TryGetValue(item.Key, out go))
                {
                    go.transform.Find("Condition").GetComponent<Text>().text = TeldeRia.Common.Data.GameGlobal.GetLang("当前战斗力") + string.Format(": {0}", fp);
                    go.transform.Find("FightPoint").GetComponent<Text>().text = TeldeRia.Common.Data.GameGlobal.GetLang("推荐战斗力") + string.Format(": {0}", rfp);
                }
            }
        }
    }

    #endregion FightPoint

    #region Integral
    private GameObject integralCell;
    private List<GameObject> integralList;
    private Transform integralParent;

    private void AwakeIntegral()
    {
        integralCell = Integral.Find("Cell").gameObject;
        integralParent = Integral.Find("Grid");
        integralCell.SetActive(false);
    }

    /// <summary>
    /// Only shows or hides the panel. Its rows are refreshed by OnEnter and by TryRefreshIntegral.
    /// </summary>
    private void ToggleValueChanged2(bool v)
    {
        Integral.gameObject.SetActive(v);
        GlobalMethod.PlayUISound("ui_4", "ui");
    }

    private void RefreshIntegral()
    {
        // The rows are rebuilt from the config on each call, and the row cells come from
        // UIUtility.AddCells for that many entries.
        parList.Clear();
        foreach (var item in DataTableManager.Get<ConfigAttributeIntegral>().AttributeIntegralXmlDic.Values)
        {
            Par par = new Par();
            par.ID = item.ID;
            par.Name = GameGlobal.GetLang(item.Name);
            par.Icon = item.Icon;
            par.GotoType = item.GotoType;
            parList.Add(par);
        }
        integralList = UIUtility.AddCells(integralCell, integralParent, parList.Count);

        for (int i = 0; i < integralList.Count; i++)
        {
            GameObject go = integralList[i];
            go.transform.Find("Name").GetComponent<Text>().text = parList[i].Name;
            // The go-to type picks which currency is shown. GetCoinType must know the same codes
            // that BtnClick handles.
            PlayerInfo.Type type = GetCoinType(parList[i].GotoType);
            // The go-to type is stored in the name and parsed back by the click handler.
            go.name = parList[i].GotoType.ToString();
            go.transform.Find("Coin").GetComponent<Text>().text = string.Format("{0}: {1}", PlayerInfo.GetStrName(type), GlobalMethod.ChangeStrColor(PlayerInfo.GetDouble(type ,null).ToString(), "E2E758FF"));
            go.transform.Find("Button/Text").GetComponent<Text>().text = GameGlobal.GetLang("前往");
            int level = 0;
            // SystemIsOpenByID fills level with the level needed to unlock. Rows for closed
            // systems are hidden, and the lock message is prepared for the click.
            bool isLife = GlobalMethod.SystemIsOpenByID(parList[i].GotoType, ref level);
            go.SetActive(isLife);
            string msg = string.Empty;
            if (!isLife)
            {
                msg = string.Format(GameGlobal.GetLang("角色{0}级开启{1}"), level, parList[i].Name);
            }
            go.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
            {
                GlobalMethod.PlayUISound("ui_4", "ui");
                BtnClick(int.Parse(go.name), isLife, msg);
            });
            // This one icon ID is loaded through LanguagesManager, and the others through
            // LoadSprite.
            if (parList[i].Icon == "614")
            {
                LanguagesManager.Instance.OnLoadSprite(integralList[i].transform.Find("Icon").GetComponent<Image>(), "goods", parList[i].Icon, false, false);
            }
            else
            {
                integralList[i].transform.Find("Icon").GetComponent<Image>().LoadSprite("goods", parList[i].Icon);
            }

        }
    }

    /// <summary>
    /// Shows the lock message for a closed system. Otherwise it opens the shop view for the go-to
    /// type and logs an error for unknown codes.
    /// </summary>
    private void BtnClick(int index, bool isLife, string msg)
    {
        if (!isLife)
        {
            HintMsgView.Hint(msg);
            return;
        }
        switch (index)
        {
            case 381:
                UISystem.Push(new TreasureShopContext(new TreasureShopCallInfo(TreasureShopEnum.None)), false);
                break;
            case 382:
                UISystem.Push(new LollipopShopContext(new LollipopShopCallInfo(-1, -1)), false);
                break;
            case 122:
                UISystem.Push(new AncientBattleShopContext(), false);
                break;
            case 11:
                UISystem.Push(new ArenaContext(new ArenaCallInfo(ArenaPageEnum.Shop, -1)), false);
                break;
            case 10001:
                MasterView.Par par = new MasterView.Par();
                par.Type = MasterView.OpenType.Shop;
                UISystem.Push(new MasterViewContext(par), false);
                break;
            default:
                NKDebugTool.LogErrorFormat("未知的前往类型: {0}", index);
                break;
        }
        GlobalMethod.PlayUISound("ui_3", "ui");
    }

    /// <summary>
    /// Maps a go-to code to the currency shown on its row. Unknown codes are logged and give Nono.
    /// </summary>
    private PlayerInfo.Type GetCoinType(int gotoType)
    {
        switch (gotoType)
        {
            case 381:
                return PlayerInfo.Type.Money3;
            case 382:
                return PlayerInfo.Type.Lolipop;
            case 122:
                return PlayerInfo.Type.AncientIntegral;
            case 11:
                return PlayerInfo.Type.ArenaIntegral;
            case 10001:
                return PlayerInfo.Type.MasterPoint;
            default:
                NKDebugTool.LogErrorFormat("未知的类型: {0}", gotoType);
                return PlayerInfo.Type.Nono;
        }

    }

    /// <summary>
    /// One integral row as read from the config, with its name already localized.
    /// </summary>
    private class Par
    {
        public int ID;
        public string Name;
        public string Icon;
        public int GotoType;
    }

    #endregion Integral.
}
