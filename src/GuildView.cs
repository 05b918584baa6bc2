/*
 * Drives the guild screen: a set of tab pages and overlay pages that are loaded on first use and
 * switched by one current-page state. Assigning GuildPageNow reruns InitPrimaryView, which syncs
 * the tab toggles, shows only the selected tab page, hides every loaded overlay and then runs that
 * page's refresh or data request. Overlays such as building, event, practice, audit, list and shop
 * are opened through callbacks wired into the pages when they load, and are usually paired with
 * the shared mask. Server results arrive as MonoEventManager events subscribed in StartEx; they
 * update the cached PlayerInfo guild data and refresh whichever pages are loaded or visible.
 * OnEnter picks the starting state from the context data: no guild, an existing guild, a jump from
 * help, or a direct shop entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine.UI;
using UIFramework;
using System;
using UIFramework.Core;
using Spine.Unity;

public class GuildView : BaseView
{
    /// <summary>
    /// Current screen state. Main through Contribute each match one tab toggle; Create, Other and
    /// GuildList are states without a selected tab, and Other shows no page by itself, so the
    /// caller opens its own overlay after setting it.
    /// </summary>
    private enum GuildPageNowEnum
    {
        Main,
        Member,
        Welfare,
        Active,
        Contribute,
        Create,
        Other,
        GuildList
    }
    /// <summary>
    /// Records which flow opened the guild list, so CloseGuildListPage knows whether to close the
    /// whole view or return to the member tab. Its default value, CreatePage, is restored in
    /// PreExit.
    /// </summary>
    private enum PageFromEmun
    {
        CreatePage,
        MemberPage,
    }

    GuildPageNowEnum _guildPageNow;
    /// <summary>
    /// Setting this always rebuilds the view through InitPrimaryView, even when the value does not
    /// change, so assigning the same page again acts as a refresh.
    /// </summary>
    GuildPageNowEnum GuildPageNow
    {
        set
        {
            _guildPageNow = value;
            InitPrimaryView();
        }
        get
        {
            return _guildPageNow;
        }
    }
    PageFromEmun _pageFrom;

    #region ui pages
    /// <summary>
    /// Root_1 holds the tab pages and Root_2 the overlay pages opened on top of them.
    /// </summary>
    Transform Root_1;
    Transform Root_2;
    GuildMainPage MainPage;
    GuildMemberPage MemberPage;
    GuildWelfarePage WelfarePage;
    GuildContributePage ContributePage;
    GuildActivePage ActivePage;
    /// <summary>
    /// Shared backdrop shown while an overlay is open; InitPrimaryView hides it on every page
    /// change.
    /// </summary>
    Transform _mask;
    GameObject _guildBG;
    GameObject _newBG;

    /// <summary>
    /// Loads the main page prefab on first access, parents it to Root_1 at the origin and wires its
    /// building, event and message callbacks; later reads return the cached instance. It returns
    /// null only when the prefab fails to load.
    /// </summary>
    GuildMainPage _mainPage
    {
        get
        {
            if (MainPage == null)
            {
                var obj = UIManager.Instance.LoadUiGameObject("View/GuildMainPage", null);
                if (obj == null)
                    return null;
                obj.SetActive(true);
                obj.transform.SetParent(Root_1);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                MainPage = obj.GetComponent<GuildMainPage>();
                MainPage.showBuildingPage = ShowBuildingPage;
                MainPage.showEventPage = ShowEventPage;
                MainPage.showMsgWin = ShowMsgWin; 
            }            
            return MainPage;
        }
    }
    GuildMemberPage _memberPage
    {
        get
        {
            if (MemberPage == null)
            {
                var obj = UIManager.Instance.LoadUiGameObject("View/GuildMembersPage", null);
                if (obj == null)
                    return null;
                obj.SetActive(true);
                obj.transform.SetParent(Root_1);
                // The member page is the one tab page placed off the origin, shifted 62 units
                // along x.
                obj.transform.localPosition = new Vector3(62, 0, 0);
                obj.transform.localScale = Vector3.one;
                MemberPage = obj.GetComponent<GuildMemberPage>();
                MemberPage.openGuildListFromMember = OpenGuildListFromMember;
            }             
            return MemberPage;
        }
    }
    GuildWelfarePage _welfarePage
    {
        get
        {
            if (WelfarePage == null)
            {
                var obj = UIManager.Instance.LoadUiGameObject("View/GuildWelfarePage", null);
                if (obj == null)
                    return null;
                obj.SetActive(true);
                obj.transform.SetParent(Root_1);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                WelfarePage = obj.GetComponent<GuildWelfarePage>();
                WelfarePage.openGuildPractice = OpenGuildPractice;
                WelfarePage.openGuildShop = OpenGuildShop;
            }       
            return WelfarePage;
        }
    }
    GuildContributePage _contributePage
    {
        get
        {
            if (ContributePage == null)
            {
                var obj = UIManager.Instance.LoadUiGameObject("View/GuildContributePage", null);
                if (obj == null)
                    return null;
                obj.SetActive(true);
                obj.transform.SetParent(Root_1);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                ContributePage = obj.GetComponent<GuildContributePage>();
            }         
            return ContributePage;
        }
    }
    GuildActivePage _activePage
    {
        get
        {
            if (ActivePage == null)
            {
                var obj = UIManager.Instance.LoadUiGameObject("View/GuildActivePage", null);
                if (obj == null)
                    return null;
                obj.SetActive(true);
                obj.transform.SetParent(Root_1);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                ActivePage = obj.GetComponent<GuildActivePage>();
            }        
            return ActivePage;
        }
    }

    /// <summary>
    /// Overlay page instances; each stays null until its matching property below first loads it, so
    /// code that must not create a page checks these fields instead of the properties.
    /// </summary>
    GuildBuildingPage BuildingPage;
    GuildEventPage GuildEventPage;
    GuildPracticePage GuildPracticePage;
    GuildCreatePage CreatePage;
    GuildListPage GuildListPage;
    GuildMemberAduitPage GuildMemberAduitPage;
    GuildShopPage GuildShopPage;

    GuildBuildingPage _buildingPage
    {
        get
        {
            if (BuildingPage == null)
            {
                var obj = UIManager.Instance.LoadUiGameObject("View/GuildBuildingPage", null);
                if (obj == null)
                    return null;
                obj.SetActive(true);
                obj.transform.SetParent(Root_2);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                BuildingPage = obj.GetComponent<GuildBuildingPage>();
                BuildingPage.closeBuildingPage = CloseBuildingPage;
            }            
            return BuildingPage;
        }
    }
    GuildEventPage _guildEventPage
    {
        get
        {
            if (GuildEventPage == null)
            {
                var obj = UIManager.Instance.LoadUiGameObject("View/GuildEventPage");
                if (obj == null)
                    return null;
                obj.SetActive(true);
                obj.transform.SetParent(Root_2);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                GuildEventPage = obj.GetComponent<GuildEventPage>();
                GuildEventPage.closeEventPage = CloseEventPage;
            }            
            return GuildEventPage;
        }
    }
    GuildPracticePage _guildPracticePage
    {
        get
        {
            if (GuildPracticePage == null)
            {
                var obj = UIManager.Instance.LoadUiGameObject("View/GuildPracticePage");
                if (obj == null)
                    return null;
                obj.SetActive(true);
                obj.transform.SetParent(Root_2);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                GuildPracticePage = obj.GetComponent<GuildPracticePage>();
                GuildPracticePage.closePracticePage = ClosePracticePage;
            }            
            return GuildPracticePage;
        }
    }
    GuildCreatePage _createPage
    {
        get
        {
            if (CreatePage == null)
            {
                var obj = UIManager.Instance.LoadUiGameObject("View/GuildCreatePage");
                if (obj == null)
                    return null;
                obj.SetActive(true);
                obj.transform.SetParent(Root_2);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                CreatePage = obj.GetComponent<GuildCreatePage>();
                CreatePage.openGuildListFromCreate = OpenGuildListFromCreate;
            }            
            return CreatePage;
        }
    }
    GuildListPage _guildListPage
    {
        get
        {
            if (GuildListPage == null)
            {
                var obj = UIManager.Instance.LoadUiGameObject("View/GuildListPage");
                if (obj == null)
                    return null;
                obj.SetActive(true);
                obj.transform.SetParent(Root_2);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                GuildListPage = obj.GetComponent<GuildListPage>();
                GuildListPage.closeGuildListPage = CloseGuildListPage;
                GuildListPage.createOrQuitGuild = CreateOrQuitGuild;
            }          
            return GuildListPage;
        }
    }
    GuildMemberAduitPage _guildMemberAduitPage
    {
        get
        {
            if (GuildMemberAduitPage == null)
            {
                var obj = UIManager.Instance.LoadUiGameObject("View/GuildMemberAduitPage");
                if (obj == null)
                    return null;
                obj.SetActive(true);
                obj.transform.SetParent(Root_2);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                GuildMemberAduitPage = obj.GetComponent<GuildMemberAduitPage>();
                GuildMemberAduitPage.closeGuildMemberAduit = CloseGuildMemberAduit;
            }        
            return GuildMemberAduitPage;
        }
    }
    GuildShopPage _guildShopPage
    {
        get
        {
            if (GuildShopPage == null)
            {
                // The shop reuses the shared CommonShopView prefab and attaches a GuildShopPage
                // component at runtime, then reads that component back.
                var obj = UIManager.Instance.LoadUiGameObject("View/CommonShopView");
                if (obj == null)
                    return null;
                obj.SetActive(true);
                obj.transform.SetParent(Root_2);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.AddComponent<GuildShopPage>();
                GuildShopPage = obj.GetComponent<GuildShopPage>();
                GuildShopPage.closeGuildShop = CloseGuildShop;
            }        
            return GuildShopPage;
        }
    }
    #endregion

    GameObject _TabGrid;
    Toggle btn_GuildInfo;
    Toggle btn_GuildMember;
    Toggle btn_GuildWelfare;
    Toggle btn_GuildActive;
    Toggle btn_GuildContribute;

    Transform GuildMemberTipIcon = null;

    SkeletonGraphic _spineInBody = null;

    private CoinSpine coinSpine = null;
    /// <summary>
    /// Coin bar delivered asynchronously from Awake; it can still be null when PreExit runs, hence
    /// the check there.
    /// </summary>
    CoinSpine coin;
    /// <summary>
    /// Goods to highlight when the shop is entered directly; -1 means none, and UpdateMyGuildInfo
    /// reopens the shop only when it is positive.
    /// </summary>
    int _selectedGoodsID;
    /// <summary>
    /// Keeps the tab click sound silent while OnEnter sets the initial page; it is switched on once
    /// that setup is done.
    /// </summary>
    bool guildPlaySound;
    /// <summary>
    /// Caches child references by fixed hierarchy paths, so renaming a child breaks these lookups.
    /// Each toggle listener passes its own GameObject, whose name OnGuildValueChanged uses to pick
    /// the page.
    /// </summary>
    void Awake()
    {
        _spineInBody = transform.Find("UIBody/GuildTab").GetComponent<SkeletonGraphic>();
        _newBG = transform.Find("UIBody/bg").gameObject;
        Root_1 = transform.Find("UIBody/Root_1");
        Root_2 = transform.Find("UIBody/Root_2");
        _guildBG = transform.Find("UIBody/GuildBG").gameObject;
        transform.Find("UIBody/GuildBG/Btn_Close").gameObject.SetActive(false);

        _TabGrid = transform.Find("UIBody/GuildTab").gameObject;
        btn_GuildInfo = transform.Find("UIBody/GuildTab/btn_GuildInfo").GetComponent<Toggle>();
        btn_GuildMember = transform.Find("UIBody/GuildTab/btn_GuildMember").GetComponent<Toggle>();
        btn_GuildWelfare = transform.Find("UIBody/GuildTab/btn_GuildWelfare").GetComponent<Toggle>();
        btn_GuildActive = transform.Find("UIBody/GuildTab/btn_GuildActive").GetComponent<Toggle>();
        btn_GuildContribute = transform.Find("UIBody/GuildTab/btn_GuildContribute").GetComponent<Toggle>();
        GuildMemberTipIcon = this.transform.Find("UIBody/GuildTab/btn_GuildMember/ActivityTipIcon");
        _mask = transform.Find("UIBody/MaskBG");

        btn_GuildInfo.onValueChanged.AddListener(isOn => OnGuildValueChanged(isOn, btn_GuildInfo.gameObject));
        btn_GuildMember.onValueChanged.AddListener(isOn => OnGuildValueChanged(isOn, btn_GuildMember.gameObject));
        btn_GuildWelfare.onValueChanged.AddListener(isOn => OnGuildValueChanged(isOn, btn_GuildWelfare.gameObject));
        btn_GuildActive.onValueChanged.AddListener(isOn => OnGuildValueChanged(isOn, btn_GuildActive.gameObject));
        btn_GuildContribute.onValueChanged.AddListener(isOn => OnGuildValueChanged(isOn, btn_GuildContribute.gameObject));
        // The coin bar loads asynchronously; its back action pops the whole guild view.
        UIUtility.AysnAddCoinSpine(transform.Find("UIBody/GuildBG/CoinPoint"), delegate (CoinSpine coinSpine) {
            coin = coinSpine;
            coinSpine.SetMoneys(false, GameGlobal.GetLang("公会"), () => {
                UISystem.Pop(UIType.GuildView, true);
            });
        });
        // Shows the member tab's tip icon whenever the registered activity tip changes state, if
        // the icon exists.
        GameActivityTipsManager.RegActivityTipItem(5510, (s, e) =>
        {
            if (GuildMemberTipIcon != null)
                GuildMemberTipIcon.gameObject.SetActive(e.IsActive);
        }, false);
    }

    /// <summary>
    /// Resets the tab animation and coin bar so the next entry replays them, and restores the guild
    /// list return target to its default.
    /// </summary>
    public override void PreExit()
    {
        base.PreExit();
        SpineExt.ResetSpine(_spineInBody);
        if (coin != null)
        {
            coin.ResetPlay();
        }
        _pageFrom = PageFromEmun.CreatePage;
    }

    void OpenMainPage()
    {
        GuildPageNow = GuildPageNowEnum.Main;
    }

    /// <summary>
    /// Stores the new fund total in the cached guild data and refreshes the main and building pages
    /// when they are visible. Does nothing before guild data has arrived. Reading _mainPage here
    /// loads the main page if it was never created.
    /// </summary>
    void UpdateGuildFund(int money)
    {
        if (PlayerInfo.MyGuildDetailData == null)
            return;
        PlayerInfo.MyGuildDetailData.TotalMoney = money;
        if (_mainPage.gameObject.activeSelf)
            _mainPage.RefreshMainPage();
        if (BuildingPage != null && BuildingPage.gameObject.activeSelf)
            BuildingPage.RefreshBuildingPage();
    }

    /// <summary>
    /// Handles the guild-info refresh event. After a direct shop entry without cached data, OnEnter
    /// requests data and returns early, and this is where the shop opens once the data arrives with
    /// a positive goods id.
    /// </summary>
    void UpdateMyGuildInfo()
    {
        _mainPage.RefreshMainPage();
        if (_selectedGoodsID > 0)
            OpenGuildShop();
    }

    /// <summary>
    /// Subscriptions are tied to this GameObject in the UI group. Quitting and disbanding the guild
    /// share one handler, and EVE_UpdateMyGuildInfo resets the view to the main page.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_RefreshMyGuildInfo, LogicEventName.GROUP_UI, UpdateMyGuildInfo);
        MonoEventManager.Subscribe<int>(gameObject, LogicEventName.EVE_UpdateGuildFund, LogicEventName.GROUP_UI, UpdateGuildFund);
        MonoEventManager.Subscribe<int,int>(gameObject, LogicEventName.EVE_UpdateGuildBuilding, LogicEventName.GROUP_UI, UpdateGuildBuilding);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_UpdateMyGuildInfo, LogicEventName.GROUP_UI, OpenMainPage);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_RefreshMemberList, LogicEventName.GROUP_UI, UpdateMemberList);
        MonoEventManager.Subscribe<List<GameGuildEventProtoData>>(gameObject, LogicEventName.EVE_GetNewEventList, LogicEventName.GROUP_UI, ShowGuildEventPage);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_CreateGuildSuccess, LogicEventName.GROUP_UI, CreateSuccessResult);
        MonoEventManager.Subscribe<List<BangHuiMemberApplyData>>(gameObject, LogicEventName.EVE_GuildMemberAduitListResult, LogicEventName.GROUP_UI, RefreshAduitPage);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_BuyGuildItemResult, LogicEventName.GROUP_UI, BuyGuildItemCallBack);
        MonoEventManager.Subscribe<BangHuiMemberUpdateData>(gameObject, LogicEventName.EVE_MemberUpdate, LogicEventName.GROUP_UI, UpdateMember);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_QuitFromGuild, LogicEventName.GROUP_UI, QuitFromGuildForMemberPage);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_DestoryGuild, LogicEventName.GROUP_UI, QuitFromGuildForMemberPage);
        MonoEventManager.Subscribe<GameGuildEventProtoData>(gameObject, LogicEventName.SOCIETY_EVENTPUSH, LogicEventName.GROUP_UI, PushNewEvent);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_UPDATEBANGHUIBULLETIN, LogicEventName.GROUP_UI, UPDATEBANGHUIBULLETIN);
    }

    /// <summary>
    /// Updates the bulletin only if the main page has already been loaded.
    /// </summary>
    void UPDATEBANGHUIBULLETIN()
    {
        if( MainPage != null)
            MainPage.RefreshBulletin();

    }

    /// <summary>
    /// Prepends a pushed event so the list stays newest first, but only while the event page exists
    /// and is active in the hierarchy; otherwise the push is dropped here.
    /// </summary>
    void PushNewEvent(GameGuildEventProtoData data)
    {
        if (this.GuildEventPage == null || !this.GuildEventPage.gameObject.activeInHierarchy)
            return;
        this.GuildEventPage._guildEventsList.Insert(0,data);
        this.GuildEventPage.ShowGuildEventPage(this.GuildEventPage._guildEventsList);
    }
    /// <summary>
    /// Forwards building updates only to a loaded, visible building page.
    /// </summary>
    void UpdateGuildBuilding(int t0,int t1)
    {
        if (BuildingPage != null && BuildingPage.gameObject.activeInHierarchy)
            BuildingPage.UpdateGuildBuilding(t0,t1);
    }

    void SetSpineEnterState()
    {
        SpineExt.Play(_spineInBody, "animation");
    }

    /// <summary>
    /// Picks the starting state from the context data. With no data the player sees the main page
    /// if Faction is nonzero, otherwise the guild list. The string "other" lands on the create page
    /// without a guild, or on the main page followed by the practice overlay once data loads. Any
    /// other data is unboxed as the goods id for a direct shop entry, where closing the shop closes
    /// the whole view.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        SetSpineEnterState();
        guildPlaySound = false;
        if (context.ViewType.Data == null)
        {
            _selectedGoodsID = -1;
            needReset = true;
            if (GameGlobal.Data.CurrentSession.roleData.Faction != 0)
                GuildPageNow = GuildPageNowEnum.Main;
            else
            {
                GuildPageNow = GuildPageNowEnum.GuildList;
            }
            closeAll = false;
        }
        else if(context.ViewType.Data as string == "other")//从GuildHelpDlg跳到GuildViews的创建公会界面
        {
            _selectedGoodsID = -1;
            needReset = true;
            if (GameGlobal.Data.CurrentSession.roleData.Faction != 0)
            {
                GuildPageNow = GuildPageNowEnum.Main;
                StartCoroutine(showGuid());
            }
            else
                GuildPageNow = GuildPageNowEnum.Create;
            closeAll = false;
        }
        #region 商店的特殊处理
        else
        {
            closeAll = true;
            // The data must be a boxed int here; any other type makes this unboxing cast throw.
            _selectedGoodsID = (int)(context.ViewType.Data);
            needReset = false;
            if (PlayerInfo.MyGuildDetailData == null)
            {
                // Without cached guild data the shop waits: GetNewData clears and requests it, and
                // UpdateMyGuildInfo opens the shop when the refresh event arrives. This return
                // also skips the tab jump below.
                GetNewData(GameGlobal.Data.CurrentSession.roleData.Faction);
                return;
            }
            OpenGuildShop();
        }
        #endregion
        guildPlaySound = true;
        // The context must be a GuildContext here, since the result of the as-cast is dereferenced
        // directly. Big toggle 3 selects the welfare tab, then small toggle 1 clicks its shop
        // button and 2 its practice button.
        GuildContext guildContext = context as GuildContext;
        if (guildContext.m_GotoBigToggle == 3)
        {
            btn_GuildWelfare.isOn = true;
            if (guildContext.m_GotoSmallToggle == 1)
                _welfarePage._goGuildShop.onClick.Invoke();
            else if (guildContext.m_GotoSmallToggle == 2)
                _welfarePage._goGuildPractice.onClick.Invoke();
        }
    }
    /// <summary>
    /// Polls once per frame until guild data with a nonzero id is cached, then switches to the
    /// welfare tab and opens the practice overlay on it.
    /// </summary>
    IEnumerator showGuid()
    {
        while (bNoGuildData)
            yield return null;
        btn_GuildWelfare.isOn = true;
        OpenGuildPractice();
    }

    /// <summary>
    /// True while no guild detail is cached or the cached one has id 0; GetNewData sets the cache
    /// to null, so this stays true until the server reply fills it.
    /// </summary>
    bool bNoGuildData { get { return PlayerInfo.MyGuildDetailData == null || PlayerInfo.MyGuildDetailData.BHID == 0; } }

    #region 初始化UI
    /// <summary>
    /// Rebuilds the view for _guildPageNow. Toggles are synced only for tab states. Assigning isOn
    /// raises onValueChanged when the value changes, so a tab newly switched on re-enters this
    /// method through OnGuildValueChanged with the same page.
    /// </summary>
    void InitPrimaryView()
    {
        if (_guildPageNow != GuildPageNowEnum.Create && _guildPageNow != GuildPageNowEnum.Other && _guildPageNow != GuildPageNowEnum.GuildList)
        {
            btn_GuildInfo.isOn = GuildPageNowEnum.Main == _guildPageNow;
            btn_GuildMember.isOn = GuildPageNowEnum.Member == _guildPageNow;
            btn_GuildWelfare.isOn = GuildPageNowEnum.Welfare == _guildPageNow;
            btn_GuildActive.isOn = GuildPageNowEnum.Active == _guildPageNow;
            btn_GuildContribute.isOn = GuildPageNowEnum.Contribute == _guildPageNow;
        }
        // Backgrounds and tabs are shown by default here; the create, list and shop paths hide
        // them again afterwards.
        _newBG.SetActive(true);
        _guildBG.SetActive(true);
        _TabGrid.SetActive(true);

        // A tab page is touched only if already loaded or if it is the target, and the property
        // loads the target on demand. Example: moving to Member after the main page was loaded
        // hides the main page, while a never-loaded welfare page stays unloaded.
        if (MainPage == null && _guildPageNow != GuildPageNowEnum.Main)
        {
        }
        else
        {
            _mainPage.gameObject.SetActive(GuildPageNowEnum.Main == _guildPageNow);
        }
        if (MemberPage == null && _guildPageNow != GuildPageNowEnum.Member)
        {
        }
        else
        {
            _memberPage.gameObject.SetActive(GuildPageNowEnum.Member == _guildPageNow);
        }
        if (WelfarePage == null && _guildPageNow != GuildPageNowEnum.Welfare)
        {
        }
        else
        {
            _welfarePage.gameObject.SetActive(GuildPageNowEnum.Welfare == _guildPageNow);
        }
        if (ContributePage == null && _guildPageNow != GuildPageNowEnum.Contribute)
        {
        }
        else
        {
            _contributePage.gameObject.SetActive(GuildPageNowEnum.Contribute == _guildPageNow);
        }
        if (ActivePage == null && _guildPageNow != GuildPageNowEnum.Active)
        {
        }
        else
        {
            _activePage.gameObject.SetActive(GuildPageNowEnum.Active == _guildPageNow);
        }
        if (GuildListPage == null && _guildPageNow != GuildPageNowEnum.GuildList)
        {
        }
        else
        {
            _guildListPage.gameObject.SetActive(GuildPageNowEnum.GuildList == _guildPageNow);
        }

        // Every loaded overlay is hidden, including the list page just activated above for
        // GuildList; ShowCreateGuildListPage in the switch turns it back on.
        _mask.gameObject.SetActive(false);
        if (BuildingPage != null)
        { _buildingPage.gameObject.SetActive(false); }
        if (GuildEventPage != null)
        { _guildEventPage.gameObject.SetActive(false); }
        if (GuildPracticePage != null)
        { _guildPracticePage.gameObject.SetActive(false); }
        if (CreatePage != null)
        { _createPage.gameObject.SetActive(false); }
        if (GuildListPage != null)
        { _guildListPage.gameObject.SetActive(false); }
        if (GuildMemberAduitPage != null)
        { _guildMemberAduitPage.gameObject.SetActive(false); }
        if (GuildShopPage != null)
        { _guildShopPage.gameObject.SetActive(false); }
        // Welfare has no case, so its page is only shown, with no refresh call.
        switch (_guildPageNow)
        {
            case GuildPageNowEnum.Main:
                // No usable guild data yet: request it and refresh task states rather than drawing
                // the main page from an empty cache.
                if (bNoGuildData)
                {
                    GetNewData(GameGlobal.Data.CurrentSession.roleData.Faction);
                    RefreshGuildTask();
                }
                else
                {
                    _mainPage.RefreshMainPage();
                }
                break;
            case GuildPageNowEnum.Member:
                _memberPage.GetGuildMemberInfo();
                break;
            case GuildPageNowEnum.Create:
                ShowCreatePage();
                break;
            case GuildPageNowEnum.GuildList:
                ShowCreateGuildListPage();
                break;
            case GuildPageNowEnum.Contribute:
                ShowContributePage();
                break;
            case GuildPageNowEnum.Active:
                _activePage.ShowActivePage();
                break;
            // Other only clears the view; the caller opens the overlay it needs after setting the
            // state.
            case GuildPageNowEnum.Other:
                break;
        }
    }
    /// <summary>
    /// The page is refreshed before being shown; it is already active from InitPrimaryView when
    /// reached from there.
    /// </summary>
    void ShowContributePage()
    {
        _contributePage.RefreshContributePage();
        _contributePage.gameObject.SetActive(true);
    }
    /// <summary>
    /// Acts only on a toggle turning on, so the toggle turning off in the same switch is ignored;
    /// the sender's GameObject name picks the page.
    /// </summary>
    void OnGuildValueChanged(bool isOn, GameObject sender)
    {
        if (isOn)
        {
            if (guildPlaySound)
                GlobalMethod.PlayUISound("ui_4");
            if (sender.name == "btn_GuildInfo")
            {
                GuildPageNow = GuildPageNowEnum.Main;
            }
            if (sender.name == "btn_GuildMember")
            {
                GuildPageNow = GuildPageNowEnum.Member;
            }
            if (sender.name == "btn_GuildWelfare")
            {
                GuildPageNow = GuildPageNowEnum.Welfare;
            }
            if (sender.name == "btn_GuildActive")
            {
                GuildPageNow = GuildPageNowEnum.Active;
            }
            if (sender.name == "btn_GuildContribute")
            {
                GuildPageNow = GuildPageNowEnum.Contribute;
            }
        }
    }
    #endregion

    #region button events

    //请求一次公会数据
    public void GetNewData(int bhid)
    {
        // Clears the cache before requesting, so bNoGuildData reads true until the reply arrives;
        // showGuid waits on exactly that.
        PlayerInfo.MyGuildDetailData = null;
        GameNetworkManager.SpriteQueryBangHuiDetail(bhid);
    }

    /// <summary>
    /// Practice opens as an overlay above the welfare tab without changing GuildPageNow;
    /// ClosePracticePage hides it and the mask again.
    /// </summary>
    void OpenGuildPractice()
    {
        GlobalMethod.PlayUISound("ui_3");
        _guildPracticePage.InitPracticeTopInfo();
        _guildPracticePage.gameObject.SetActive(true);
        _mask.gameObject.SetActive(true);
    }

    //从福利界面跳到商店的时候切换view和下显示的引导
    void OpenGuildShop()
    {
        GlobalMethod.PlayUISound("ui_3");
        // Switching to Other hides every page and overlay first; the shop is then shown alone with
        // the tabs hidden and receives the goods id and reset flag set in OnEnter.
        GuildPageNow = GuildPageNowEnum.Other;
        _guildShopPage.gameObject.SetActive(true);
        _TabGrid.SetActive(false);//社团界面中不需要显示tab按钮
        _guildShopPage.InitGuildShop(_selectedGoodsID, needReset);
    }

    /// <summary>
    /// Only asks the event page to fetch its list; the page becomes visible when
    /// EVE_GetNewEventList reaches ShowGuildEventPage.
    /// </summary>
    void ShowEventPage()
    {
        GlobalMethod.PlayUISound("ui_4");
        _guildEventPage.QuestEventList();
    }

    /// <summary>
    /// Plays the click sound only; no message window is opened here.
    /// </summary>
    void ShowMsgWin()
    {
        GlobalMethod.PlayUISound("ui_4");
    }

    /// <summary>
    /// The building overlay replaces the main page, which CloseBuildingPage later restores and
    /// refreshes.
    /// </summary>
    void ShowBuildingPage()
    {
        GlobalMethod.PlayUISound("ui_4");
        _buildingPage.RefreshBuildingPage();
        _mainPage.gameObject.SetActive(false);
        _mask.gameObject.SetActive(true);
        _buildingPage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Ignores the refresh unless the member tab is current and its page exists, so it never loads
    /// the page just for this.
    /// </summary>
    void UpdateMemberList()
    {
        if (GuildPageNow != GuildPageNowEnum.Member)
            return;
        if (MemberPage == null)
            return;
        _memberPage.RefreshGuildMemberPage(true);
    }

    /// <summary>
    /// Opens the guild list over the member flow; recording MemberPage makes closing the list
    /// return to the member tab. Unlike the create flow, the backgrounds stay visible, and the mask
    /// shows only when guild data exists.
    /// </summary>
    void OpenGuildListFromMember()
    {
        GlobalMethod.PlayUISound("ui_5");
        GuildPageNow = GuildPageNowEnum.Other;
        _guildListPage.gameObject.SetActive(true);
        _TabGrid.SetActive(false);
        _pageFrom = PageFromEmun.MemberPage;
        _mask.gameObject.SetActive(!bNoGuildData);
        _guildListPage.RefreshGuildListPage(true);
    }

    #endregion

    #region close UI

    void CloseEventPage()       //退出公会事件界面       GuildMainPage到GuildEventPage
    {       
        _guildEventPage.gameObject.SetActive(false);
        _mask.gameObject.SetActive(false);
        _mainPage.gameObject.SetActive(true);
        _mainPage.RefreshMainPage();
    }

    /// <summary>
    /// Response to the event list request: the event page is loaded if needed and takes the main
    /// page's place behind the mask.
    /// </summary>
    void ShowGuildEventPage(List<GameGuildEventProtoData> e)
    {
        _guildEventPage.ShowGuildEventPage(e);
        _mask.gameObject.SetActive(true);
        _mainPage.gameObject.SetActive(false);
    }

    void CloseBuildingPage()    //退出公会建设界面       GuildMainPage到GuildBuildingPage
    {
        _mask.gameObject.SetActive(false);
        _buildingPage.gameObject.SetActive(false);
        _mainPage.gameObject.SetActive(true);
        _mainPage.RefreshMainPage();
    }
    /// <summary>
    /// Used for the Create state: a full-screen page with tabs and both backgrounds hidden, and the
    /// mask only when guild data is cached.
    /// </summary>
    void ShowCreatePage()
    {
        _createPage.RefreshCreatePage();
        _createPage.gameObject.SetActive(true);
        _mask.gameObject.SetActive(!bNoGuildData);
        _TabGrid.SetActive(false);//不需要显示tab
        _guildBG.SetActive(false);
        _newBG.SetActive(false);
    }
    /// <summary>
    /// Same layout as ShowCreatePage, for the GuildList state; the list is refreshed before being
    /// shown.
    /// </summary>
    void ShowCreateGuildListPage()
    {
        _guildListPage.RefreshGuildListPage(true);
        _guildListPage.gameObject.SetActive(true);
        _mask.gameObject.SetActive(!bNoGuildData);
        _TabGrid.SetActive(false);
        _guildBG.SetActive(false);
        _newBG.SetActive(false);
    }

    /// <summary>
    /// Records CreatePage as the origin, so closing the list without a guild pops the whole view.
    /// </summary>
    void OpenGuildListFromCreate()          //打开 公会列表 界面       GuildCreatePage到GuildListPage
    {
        GuildPageNow = GuildPageNowEnum.Other;
        _guildListPage.gameObject.SetActive(true);
        _pageFrom = PageFromEmun.CreatePage;
        _TabGrid.SetActive(false);
        _guildBG.SetActive(false);
        _newBG.SetActive(false);
        _mask.gameObject.SetActive(!bNoGuildData);
        _guildListPage.RefreshGuildListPage(true);
    }

    /// <summary>
    /// Rebuilds the main page after creation; if no guild data is cached, InitPrimaryView requests
    /// it.
    /// </summary>
    void CreateSuccessResult()      //创建公会成功      GuildCreatePage到GuildMainPage
    {
        GuildPageNow = GuildPageNowEnum.Main;
        GameNetworkManager.SpriteUpdateBHVerify(GameGlobal.Data.roleData.Faction, 0);
    }

    void ClosePracticePage()
    {
        _guildPracticePage.gameObject.SetActive(false);
        _mask.gameObject.SetActive(false);
    }

    /// <summary>
    /// A player with a positive Faction leaves the guild through the list page; any other player is
    /// sent to the create page.
    /// </summary>
    void CreateOrQuitGuild()    //创建/退出公会      GuildListPage
    {
        GlobalMethod.PlayUISound("ui_5");
        if (GameGlobal.Data.CurrentSession.roleData.Faction > 0)
            _guildListPage.LeaveGuild();
        else
            GuildPageNow = GuildPageNowEnum.Create;

    }

    /// <summary>
    /// From the create flow the list closes the whole view only when the player has no guild, and
    /// otherwise does nothing; from the member flow it returns to the member tab.
    /// </summary>
    void CloseGuildListPage()   //关闭公会列表界面       GuildListPage
    {
        switch (_pageFrom)
        {
            case PageFromEmun.CreatePage:
                if (GameGlobal.Data.roleData.Faction <= 0)
                {
                    _guildListPage.gameObject.SetActive(false);
                    UISystem.Pop(UIType.GuildView);
                }
                break;
            case PageFromEmun.MemberPage:
                GuildPageNow = GuildPageNowEnum.Member;
                break;
        }
    }

    /// <summary>
    /// Returns early if the audit page was never loaded, so closing it never creates it.
    /// </summary>
    void CloseGuildMemberAduit()
    {
        if (GuildMemberAduitPage == null)
            return;
        _guildMemberAduitPage.gameObject.SetActive(false);
        _mask.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads the audit page on demand, passes it the applicant list and shows the mask behind it.
    /// </summary>
    void RefreshAduitPage(List<BangHuiMemberApplyData> t0)
    {
        _guildMemberAduitPage.RefreshAduitPage(t0);
        _mask.gameObject.SetActive(true);
    }

    /// <summary>
    /// True after a direct shop entry from OnEnter; then closing the shop pops the whole view
    /// instead of returning to the welfare tab.
    /// </summary>
    bool closeAll;
    void CloseGuildShop()
    {
        if (!closeAll)
        {
            _guildShopPage.gameObject.SetActive(false);
            _mask.gameObject.SetActive(false);
            _TabGrid.SetActive(true);
            GuildPageNow = GuildPageNowEnum.Welfare;
        }
        else
        {
            UISystem.Pop(UIType.GuildView);
        }
    }

    /// <summary>
    /// Reset flag handed to the shop by OpenGuildShop; OnEnter sets it false for a direct shop
    /// entry and true otherwise.
    /// </summary>
    bool needReset;
    /// <summary>
    /// After a purchase the shop is redrawn without reset, and the goods selection is cleared so a
    /// later info refresh does not reopen the shop.
    /// </summary>
    void BuyGuildItemCallBack()
    {
        _guildShopPage.needReset = false;
        if (GuildShopPage == null)
            return;
        _selectedGoodsID = -1;
        _guildShopPage.RefreshGuildShopPage();
    }


    /// <summary>
    /// Refreshes only pages already loaded, and only once a member list is cached.
    /// </summary>
    void UpdateMember(BangHuiMemberUpdateData data)
    {
        if (PlayerInfo.MyGuildMemberList == null)
            return;
        if (MemberPage != null)
            MemberPage.RefreshGuildMemberPage(true);
        if (MainPage != null)
            MainPage.RefreshMainPage();
    }

    /// <summary>
    /// Leaving or disbanding the guild clears both guild caches, closes the view and refreshes task
    /// state, so nothing stale stays cached for the next open.
    /// </summary>
    void QuitFromGuildForMemberPage()
    {
        PlayerInfo.MyGuildMemberList = null;
        PlayerInfo.MyGuildDetailData = null;
        UISystem.Pop(UIType.GuildView);
        RefreshGuildTask();
    }

    /// <summary>
    /// Re-evaluates every task's state through the shared TaskManager; used after guild data is
    /// requested or cleared.
    /// </summary>
    void RefreshGuildTask()
    {
        TaskManager.shared.RefreshAllTaskState();
    }
    #endregion
}
