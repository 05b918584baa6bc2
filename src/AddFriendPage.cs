/*
 * Drives a friend panel with three views under one root: a player card that pages through the
 * cached recommendation list or shows a chosen search hit, a popup list of search results, and a
 * list of incoming friend applications built from the role's ApplyFriendDict. Awake caches child
 * objects by hierarchy path, wires the buttons and subscribes to UI-group logic events, so those
 * child paths must exist when the object wakes. Init chooses the view: changed pending
 * applications first, else a server request when no recommendations are cached, else the cached
 * list from its first entry. Requests go out through GameNetworkManager and their results return
 * as events that redraw the views. itemPool maps applicant role IDs to rows so single rows can be
 * removed later.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using TeldeRiaServer.Tools;

public class AddFriendPage : NKMonoBehaviour
{
    /// <summary>
    /// Set to true just before recommendation requests in Init and QuaryRecommend; this class never
    /// reads or resets it.
    /// </summary>
    public static bool isInit = false;

    /// <summary>
    /// Records which view opened the applications panel; OpenFriendApplyPanel sets it to Search.
    /// </summary>
    private enum ApplyPanelFrom
    {
        Main,
        Search
    }

    private Transform addSearchPagePanel;

    //search Page------------------------------start

    private Button btn_friendApply;
    private Button btn_lasePage;
    private Button btn_nextPage;
    private Button btn_addFriend;
    private Button btn_quary;
    private Button btn_search;
    private InputField searchInput;

    private GameObject infoPanel;
    private Image headIcon;
    private Image job;
    private Text levelText;
    private Text nameText;
    private Text uidText;
    private Text cityText;
    private Text otherNameText;
    private Text guildText;
    private Text distenceText;
    private Text sameFriendsText;

    private GameObject searchResultPanel;
    private GameObject searchResultItem;
    private Button btn_closeSearchResult;

    private ToggleGroup _searchResultGroup;

    /// <summary>
    /// Maps each search-result toggle to the player it shows, so SetFriendSelected can find the
    /// data from the toggle alone; rebuilt on every search result.
    /// </summary>
    private Dictionary<Toggle, RecommendFriendData> searchResultDic = new Dictionary<Toggle, RecommendFriendData>();
    //search Page------------------------------end

    //friendApply Page-------------------------start
    private GameObject applyPanel;
    private Text countMsg;
    private GameObject applyItem;

    private Button btn_back;
    private Button btn_allIgnore;
    private Button btn_allAgree;
    private Button btn_closeApply;

    private ToggleGroup friendApplyGroup;

    private GameObject RightPage_Empty;
    private GameObject Apply_Empty;
    /// <summary>
    /// Keyed by the applicant's OtherRoleID, so a row can be found and destroyed when a single
    /// application is handled.
    /// </summary>
    private Dictionary<int, FriendApplyItem> itemPool = new Dictionary<int, FriendApplyItem>();
    //friendApply Page-------------------------end

    private RecommendFriendData nowSelectedFriend;

    /// <summary>
    /// Position in RecommendFriendDataList shown on the card; reset to 0 for each new list and
    /// moved one step by the page buttons, whose interactable state SetButtonState keeps inside
    /// 0..Count-1.
    /// </summary>
    int recommendIndex;

    private ApplyPanelFrom enterFromType = ApplyPanelFrom.Main;

    void Awake()
    {
        addSearchPagePanel = transform.Find("Add_Search");
        addSearchPagePanel.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(CloseSearchPanel);
        // The sound is bound to pointer-down, separate from the click listener that closes the
        // panel.
        EventTriggerListener.Get(addSearchPagePanel.Find("Btn_Close").gameObject).onDown = delegate { GlobalMethod.PlayUISound("ui_8", "ui"); };
        btn_friendApply = addSearchPagePanel.Find("btn_FriendApply").GetComponent<Button>();

        btn_lasePage = addSearchPagePanel.Find("InfoPanel/btn_LastPage").GetComponent<Button>();
        btn_nextPage = addSearchPagePanel.Find("InfoPanel/btn_NextPage").GetComponent<Button>();
        btn_addFriend = addSearchPagePanel.Find("InfoPanel/btn_AddFriend").GetComponent<Button>();
        btn_quary = addSearchPagePanel.Find("btn_Quary").GetComponent<Button>();
        btn_search = addSearchPagePanel.Find("btn_Search").GetComponent<Button>();
        searchInput = addSearchPagePanel.Find("InputField").GetComponent<InputField>();
        // Returning '\0' rejects the typed character; a character is accepted only while the
        // measured length of the text plus that character stays at or below 36, so a character
        // that would bring it to 37 is dropped.
        searchInput.onValidateInput += delegate(string text, int charIndex, char addedChar)
        {
            return LanguagesManager.JudeNameLengthByBytes(text + addedChar) <= 36 ? addedChar : '\0';
        };

        infoPanel = addSearchPagePanel.Find("InfoPanel").gameObject;
        headIcon = addSearchPagePanel.Find("InfoPanel/HeadFrame/HeadImg").GetComponent<Image>();
        job = addSearchPagePanel.Find("InfoPanel/job").GetComponent<Image>();
        levelText = addSearchPagePanel.Find("InfoPanel/Level").GetComponent<Text>();
        nameText = addSearchPagePanel.Find("InfoPanel/Name").GetComponent<Text>();
        uidText = addSearchPagePanel.Find("InfoPanel/UID").GetComponent<Text>();
        cityText = addSearchPagePanel.Find("InfoPanel/City").GetComponent<Text>();
        otherNameText = addSearchPagePanel.Find("InfoPanel/OtherName").GetComponent<Text>();
        guildText = addSearchPagePanel.Find("InfoPanel/Guild").GetComponent<Text>();
        distenceText = addSearchPagePanel.Find("InfoPanel/Distence").GetComponent<Text>();
        sameFriendsText = addSearchPagePanel.Find("InfoPanel/SameFriends").GetComponent<Text>();

        RightPage_Empty = addSearchPagePanel.Find("RightPage_Empty").gameObject;

        searchResultPanel = transform.Find("SearchResultPanel").gameObject;
        searchResultItem = searchResultPanel.transform.Find("SearchResultItem").gameObject;
        btn_closeSearchResult = searchResultPanel.transform.Find("CloseSearchResult").GetComponent<Button>();
        _searchResultGroup = searchResultPanel.transform.Find("Scroll View/Viewport/Content").GetComponent<ToggleGroup>();


        applyPanel = transform.Find("FriendApplyPanel").gameObject;
        countMsg = applyPanel.transform.Find("MsgText").GetComponent<Text>();
        applyItem = applyPanel.transform.Find("ApplyItem").gameObject;
        // Init chooses the view again; ShowFriendApply has already cleared friendApplyChange, so
        // this returns to recommendations unless new applications arrived in the meantime.
        applyPanel.transform.Find("btn_back").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            Init();
        });
        applyPanel.transform.Find("btn_allIgnore").GetComponent<Button>().onClick.AddListener(IgnoreAll);
        applyPanel.transform.Find("btn_allAgree").GetComponent<Button>().onClick.AddListener(AgreeAll);
        // Both close buttons share CloseSearchPanel, which hides the whole root rather than only
        // the applications panel.
        applyPanel.transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(CloseSearchPanel);
        EventTriggerListener.Get(applyPanel.transform.Find("Btn_Close").gameObject).onDown = delegate { GlobalMethod.PlayUISound("ui_8", "ui"); };
        friendApplyGroup = applyPanel.transform.Find("Scroll View/Viewport/Content").GetComponent<ToggleGroup>();
        Apply_Empty = applyPanel.transform.Find("RightPage_Empty").gameObject;


        btn_friendApply.onClick.AddListener(OpenFriendApplyPanel);
        btn_lasePage.onClick.AddListener(LastPage);
        btn_nextPage.onClick.AddListener(NextPage);
        btn_addFriend.onClick.AddListener(AddFriend);
        btn_quary.onClick.AddListener(QuaryFriends);
        btn_search.onClick.AddListener(Search);
        btn_closeSearchResult.onClick.AddListener(() => { searchResultPanel.SetActive(false); });
        initialText();
        // Subscriptions are tied to this gameObject; search results, new or handled applications,
        // apply results and removed recommendations all arrive through these handlers.
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_GetRecommendFriendList, LogicEventName.GROUP_UI, ShowRecommendFriend);
        MonoEventManager.Subscribe<List<RecommendFriendData>>(gameObject, LogicEventName.EVE_GetFriendSearchResult, LogicEventName.GROUP_UI, ShowSearchResultFriend);
        MonoEventManager.Subscribe<ApplyFriendDataAddOrDel>(gameObject, LogicEventName.EVE_GetNewFriendApply, LogicEventName.GROUP_UI, AddNewFriendApplyItem);
        MonoEventManager.Subscribe<ApplyFriendType, int>(gameObject, LogicEventName.EVE_APPLY_FRIEND_Result, LogicEventName.GROUP_UI, RemoveFriendApplyItem);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_RemoveRecommendFriendData, LogicEventName.GROUP_UI, QuaryRecommend);
        LanguagesManager.Instance.SetTextsInChildren(transform);
        // Assigned after the bulk localization pass, so this value is the one left on the title.
        transform.Find("FriendApplyPanel/BG/TitelImage/Titel").GetComponent<Text>().text = GameGlobal.GetLang("申请列表");
    }
    /// <summary>
    /// Writes the localized labels by hierarchy path; MsgText gets a placeholder until a count is
    /// written by RefreshFriendApply, AddNewFriendApplyItem or RemoveFriendApplyItem.
    /// </summary>
    private void initialText()
    {

        Transform addSearch = transform.Find("Add_Search/InfoPanel").transform;
        addSearch.Find("btn_LastPage/Text").GetComponent<Text>().text = GameGlobal.GetLang("上一页");
        addSearch.Find("btn_NextPage/Text").GetComponent<Text>().text = GameGlobal.GetLang("下一页");
        addSearch.Find("btn_AddFriend/Text").GetComponent<Text>().text = GameGlobal.GetLang("加为好友");
        transform.Find("Add_Search/btn_FriendApply/Text").GetComponent<Text>().text = GameGlobal.GetLang("好友申请");
        transform.Find("Add_Search/btn_Quary/Text").GetComponent<Text>().text = GameGlobal.GetLang("换一批");

        transform.Find("Add_Search/BG/TitelImage/Titel").GetComponent<Text>().text = GameGlobal.GetLang("添加好友");
        transform.Find("Add_Search/RightPage_Empty/word").GetComponent<Text>().text = GameGlobal.GetLang("暂时没有可推荐的玩家哦") + "," + GameGlobal.GetLang("试着搜索一下吧") + "!";

        transform.Find("SearchResultPanel/SearchResultItem/Text").GetComponent<Text>().text = GameGlobal.GetLang("基础属性");


        Transform applyPanel1 = transform.Find("FriendApplyPanel").transform;
        applyPanel1.Find("btn_back/Text").GetComponent<Text>().text = GameGlobal.GetLang("返回");
        applyPanel1.Find("Titel").GetComponent<Text>().text = GameGlobal.GetLang("申请列表");
        applyPanel1.Find("MsgText").GetComponent<Text>().text = GameGlobal.GetLang("申请列表");
        applyPanel1.Find("btn_allAgree/Text").GetComponent<Text>().text = GameGlobal.GetLang("全部接受");
        applyPanel1.Find("btn_allIgnore/Text").GetComponent<Text>().text = GameGlobal.GetLang("全部忽略");
        applyPanel1.Find("RightPage_Empty/word").GetComponent<Text>().text = GameGlobal.GetLang("没有收到好友请求") + "，" + GameGlobal.GetLang("主动一点说不定会有故事哦");

    }

    /// <summary>
    /// With no stored applications it re-runs Init and shows a hint without contacting the server;
    /// otherwise it sends AcceptAll with -1 in place of a role ID, and the result arrives through
    /// EVE_APPLY_FRIEND_Result in RemoveFriendApplyItem.
    /// </summary>
    private void AgreeAll()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict == null || GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.Count <= 0)
        {
            Init();
            HintMsgView.Hint(GameGlobal.GetLang("未收到好友申请！"));
        }
        else
        {
            GameNetworkManager.HANDLE_APPLY_FRIEND(TeldeRia.Common.Data.ApplyFriendType.AcceptAll, -1);
        }
    }
    /// <summary>
    /// Same flow as AgreeAll but sends IgnoreAll; the list is cleared only when the result event
    /// arrives.
    /// </summary>
    private void IgnoreAll()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict == null || GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.Count <= 0)
        {
            Init();
            HintMsgView.Hint(GameGlobal.GetLang("未收到好友申请！"));
        }
        else
        {
            GameNetworkManager.HANDLE_APPLY_FRIEND(TeldeRia.Common.Data.ApplyFriendType.IgnoreAll, -1);
        }
    }

    /// <summary>
    /// Clears the previous rows and their toggle map, sorts by OfflineTime, and builds one toggle
    /// per player in a shared group; the popup opens only when there is at least one result,
    /// otherwise a hint is shown.
    /// </summary>
    private void ShowSearchResultFriend(List<RecommendFriendData> list)
    {
        UIUtility.DestroyAllChild(_searchResultGroup.transform);
        searchResultDic.Clear();
        if (list != null)
            list.Sort(ListDataSort);
        if (list == null || list.Count <= 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您搜索的玩家不存在或不在线"));
        }
        else
        {
            for (int i = 0; i < list.Count; i++)
            {
                GameObject go = UIUtility.AddCell(searchResultItem, _searchResultGroup.transform);
                Toggle tgl = go.GetComponent<Toggle>();
                tgl.group = _searchResultGroup;
                searchResultDic.Add(tgl, list[i]);
                // tgl is declared inside the loop, so each handler captures its own toggle and
                // looks up the matching player.
                tgl.onValueChanged.AddListener(delegate(bool isOn)
                {
                    SetFriendSelected(isOn, tgl);

                });
                go.transform.Find("Text").GetComponent<Text>().text = list[i].RoleName;
                GlobalMethod.GetRoleHead(go.transform.Find("IconBG/Icon").gameObject, list[i].Occupation, list[i].RoleSex);
                go.transform.Find("IconBG/Text").GetComponent<Text>().text = list[i].Level.ToString();
            }
            searchResultPanel.SetActive(true);
        }
    }
    /// <summary>
    /// Ascending by OfflineTime: for values 5 and 9 it returns -1, so the player with 5 is listed
    /// first.
    /// </summary>
    private int ListDataSort(RecommendFriendData data, RecommendFriendData data1)
    {
        if (data.OfflineTime > data1.OfflineTime)
        {
            return 1;
        }
        else if (data.OfflineTime < data1.OfflineTime)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }


    /// <summary>
    /// Type 0 adds a row for a new application at the top of the list; Type 1 removes the row for
    /// an application that was accepted or refused.
    /// </summary>
    private void AddNewFriendApplyItem(ApplyFriendDataAddOrDel data)
    {
        if (data.Type == 0)//出现一条新申请
        {
            GameObject applyItemClone = UIUtility.AddCell(applyItem, friendApplyGroup.transform);
            applyItemClone.transform.SetAsFirstSibling();
            FriendApplyItem item = applyItemClone.GetComponent<FriendApplyItem>();
            item.SetFriendApplyItem(data.ApplyData);

            // The indexer is used instead of Add, so a repeated role ID replaces the entry instead
            // of throwing.
            itemPool[data.ApplyData.OtherRoleID] = item;
            applyItemClone.transform.SetAsFirstSibling();
            Apply_Empty.SetActive(false);
            // The count comes from ApplyFriendDict, so the dictionary must already hold the new
            // application when this event fires.
            countMsg.text = StringUtil.substitute(GameGlobal.GetLang("您有{0}条好友申请未处理"), GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.Count);
        }
        else if (data.Type == 1)//同意或拒绝申请(同意会加入好友)
        {
            if (itemPool.ContainsKey(data.ApplyData.OtherRoleID))
            {
                GameObject.Destroy(itemPool[data.ApplyData.OtherRoleID].gameObject);
                itemPool.Remove(data.ApplyData.OtherRoleID);
            }
        }
    }
    /// <summary>
    /// Handles the server result of an accept or ignore: first shows the empty state if no
    /// applications remain, then clears every row for the all-actions, or removes just the row for
    /// roleid; an ID with no row is ignored.
    /// </summary>
    private void RemoveFriendApplyItem(ApplyFriendType type, int roleid)
    {
        if (GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict == null || GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.Count <= 0)//没有未处理的申请
        {
            countMsg.text = StringUtil.substitute(GameGlobal.GetLang("您有{0}条好友申请未处理"), 0);
            Apply_Empty.SetActive(true);
        }

        if (type == ApplyFriendType.AcceptAll || type == ApplyFriendType.IgnoreAll)//清空列表
        {
            itemPool.Clear();
			UIUtility.DestroyAllChild(friendApplyGroup.transform);
        }
        else//同意或拒绝申请(同意会加入好友)
        {
            if (itemPool.ContainsKey(roleid))
            {
                Destroy(itemPool[roleid].gameObject);
                itemPool.Remove(roleid);
            }
        }
    }

    /// <summary>
    /// Only the toggle being switched on does anything; it shows that player on the card, closes
    /// the popup and disables paging, since the card no longer shows an entry of the recommendation
    /// list.
    /// </summary>
    private void SetFriendSelected(bool isOn, Toggle tgl)
    {
        if (isOn)
        {
            SetFriendInfo(searchResultDic[tgl]);
            searchResultPanel.SetActive(false);
            btn_lasePage.interactable = false;
            btn_nextPage.interactable = false;
        }
    }

    /// <summary>
    /// Called for EVE_GetRecommendFriendList and from Init, so each new or cached list starts at
    /// its first entry.
    /// </summary>
    private void ShowRecommendFriend()
    {
        recommendIndex = 0;
        RefreshSearshPanel();
    }
    /// <summary>
    /// With no recommendations it hides the card, moves the input, search and refresh buttons to
    /// the empty-state layout and shows the placeholder; otherwise it draws the entry at
    /// recommendIndex, which must be within range.
    /// </summary>
    private void RefreshSearshPanel()
    {
        addSearchPagePanel.gameObject.SetActive(true);
        if (PlayerInfo.recommendFriendList == null || PlayerInfo.recommendFriendList.RecommendFriendDataList == null || PlayerInfo.recommendFriendList.RecommendFriendDataList.Count <= 0)
        {
            infoPanel.SetActive(false);
            searchInput.transform.localPosition = new Vector3(143, -36);
            btn_search.transform.localPosition = new Vector3(400, -36);
            btn_quary.transform.localPosition = new Vector3(360, -220);
            RightPage_Empty.SetActive(true);
        }
        else
        {
            SetFriendInfo(PlayerInfo.recommendFriendList.RecommendFriendDataList[recommendIndex]);
            SetButtonState();
        }
    }

    private void SetButtonState()
    {
        btn_lasePage.interactable = recommendIndex > 0;
        // For Count 3: index 0 leaves previous off and next on, index 2 turns next off; with Count
        // 1 both are off.
        btn_nextPage.interactable = (recommendIndex < PlayerInfo.recommendFriendList.RecommendFriendDataList.Count - 1) && PlayerInfo.recommendFriendList.RecommendFriendDataList.Count > 1;
    }

    /// <summary>
    /// Stores the player for AddFriend and moves the controls back to the card layout, undoing the
    /// positions set for the empty state.
    /// </summary>
    private void SetFriendInfo(RecommendFriendData recommendFriendData)
    {
        nowSelectedFriend = recommendFriendData;
        infoPanel.SetActive(true);
        RightPage_Empty.SetActive(false);
        searchInput.transform.localPosition = new Vector3(143, 197);
        btn_search.transform.localPosition = new Vector3(400, 199);
        btn_quary.transform.localPosition = new Vector3(63.1f, -219);
        string iconPath = GetIconPathByOccupation(recommendFriendData.Occupation);
        // Icon name is the occupation prefix plus m for RoleSex 0 and f for anything else, e.g. a
        // soldier with RoleSex 0 gives "zs_m".
        string iconName = recommendFriendData.RoleSex == 0 ? "m" : "f";
        headIcon.LoadSprite("space", string.Format("{0}_{1}", iconPath, iconName), false, null, false);
        job.LoadSprite("space", string.Format("job_{0}", iconPath), true, null, false);
        nameText.text = recommendFriendData.RoleName;
        // Empty city, signature and guild fields fall back to localized defaults; non-empty ones
        // are passed through GetLang as well.
        if (recommendFriendData.GpsPos == string.Empty)
        {
            cityText.text = GameGlobal.GetLang("未知");
        }
        else
        {
            cityText.text = GameGlobal.GetLang(recommendFriendData.GpsPos);
        }
        levelText.text = "Lv." + recommendFriendData.Level;

        if (recommendFriendData.Signature == string.Empty)
        {
            otherNameText.text = GameGlobal.GetLang("签名:") + GameGlobal.GetLang("这家伙很懒");
        }
        else
        {
            otherNameText.text = GameGlobal.GetLang("签名:") + GameGlobal.GetLang(recommendFriendData.Signature);
        }

        if (recommendFriendData.BHName == string.Empty)
        {
            guildText.text = GameGlobal.GetLang("当前尚未加入公会");
        }
        else
        {
            guildText.text = GameGlobal.GetLang(recommendFriendData.BHName);
        }

        distenceText.text = GameGlobal.GetLang("未知");


        // Concatenating with string.Empty turns the numeric RoleID into text.
        uidText.text = string.Empty + recommendFriendData.RoleID;

        // CommonFriendNum fills the {0} slot of the localized pattern.
        sameFriendsText.text = string.Format(GameGlobal.GetLang("{0}位共同好友"), recommendFriendData.CommonFriendNum);
    }

    /// <summary>
    /// Maps the four ROLE_TYPE values to sprite prefixes; any other occupation returns an empty
    /// string, giving names such as "_m" and "job_".
    /// </summary>
    private string GetIconPathByOccupation(int occupation)
    {
        string iconPath = string.Empty;
        switch (occupation)
        {
            case (int)ROLE_TYPE.ST_SOLDIER:
                iconPath = "zs";
                break;
            case (int)ROLE_TYPE.ST_MAGE:
                iconPath = "fs";
                break;
            case (int)ROLE_TYPE.ST_SHAMAN:
                iconPath = "ps";
                break;
            case (int)ROLE_TYPE.ST_MONK:
                iconPath = "zl";
                break;
            default:
                break;
        }
        return iconPath;
    }

    /// <summary>
    /// Hides every view first so that only the one chosen below is visible; in the request branch
    /// nothing is shown until the recommendation event reaches ShowRecommendFriend.
    /// </summary>
    public void Init()
    {
        applyPanel.SetActive(false);
        addSearchPagePanel.gameObject.SetActive(false);
        infoPanel.SetActive(false);
        RightPage_Empty.SetActive(false);
        if (GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict != null && GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.Count > 0 && PlayerInfo.friendApplyChange == true)
        {
            ShowFriendApply();
        }
        else if (PlayerInfo.recommendFriendList == null || PlayerInfo.recommendFriendList.RecommendFriendDataList == null || PlayerInfo.recommendFriendList.RecommendFriendDataList.Count <= 0)
        {
            isInit = true;
            GameNetworkManager.RECOMMEND_FRIEND(0);
        }
        else
        {
            ShowRecommendFriend();
        }
    }
    /// <summary>
    /// Clears friendApplyChange so Init will not force this panel again until the flag is set, then
    /// rebuilds the rows before publishing the event that updates the application marker.
    /// </summary>
    private void ShowFriendApply()
    {
        PlayerInfo.friendApplyChange = false;
        applyPanel.SetActive(true);
        RefreshFriendApply();
        LogicEvnetSystem.Publish(LogicEventName.EVE_UpdateFriendApplyPoint, LogicEventName.GROUP_UI);
    }
    /// <summary>
    /// Full rebuild: drops every row and pool entry, then adds one row per stored application,
    /// newest ApplyTime first.
    /// </summary>
    private void RefreshFriendApply()
    {
        itemPool.Clear();
        UIUtility.DestroyAllChild(friendApplyGroup.transform);
        if (GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict == null || GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.Count <= 0)//没有未处理的申请
        {
            countMsg.text = StringUtil.substitute(GameGlobal.GetLang("您有{0}条好友申请未处理"), 0);
            Apply_Empty.SetActive(true);
        }
        else
        {
            Apply_Empty.SetActive(false);
            // The query is deferred and runs when the foreach enumerates it.
            var sortedDict = from objDic in GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict orderby objDic.Value.ApplyTime descending select objDic;
            countMsg.text = StringUtil.substitute(GameGlobal.GetLang("您有{0}条好友申请未处理"), GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.Count);
            foreach (KeyValuePair<int, ApplyFriendData> data in sortedDict)
            {
                GameObject applyItemClone = UIUtility.AddCell(applyItem, friendApplyGroup.transform);
                FriendApplyItem item = applyItemClone.GetComponent<FriendApplyItem>();

                item.SetFriendApplyItem(data.Value);
                itemPool[data.Value.OtherRoleID] = item;
            }
        }
    }

    //发出搜索请求
    private void Search()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Only null or empty text is refused; text of spaces is still sent.
        if (string.IsNullOrEmpty(searchInput.text))
        {
            HintMsgView.Hint(GameGlobal.GetLang("搜索内容不能为空"));
        }
        else
        {
            GameNetworkManager.SEARCH_FRIEND(searchInput.text);
            // The input is cleared as soon as the request is sent, before any result arrives.
            searchInput.text = "";
        }
    }

    /// <summary>
    /// Requests another batch: an empty list asks for 0, a list of more than one entry asks for
    /// Index + 1 (Index 2 gives 3), a single entry asks for 0 again, and a null recommendFriendList
    /// sends nothing.
    /// </summary>
    private void QuaryFriends()
    {
        GlobalMethod.PlayUISound("ui_13", "ui");
        if (PlayerInfo.recommendFriendList != null)
        {
            if (PlayerInfo.recommendFriendList.RecommendFriendDataList == null || PlayerInfo.recommendFriendList.RecommendFriendDataList.Count == 0)
            {
                GameNetworkManager.RECOMMEND_FRIEND(0);
            }
            else
            {
                if (PlayerInfo.recommendFriendList.RecommendFriendDataList.Count > 1)
                    GameNetworkManager.RECOMMEND_FRIEND(PlayerInfo.recommendFriendList.Index + 1);
                else
                    GameNetworkManager.RECOMMEND_FRIEND(0);
            }
        }
    }

    /// <summary>
    /// Runs when a recommended player is removed and asks again for the same batch Index, so the
    /// card is redrawn from a fresh list.
    /// </summary>
    private void QuaryRecommend()
    {
        if (PlayerInfo.recommendFriendList != null)
        {
            isInit = true;
            GameNetworkManager.RECOMMEND_FRIEND(PlayerInfo.recommendFriendList.Index);
        }
    }
    /// <summary>
    /// Uses nowSelectedFriend, which SetFriendInfo sets; the button sits on the info panel, which
    /// is shown only by SetFriendInfo.
    /// </summary>
    private void AddFriend()
    {
        GameNetworkManager.ModifyFriend(nowSelectedFriend.RoleID, nowSelectedFriend.RoleName, FriendType.Friend, -1);

    }

    /// <summary>
    /// Steps forward and redraws; staying in range relies on SetButtonState disabling the button at
    /// the last entry.
    /// </summary>
    private void NextPage()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        recommendIndex++;
        RefreshSearshPanel();
    }

    /// <summary>
    /// Steps back and redraws; the button is disabled at index 0 by SetButtonState.
    /// </summary>
    private void LastPage()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        recommendIndex--;
        RefreshSearshPanel();
    }

    /// <summary>
    /// Opens the applications panel from the search page even when friendApplyChange is false,
    /// which Init would otherwise require.
    /// </summary>
    private void OpenFriendApplyPanel()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        enterFromType = ApplyPanelFrom.Search;
        ShowFriendApply();
    }

    /// <summary>
    /// Hides the whole root, asks the server for friend groups and hides FriendView's input part.
    /// </summary>
    private void CloseSearchPanel()
    {
        gameObject.SetActive(false);
        GameNetworkManager.S_GetFriendsGroups();
        FriendView.shared.inputPart.SetActive(false);
    }
}
