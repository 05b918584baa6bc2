/*
 * Handles the follow list, the follow history and the space settings panel of the space view, plus
 * the server replies for the leave-message board. Buttons wired in selfChile_Awake and init_set
 * send requests through GameNetworkManager, and the Res_* handlers apply the replies. The replies
 * update the follow list shared in GameGlobal.Data.roleData and rebuild cloned cell rows. History
 * paging keeps the Time of the last record received per viewed role in historyListDict, and
 * isLastMsgDict flags lists with no more pages. LeaveMessageAwake creates isLastMsgDict, so it
 * must run before any handler here writes to it.
 */
using System;
using UnityEngine;
using UIFramework;
using UIFramework.Core;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.EventSystem;
using TeldeRia.Common;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using System.Collections.Generic;
using DG.Tweening;
public partial class SpaceView : BaseView
{
	/// <summary>
    /// 添加关注
    /// </summary>
    /// <param name="e"></param>
    void Res_AddSolicitude(NetworkEventArgs e)
    {
        // A positive DbID marks a newly stored follow record; zero or negative is the server
        // saying this role was already followed.
        ShowSolicitudeClientData itemdata = e.protoObj as ShowSolicitudeClientData;
        if (itemdata.DbID > 0)
        {
            // Flips the follow button label and appends the record to the shared follow list, so
            // later add/remove decisions in onSelfClick see it.
            AddSolicitud(itemdata);
            HintMsgView.Hint(GameGlobal.GetLang("关注成功"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("已经加过关注了"));
        }
    }
    /// <summary>
    /// 移除关注
    /// </summary>
    /// <param name="e"></param>
    void Res_RemoveSolicitude(NetworkEventArgs e)
    {
        // The first field is the result code: 0 removes the viewed role locally, -1 means it was
        // never followed, and any other code is ignored without a hint.
        int ret = int.Parse(e.fields[0]);
        switch (ret)
        {
            case 0:
                RemoveSolicitud();
                break;
            case -1:
                HintMsgView.Hint(GameGlobal.GetLang("还没加过关注"));
                break;
        }
    }


    /// <summary>
    /// 历史记录
    /// </summary>
    /// <param name="e"></param>
    void Res_HistoryList(NetworkEventArgs e)
    {
        SpaceNewsClientData itemdata = e.protoObj as SpaceNewsClientData;
        // A missing payload is treated the same as an empty history.
        if (itemdata == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("还没有历史记录"));
            return;
        }
        int ret = itemdata.Ret;
        switch (ret)
        {
            case 0:
                if (itemdata.newsRecordList == null)
                {
                    itemdata.newsRecordList = new List<NewsRecordClientData>();
                }
                if (itemdata.newsRecordList.Count > 0)
                {
                    // The Time of the page's last record becomes the paging cursor for the viewed
                    // role. If a page ends with Time 300, 300 is stored and the next get-more
                    // request sends 300.
                    long time = itemdata.newsRecordList[itemdata.newsRecordList.Count - 1].Time;
                    // Update-or-add, so each new page overwrites the previous cursor for the same
                    // role.
                    if (historyListDict.ContainsKey(_spaceSafeClientData.RoleID))
                    {
                        historyListDict[_spaceSafeClientData.RoleID] = time;
                    }
                    else {
                        historyListDict.Add(_spaceSafeClientData.RoleID, time);
                    }
                }
                // SetHistoryListShow appends rather than replaces, so pages accumulate until
                // onSelfClick clears the container.
                SetHistoryListShow(itemdata.newsRecordList);
                break;
            case -1:
                HintMsgView.Hint(GameGlobal.GetLang("空间需要30级开启"));
                break;
            // -2 is handled as the final page: it marks history as exhausted and hides get-more,
            // yet still shows any records it carried. The cursor is not updated here.
            case -2:
                if (itemdata.newsRecordList == null)
                {
                    itemdata.newsRecordList = new List<NewsRecordClientData>();
                }
                isLastMsgDict[LastMsg.history] = true;
                history_group_get_more.SetActive(false);
                SetHistoryListShow(itemdata.newsRecordList);
                break;
        }

    }

    /// <summary>
    /// Caches the follow and history panels under the self-space transform and wires their buttons;
    /// every onSelfClick case other than btn_add_follow uses the fields set here, so this must run
    /// first.
    /// </summary>
    void selfChile_Awake() {
        solicitBtn = selfSpace_trans.Find("solicitBtn").GetComponent<Button>();
        historyBtn = selfSpace_trans.Find("historyBtn").GetComponent<Button>();
        // The lambdas pass the button's GameObject name, so those names must equal the
        // "solicitBtn" and "historyBtn" labels in onSelfClick's switch.
        solicitBtn.onClick.AddListener(() => onSelfClick(solicitBtn.name));
        historyBtn.onClick.AddListener(() => onSelfClick(historyBtn.name));
        #region 关注
        solicitList = selfSpace_trans.Find("solicitList");
        solicit_returnBtn = solicitList.Find("btn_return").GetComponent<Button>();
        solicit_cellItem = solicitList.Find("cellitem").gameObject;
        solicit_Contain = solicitList.Find("Scroll View/Viewport/Content");
        solicit_desTxt = solicitList.Find("desTxt").gameObject;
        solicit_arrowImg = solicitList.Find("img_arrow").gameObject;
        solicit_returnBtn.onClick.AddListener(() => onSelfClick("solicit_returnBtn"));
        Space_ScrollRect solicit_scrollRect = solicitList.Find("Scroll View").GetComponent<Space_ScrollRect>();
        // The follow list passes no get-more object, no callback and LastMsg.none, so dragging
        // only drives the arrow image and never requests more data.
        ScrollDragMove(8, solicit_scrollRect, solicit_arrowImg.GetComponent<Image>(), null, null, LastMsg.none);
        #endregion

        #region 历史记录
        historyList = selfSpace_trans.Find("historyList");
        history_returnBtn = historyList.Find("btn_return").GetComponent<Button>();
        history_cellItem = historyList.Find("cellitem").gameObject;
        history_Contain = historyList.Find("Scroll View/Viewport/Content");
        history_desTxt = historyList.Find("desTxt").gameObject;
        history_arrowImg = historyList.Find("img_arrow").gameObject;
        //增加拉取
        history_group_get_more = historyList.Find("group_get_more").gameObject;


        history_returnBtn.onClick.AddListener(() => onSelfClick("history_returnBtn"));
        Space_ScrollRect history_scrollRect = historyList.Find("Scroll View").GetComponent<Space_ScrollRect>();
        // Get-more for history sends the cursor stored for the viewed role, so it relies on
        // Res_HistoryList having stored one; the dictionary indexer throws KeyNotFoundException
        // when the key is absent.
        ScrollDragMove(4, history_scrollRect, history_arrowImg.GetComponent<Image>(), history_group_get_more, () =>
            {
                GameNetworkManager.Send_HistoryList(ConfigSpaceParam.SpaceShowMaxCount, historyListDict[_spaceSafeClientData.RoleID]);
            }, LastMsg.history
            );
        #endregion
    }
    /// <summary>
    /// Dispatches by button name string; unknown names fall through and do nothing.
    /// </summary>
    void onSelfClick(string btn)
    {
        switch (btn)
        {
            case "btn_add_follow":
                // The local follow list decides the action: a viewed role already present sends a
                // remove, otherwise an add.
                if (!hasSolicitRoleId(_spaceSafeClientData.RoleID))
                {
                    GameNetworkManager.Send_AddSolicitude(_spaceSafeClientData.RoleID);
                }
                else
                {
                    GameNetworkManager.Send_RemoveSolicitude(_spaceSafeClientData.RoleID);
                }
                break;
            case "solicitBtn":
                // Every child of the self space is hidden, and the tip and get-more visibility is
                // saved so the return cases can restore it.
                foreach (Transform item in selfSpace_trans)
                {
                    item.gameObject.SetActive(false);
                }
                is_txt_self_tips = txt_self_tips.IsActive();
                is_self_group_get_more = self_group_get_more.activeSelf;
                solicitList.gameObject.SetActive(true);
                btn_settings.gameObject.SetActive(false);
                SetSolicitListShow();
                break;
            case "historyBtn":
                foreach (Transform item in selfSpace_trans)
                {
                    item.gameObject.SetActive(false);
                }
                is_txt_self_tips = txt_self_tips.IsActive();
                is_self_group_get_more = self_group_get_more.activeSelf;
                // Opening history resets the exhausted flag, the cursors and the old cells, then
                // asks for the first page with -1 in place of a cursor.
                isLastMsgDict[LastMsg.history] = false;
                historyListDict.Clear();
                historyList.gameObject.SetActive(true);
                btn_settings.gameObject.SetActive(false);
                history_group_get_more.SetActive(false);
                history_Contain.DestroyChildren();
                GameNetworkManager.Send_HistoryList(ConfigSpaceParam.SpaceShowMaxCount, -1);
                break;
            case "solicit_returnBtn":
                // Re-activating all children would show the tip and get-more regardless, so their
                // saved visibility is re-applied right after.
                foreach (Transform item in selfSpace_trans)
                {
                    item.gameObject.SetActive(true);
                }
                txt_self_tips.gameObject.SetActive(is_txt_self_tips);
                self_group_get_more.SetActive(is_self_group_get_more);
                historyList.gameObject.SetActive(false);
                solicitList.gameObject.SetActive(false);
                btn_settings.gameObject.SetActive(true);
                break;
            case "history_returnBtn":
                foreach (Transform item in selfSpace_trans)
                {
                    item.gameObject.SetActive(true);
                }
                // Leaving history also clears the cursors and destroys its cells, so the next open
                // starts from an empty list.
                img_self_arrow.gameObject.SetActive(false);
                txt_self_tips.gameObject.SetActive(is_txt_self_tips);
                self_group_get_more.SetActive(is_self_group_get_more);
                solicitList.gameObject.SetActive(false);
                history_group_get_more.SetActive(false);
                historyListDict.Clear();
                history_Contain.DestroyChildren();
                historyList.gameObject.SetActive(false);
                btn_settings.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 是否有 没关注
    /// </summary>
    bool hasSolicitRoleId(int roleId)
    {
        if (GameGlobal.Data.roleData == null)
        {
            return false;
        }
        if (GameGlobal.Data.roleData.ShowSolicitudeList == null)
        {
            GameGlobal.Data.roleData.ShowSolicitudeList = new List<ShowSolicitudeClientData>();
            return false;
        }
        // Matches on OtherRoleID and stops at the first hit.
        ShowSolicitudeClientData itemd = GameGlobal.Data.roleData.ShowSolicitudeList.Find(item => item.OtherRoleID == roleId);
        return itemd == null ? false : true;
    }
    /// <summary>
    /// Sets the button label to the unfollow text, then adds the record unless an entry with the
    /// same DbID is already present. For example, a second reply carrying DbID 7 is not added
    /// twice.
    /// </summary>
    void AddSolicitud(ShowSolicitudeClientData data)
    {
        Text text = btn_add_follow.transform.Find("Text").GetComponent<Text>();
        text.text = GameGlobal.GetLang("取消关注");
        if (GameGlobal.Data.roleData.ShowSolicitudeList == null)
        {
            GameGlobal.Data.roleData.ShowSolicitudeList = new List<ShowSolicitudeClientData>();
        }
        if (GameGlobal.Data.roleData.ShowSolicitudeList != null)
        {
            bool isholdone = false;
            foreach (ShowSolicitudeClientData item in GameGlobal.Data.roleData.ShowSolicitudeList)
            {
                if (item.DbID == data.DbID)
                {
                    isholdone = true;
                }
            }
            if (!isholdone)
            {
                GameGlobal.Data.roleData.ShowSolicitudeList.Add(data);
            }
        }
    }
    /// <summary>
    /// Restores the follow label and removes only the first entry whose OtherRoleID is the viewed
    /// role. The break after RemoveAt prevents the shifted indices from being read.
    /// </summary>
    void RemoveSolicitud()
    {
        Text text = btn_add_follow.transform.Find("Text").GetComponent<Text>();
        text.text = GameGlobal.GetLang("加关注");
        List<ShowSolicitudeClientData> list = GameGlobal.Data.roleData.ShowSolicitudeList;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].OtherRoleID == _spaceSafeClientData.RoleID)
            {
                list.RemoveAt(i);
                break;
            }
        }
    }
    #region 关注
    /// <summary>
    /// Rebuilds the follow panel from scratch: old cells are destroyed, and one clone of the
    /// template is made per follow record.
    /// </summary>
    void SetSolicitListShow()
    {
        solicit_Contain.DestroyChildren();
        if (GameGlobal.Data.roleData.ShowSolicitudeList == null)
        {
            GameGlobal.Data.roleData.ShowSolicitudeList = new List<ShowSolicitudeClientData>();
        }
        List<ShowSolicitudeClientData> list = GameGlobal.Data.roleData.ShowSolicitudeList;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject cellitem = GameObject.Instantiate(solicit_cellItem, solicit_Contain);
            cellitem.SetActive(true);
            Image icon_img = cellitem.transform.Find("img_role_icon").GetComponent<Image>();
            Text role_name_txt = cellitem.transform.Find("txt_role_name").GetComponent<Text>();
            Text level_txt = cellitem.transform.Find("txt_level").GetComponent<Text>();
            Button go_btn = cellitem.transform.Find("btn_space").GetComponent<Button>();
            // The record is declared inside the loop, so each row's closures capture their own
            // entry rather than the last one.
            ShowSolicitudeClientData solicitData = list[i];

            string roleDefaultPath = GetIconPathByOccupation(solicitData.occupationId);
            spriteLoaderExt.LoadSprite(icon_img, string.Format("head"), roleDefaultPath + GetIconPathBySex(solicitData.sex), false);
            role_name_txt.text = solicitData.otherName;
            level_txt.text = "Lv " + solicitData.otherLevel.ToString();

            // Clicking one's own entry does nothing; otherwise this requests that role's space and
            // hides the follow panel.
            go_btn.onClick.AddListener(delegate
            {
                if (solicitData.OtherRoleID == GameGlobal.Data.RoleID)
                {
                    return;
                }
                GameNetworkManager.GetSpaceData(solicitData.OtherRoleID, 3);
                solicitList.gameObject.SetActive(false);
            });
            Button btn_head = icon_img.transform.GetComponent<Button>();
            // The head icon plays a click sound and requests the other role's info; one's own
            // entry is skipped.
            btn_head.onClick.AddListener(delegate
            {
                if (solicitData.OtherRoleID == GameGlobal.Data.RoleID)
                {
                    return;
                }
                GlobalMethod.PlayUISound("ui_5", "ui");
                GameNetworkManager.Request_OtherRoleInfo(solicitData.OtherRoleID,12);
            });
        }
        // The placeholder text shows only when the follow list is empty.
        solicit_desTxt.SetActive(GameGlobal.Data.roleData.ShowSolicitudeList.Count <= 0);
    }
    #endregion 
    #region 历史记录
    /// <summary>
    /// Appends one cell per record without clearing the container, so earlier pages stay on screen.
    /// </summary>
    void SetHistoryListShow(List<NewsRecordClientData> newsRecordList)
    {
        for (int i = 0; i < newsRecordList.Count; i++)
        {
            GameObject cellitem = GameObject.Instantiate(history_cellItem, history_Contain);
            cellitem.SetActive(true);
            Image icon_img = cellitem.transform.Find("img_role_icon").GetComponent<Image>();
            Text role_name_txt = cellitem.transform.Find("txt_role_name").GetComponent<Text>();
            LinkImageText mood_content_txt = cellitem.transform.Find("txt_mood_content").GetComponent<LinkImageText>();
            NewsRecordClientData historyData = newsRecordList[i];

            string roleDefaultPath = GetIconPathByOccupation(historyData.Occupation);
            spriteLoaderExt.LoadSprite(icon_img, string.Format("head"), roleDefaultPath + GetIconPathBySex(historyData.Sex), false);
            role_name_txt.text = historyData.RoleName;
            GameObject img_flower = cellitem.transform.Find("Image").gameObject;
            // NewsType 1 shows the emoji-formatted title with the image visible, and 2 shows a
            // fixed "followed you" text with it hidden. Other types keep the template's text and
            // image state.
            if (historyData.NewsType == 1)
            {
                mood_content_txt.text = GameChatLogic.GetEmojiFormatText(historyData.NewsTitle, true);
                img_flower.SetActive(true);
            }
            else if (historyData.NewsType == 2)
            {
                mood_content_txt.text = GameGlobal.GetLang("关注了您");
                img_flower.SetActive(false);
            }
            Button btn_head = icon_img.transform.GetComponent<Button>();
            btn_head.onClick.AddListener(delegate
            {
                if (historyData.RoleID == GameGlobal.Data.RoleID)
                {
                    return;
                }
                GlobalMethod.PlayUISound("ui_5", "ui");
                GameNetworkManager.Request_OtherRoleInfo(historyData.RoleID,12);
            });
        }
        // The placeholder uses the container's child count, so cells from earlier pages keep it
        // hidden.
        history_desTxt.SetActive(history_Contain.childCount <= 0);
    }
    void SetAwake()
    {
        // The close mask and close button in init_set clear this flag again.
        isFirstOpen = true;
    }

    #endregion
    /// <summary>
    /// Binds the four settings toggles of the freshly loaded panel to SpaceSet values; Toggle4 is
    /// hidden and gets no listener.
    /// </summary>
    void init_set()
    {
        settog0 = detail_trans.Find("Image/Toggle0").GetComponent<Toggle>();
        settog1 = detail_trans.Find("Image/Toggle1").GetComponent<Toggle>();
        settog2 = detail_trans.Find("Image/Toggle2").GetComponent<Toggle>();
        settog3 = detail_trans.Find("Image/Toggle3").GetComponent<Toggle>();
        settog4 = detail_trans.Find("Image/Toggle4").GetComponent<Toggle>();
        settog4.gameObject.SetActive(false);
        settog0.onValueChanged.AddListener(delegate(bool isOn)
        {
            onTogClick(SpaceSet.OpenPos, isOn);
        });
        settog1.onValueChanged.AddListener(delegate(bool isOn)
        {
            onTogClick(SpaceSet.LimitFriend, isOn);
        });
        settog2.onValueChanged.AddListener(delegate(bool isOn)
        {
            onTogClick(SpaceSet.AllowFllowMe, isOn);
        });
        settog3.onValueChanged.AddListener(delegate(bool isOn)
        {
            onTogClick(SpaceSet.AllowIFocus, isOn);
        });
        hot_closeMask = detail_trans.Find("btn_mask").GetComponent<Button>();
        // The mask and the close button behave the same: they hide the panel and clear
        // isFirstOpen.
        hot_closeMask.onClick.AddListener(delegate()
        {
            group_set.gameObject.SetActive(false);
            isFirstOpen = false;
        });
        hot_closeBtn = detail_trans.Find("Image/closeBtn").GetComponent<Button>();
        hot_closeBtn.onClick.AddListener(delegate()
        {
            group_set.gameObject.SetActive(false);
            isFirstOpen = false;
        });

        EventTriggerListener onDownOrmoustDown = EventTriggerListener.Get(hot_closeBtn.gameObject);
        // The press-sound callback is created once and reused on later calls.
        if (onSetCloseDownSoundCallBack == null)
        {
            onSetCloseDownSoundCallBack = delegate(GameObject o)
            {
                GlobalMethod.PlayUISound("ui_8", "ui");
            };
        }
        onDownOrmoustDown.onDown = onSetCloseDownSoundCallBack;
        // Applies language text to every text under this view, including the panel just parented.
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    /// <summary>
    /// Loads the settings panel only while group_set has no children, so later calls reuse the same
    /// toggles.
    /// </summary>
    void InitSet()
    {
        if (group_set.childCount <= 0)
        {
            detail_trans = UIManager.Instance.LoadUiGameObject("View/Space_group_set").transform;
            detail_trans.SetParent(group_set);
            detail_trans.localScale = Vector3.one;
            detail_trans.localPosition = new Vector3(0, 0, 0);
            init_set();
        }
        // Any SetUp value above zero shows as on. Assigning isOn raises onValueChanged when the
        // value differs, which reaches onTogClick and sends the settings.
        spaceSetArr = _spaceSafeClientData.SetUp;
        if (settog0 != null && settog1 != null && settog2 != null && settog3 != null)
        {
            settog0.isOn = (spaceSetArr[0] > 0);
            settog1.isOn = (spaceSetArr[1] > 0);
            settog2.isOn = (spaceSetArr[2] > 0);
            settog3.isOn = (spaceSetArr[3] > 0);
        }
    }

    /// <summary>
    /// Writes 1 or 0 into the SetUp slot for the toggle, e.g. turning Toggle2 off writes 0 to index
    /// 2. It then sends the whole set together with the current location, signature and head key.
    /// </summary>
    void onTogClick(SpaceSet type,bool isOne)
    {
        int isOneVal = isOne == true ? 1 : 0;
        spaceSetArr = _spaceSafeClientData.SetUp;
        switch (type)
        {
            case SpaceSet.OpenPos:
                spaceSetArr[0] = isOneVal;
                break;
            case SpaceSet.LimitFriend:
                spaceSetArr[1] = isOneVal;
                break;
            case SpaceSet.AllowFllowMe:
                spaceSetArr[2] = isOneVal;
                break;
            case SpaceSet.AllowIFocus:
                spaceSetArr[3] = isOneVal;
                break;
        }
        SpaceStreamFromInfo spaceInfo = new SpaceStreamFromInfo();
        spaceInfo.RoleID = GameGlobal.Data.RoleID;
        spaceInfo.GeoPos = _spaceSafeClientData.GeoPos;
        spaceInfo.AutograPh = _spaceSafeClientData.AutograPh;
        spaceInfo.HeadportKey = _spaceSafeClientData.HeadportKey;
        spaceInfo.SetUp = spaceSetArr;
        GameNetworkManager.SetSpaceInfo(spaceInfo);
    }

    /// <summary>
    /// Takes setInfo's SetUp when given; with no setInfo the previous spaceSetArr is kept, and only
    /// a null one falls back to _spaceSafeClientData.SetUp.
    /// </summary>
    void SpaceSeting(SpaceStreamFromInfo setInfo)
    {
        if (setInfo != null)
        {
            spaceSetArr = setInfo.SetUp;
        }
        if (spaceSetArr == null && _spaceSafeClientData != null)
        {
            spaceSetArr = _spaceSafeClientData.SetUp;
        }
        if (spaceSetArr != null)
        {
            // The chosen array is written back into the space data before the toggles are
            // refreshed from it.
            _spaceSafeClientData.SetUp = spaceSetArr;
            if (settog0 != null && settog1 != null && settog2 != null && settog3 != null)
            {
                settog0.isOn = (spaceSetArr[0] > 0);
                settog1.isOn = (spaceSetArr[1] > 0);
                settog2.isOn = (spaceSetArr[2] > 0);
                settog3.isOn = (spaceSetArr[3] > 0);
            }
        }
    }

    /// <summary>
    /// Registers the server handlers by numeric message id and the logic-event subscriptions on
    /// this GameObject. It then replaces isLastMsgDict with a new empty dictionary, discarding any
    /// earlier flags.
    /// </summary>
    void LeaveMessageAwake()
    {
        MonoEventManager.AddServerMsgListener(gameObject, 1185, Res_GetLeaveMessageList);
        MonoEventManager.AddServerMsgListener(gameObject, 1186, Res_PubLeaveMessage);
        MonoEventManager.AddServerMsgListener(gameObject, 1187, Res_DelLeaveMessage);
        MonoEventManager.AddServerMsgListener(gameObject, 1180, Res_RecentVisitData);
        MonoEventManager.AddServerMsgListener(gameObject, 1181, Res_PlaceGift);
        MonoEventManager.AddServerMsgListener(gameObject, 1182, Res_FlowerRecode);
        MonoEventManager.AddServerMsgListener(gameObject, 1184, Res_Flower);
        MonoEventManager.Subscribe(gameObject, "SpaceView_leave_msg", "RefreshGiftGold", new LogicEvnetSystem.MyAction(Res_InitGiftGold));
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_AddGoodsGROUP_UI, shopGoods);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_Mod_GoodsValueGROUP_UI, shopGoods);
        isLastMsgDict = new Dictionary<LastMsg, bool>();
    }
    void Res_InitGiftGold()
    {
        // Returns early while the gift input field does not exist yet.
        if (gift_money_input == null)
        {
            return;
        }
        // Shows the sum of the two money types, formatted by ChangeNumColor.
        long total = PlayerInfo.GetLong(PlayerInfo.Type.Money2) + PlayerInfo.GetLong(PlayerInfo.Type.Money1);
        gift_money_input.text = GlobalMethod.ChangeNumColor(total);
    }

    void Res_GetLeaveMessageList(NetworkEventArgs e)
    {
        SpaceLeavMessClientData itemdata = e.protoObj as SpaceLeavMessClientData;
        if (itemdata != null)
        {
            // The reply is kept in _leaveMessageData, which Res_DelLeaveMessage later reads for
            // its count.
            _leaveMessageData = itemdata;
            switch (itemdata.Ret)
            {
                case 0:
                    starhasTxt.text = _leaveMessageData.PageView.ToString();
                    gifthasTxt.text = _leaveMessageData.GiftCount.ToString();
                    flowerhasTxt.text = _leaveMessageData.PopulariTy.ToString();
                    // A page with fewer than 10 messages is taken as the last one; for example, 7
                    // entries set the flag.
                    if (itemdata.LeavMessList.Count < 10)
                    {
                        isLastMsgDict[LastMsg.msgSpace] = true;
                    }
                    AddLeaveMessageByList(itemdata.LeavMessList);
                    break;
                case 1:
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("空间功能将在{0}级开放"), _SpaceOpenLevel));
                    break;
                case 2:
                    HintMsgView.Hint(GameGlobal.GetLang("对方空间未开启"));
                    break;
                case 3:
                    starhasTxt.text = _leaveMessageData.PageView.ToString();
                    gifthasTxt.text = _leaveMessageData.GiftCount.ToString();
                    flowerhasTxt.text = _leaveMessageData.PopulariTy.ToString();
                    // Ret 3 fills the counters and messages like Ret 0, but always marks the board
                    // as fully loaded.
                    isLastMsgDict[LastMsg.msgSpace] = true;
                    AddLeaveMessageByList(itemdata.LeavMessList);
                    break;
            }
            // The empty-board tip shows only when no message cells exist and the reply list is
            // empty.
            if (itemdata.LeavMessList != null)
            {
                if (lm_parent.childCount > 0)
                {
                    txt_lm_tips.gameObject.SetActive(false);
                }
                else
                {
                    txt_lm_tips.gameObject.SetActive(itemdata.LeavMessList.Count == 0);
                }
            }
        }
        // Get-more is hidden after every reply, whatever the result.
        msg_group_get_more.SetActive(false);
    }

    void Res_PubLeaveMessage(NetworkEventArgs e)
    {
        PubSpaceLeavMessClientData itemdata = e.protoObj as PubSpaceLeavMessClientData;
        if (itemdata != null)
        {
            switch (itemdata.Ret)
            {
                case 0:
                    // On success the new message is instantiated, and the scroll is set to 1,
                    // which is the top of a Unity ScrollRect.
                    InstantiateLeaveMsgData(itemdata.LeavMessData, lm_parent, true);
                    my_lm_scrollRect.verticalNormalizedPosition = 1;
                    break;
                case 1:
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("空间功能将在{0}级开放"), _SpaceOpenLevel));
                    break;
                case 2:
                    HintMsgView.Hint(GameGlobal.GetLang("被留言者的空间没有开启"));
                    break;
                case 3:
                    HintMsgView.Hint(GameGlobal.GetLang("留言板主人没有开启空间"));
                    break;
                case 4:
                    HintMsgView.Hint(GameGlobal.GetLang("存储失败"));
                    break;
                case 5:
                    HintMsgView.Hint(GameGlobal.GetLang("包含屏蔽字"));
                    break;
                case 6:
                    HintMsgView.Hint(GameGlobal.GetLang("对方限制了留言"));
                    break;
            }
        }
        // Both tips are hidden after every reply, whatever the result.
        txt_leave_message_tips.gameObject.SetActive(false);
        txt_lm_tips.gameObject.SetActive(false);
    }

    void Res_DelLeaveMessage(NetworkEventArgs e)
    {
        // The fields are the result code, a role id and a message id; the latter two are parsed
        // only on success.
        int ret = int.Parse(e.fields[0]);
        switch (ret)
        {
            case 0:
                int roleId = int.Parse(e.fields[1]);
                long leaveID = long.Parse(e.fields[2]);
                // The message is removed locally only when the reported role id is the current
                // player.
                if (GameGlobal.Data.RoleID == roleId)
                {
                    DelLeaveMessage(leaveID);
                }                
                break;
            case 1:
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("空间功能将在{0}级开放"), _SpaceOpenLevel));
                break;
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("留言已被删除"));
                break;
            case 3:
                HintMsgView.Hint(GameGlobal.GetLang("只能删除自己的留言"));
                break;
        }
        // The empty tip follows the count in _leaveMessageData's list.
        txt_lm_tips.gameObject.SetActive(_leaveMessageData.LeavMessList.Count <= 0);
    }
}
