/*
 * Handles the server replies for a player's space message board (recent visitors, placing gifts,
 * flower records and sending flowers) and builds and wires the leave-message panel together with
 * its star, gift, flower and send-flower sub-panels. InitLeaveMessage loads the panel prefab the
 * first time it is needed, and init_level_msg then caches its children and registers all
 * listeners. After that, InitLeaveMessage resets the per-space state and requests the first page
 * of messages. Later pages are requested from ScrollDragMove callbacks, which pass a cursor: the
 * PubTime of the last loaded message, or the LastFlowerTime that Res_FlowerRecode stores in
 * flowerlastDict. _spaceSafeClientData.RoleID identifies whose space is shown, and the handlers
 * and requests here key on it throughout.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TeldeRia.Client;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GameGlobal = TeldeRia.Common.Data.GameGlobal;

public partial class SpaceView : BaseView
{
    // 显示信息事件处理
    private void Res_RecentVisitData(NetworkEventArgs e)
    {
        // The payload arrives as a deserialized proto object, while Res_PlaceGift and Res_Flower
        // read string fields instead.
        var data = e.protoObj as RecentVisitData;
        var ret = data.Ret;
        switch (ret)
        {
            case 0:
            {
                var msgList = data.recentVisitClientDataList;
                for (var i = 0; i < msgList.Count; i++)
                {
                    // Drops the space owner's own visits from the list. The i-- re-checks the
                    // element that RemoveAt shifts into slot i, so runs of the owner are all
                    // removed. For example, [A, Owner, Owner, B] becomes [A, B].
                    if (_spaceSafeClientData.RoleID == msgList[i].RoleID)
                    {
                        msgList.RemoveAt(i);
                        i--;
                    }
                }

                // Keeps at most 20 visitors. With 25 entries left after filtering, RemoveRange(20,
                // 5) trims the last five.
                if (msgList.Count > 20)
                    msgList.RemoveRange(20, msgList.Count - 20);
                SetVisitMsgShow(msgList);
            }
                break;
            // Codes not listed in this switch fall through without showing anything to the player.
            case -1:
            {
                HintMsgView.Hint(GameGlobal.GetLang("空间需要30级开启"));
            }
                break;
            case -2:
            {
                HintMsgView.Hint(GameGlobal.GetLang("对方还没有开启空间"));
            }
                break;
        }
    }

    private void Res_PlaceGift(NetworkEventArgs e)
    {
        // The reply is a string field array: fields[0] is the result code, and on success
        // fields[1] and fields[2] carry the counts passed to SetGiftViewShow.
        var code = int.Parse(e.fields[0]);
        switch (code)
        {
            case 0: //成功
            {
                var numOfEffect = int.Parse(e.fields[1]);
                var giftCount = int.Parse(e.fields[2]);
                // numOfEffect is the number reported as added, which is also the first argument to
                // SetGiftViewShow.
                HintMsgView.Hint(GameGlobal.GetLang("成功添加") + numOfEffect + GameGlobal.GetLang("个礼物"));

                SetGiftViewShow(numOfEffect, giftCount);
            }
                break;
            case -1:
            {
                HintMsgView.Hint(GameGlobal.GetLang("空间需要30级开启"));
            }
                break;
            case -2:
            {
                HintMsgView.Hint(GameGlobal.GetLang("只能在自己的空间放置礼物"));
            }
                break;
            case -3:
            {
                HintMsgView.Hint(GameGlobal.GetLang("金币不足"));
            }
                break;
            case -4:
            {
                HintMsgView.Hint(GameGlobal.GetLang("超过空间单次最大礼物放置"));
            }
                break;
            case -5:
            {
                HintMsgView.Hint(GameGlobal.GetLang("超过空间最大礼物数量"));
            }
                break;
            case -6:
            {
                HintMsgView.Hint(GameGlobal.GetLang("金钱扣除失败"));
            }
                break;
        }
    }

    private void Res_FlowerRecode(NetworkEventArgs e)
    {
        var data = e.protoObj as FlowerRecordData;
        var ret = data.Ret;
        switch (ret)
        {
            case 0: //成功
            {
                // Each successful reply is one page of flower records, and the last record's
                // LastFlowerTime becomes the cursor for the next page.
                var listFlower = data.recentVisitClientDataList;
                if (listFlower == null || data.recentVisitClientDataList.Count <= 0)
                {
                    // An empty or missing page stores -1 as the cursor for this space and shows an
                    // empty list instead of null.
                    flowerlastDict[_spaceSafeClientData.RoleID] = -1;
                    listFlower = new List<FlowerRecordClientData>();
                }
                else
                {
                    var last = listFlower.Count - 1;
                    // The record at the end of the page is treated as the oldest one, so its time
                    // is sent as the paging cursor by the flower scroll callback in
                    // init_level_msg.
                    flowerlastDict[_spaceSafeClientData.RoleID] = listFlower[last].LastFlowerTime;
                }

                SetFlowerViewShow(listFlower);
            }
                break;
            case -1:
            {
                HintMsgView.Hint(GameGlobal.GetLang("空间需要30级开启"));
            }
                break;
            case -2:
            {
                HintMsgView.Hint(GameGlobal.GetLang("对方未开启空间"));
            }
                break;
            // A -3 code means there are no more records. It marks the flower list as ended in
            // isLastMsgDict, hides the get-more indicator and still shows the returned list.
            case -3:
            {
                isLastMsgDict[LastMsg.flower] = true;
                flower_group_get_more.SetActive(false);
                SetFlowerViewShow(data.recentVisitClientDataList);
            }
                break;
        }
    }

    private void Res_Flower(NetworkEventArgs e)
    {
        // fields[0] is the result code. On success, fields[1] to fields[3] hold the role, gift id
        // and count that SendFlowerOK receives.
        var code = int.Parse(e.fields[0]);
        switch (code)
        {
            case 0:
            {
                var roleID = int.Parse(e.fields[1]);
                var giftID = int.Parse(e.fields[2]);
                var giftCount = int.Parse(e.fields[3]);
                SendFlowerOK(roleID, giftID, giftCount);
            }
                break;
            case -1:
            {
                HintMsgView.Hint(GameGlobal.GetLang("不能送花给自己"));
            }
                break;
            case -2:
            {
                HintMsgView.Hint(GameGlobal.GetLang("空间需要30级开启"));
            }
                break;
            case -3:
            {
                HintMsgView.Hint(GameGlobal.GetLang("对方未开启空间"));
            }
                break;
            case -4:
            {
                HintMsgView.Hint(GameGlobal.GetLang("不存在的鲜花类型"));
            }
                break;
            case -5:
            {
                HintMsgView.Hint(GameGlobal.GetLang("不存在此物品配置"));
            }
                break;
            case -6:
            {
                HintMsgView.Hint(GameGlobal.GetLang("背包没有此物品"));
            }
                break;
            case -7:
            {
                HintMsgView.Hint(GameGlobal.GetLang("物品数量不足"));
            }
                break;
            case -8:
            {
                HintMsgView.Hint(GameGlobal.GetLang("扣费失败"));
            }
                break;
        }
    }

    private void init_level_msg()
    {
        // Every lookup here is relative to levee_message_trans, so this must run after
        // InitLeaveMessage has instantiated the prefab. The paths must match that prefab's
        // hierarchy.
        main = levee_message_trans.Find("main").gameObject;
        star = levee_message_trans.Find("star").gameObject;
        gift = levee_message_trans.Find("gift").gameObject;
        flower = levee_message_trans.Find("flower").gameObject;
        sendflower = levee_message_trans.Find("sendflower").gameObject;
        msg_group_get_more = levee_message_trans.Find("main/group_get_more").gameObject;
        msg_img_arrow = levee_message_trans.Find("main/img_arrow").GetComponent<Image>();
        my_lm_scrollRect = levee_message_trans.Find("main/sv_message").GetComponent<Space_ScrollRect>();
        // This first snaps the panel to the world origin, then resets only its local z to 0 while
        // keeping the resulting local x and y.
        sendflower.transform.position = new Vector3(0, 0, 0);
        sendflower.transform.localPosition = new Vector3(sendflower.transform.localPosition.x,
            sendflower.transform.localPosition.y, 0);
        // The callback requests the next page of leave messages for the viewed space, using the
        // PubTime of the last loaded message as the cursor. It sends -1 when no messages are
        // loaded yet.
        ScrollDragMove(3, my_lm_scrollRect, msg_img_arrow, msg_group_get_more, delegate
        {
            long lastFavourTime = -1;
            if (_leaveMessageData.LeavMessList.Count > 0)
            {
                lastFavourTime = _leaveMessageData.LeavMessList[_leaveMessageData.LeavMessList.Count - 1].PubTime;
            }

            GameNetworkManager.GetLeaveMessage(_spaceSafeClientData.RoleID, _SpaceViewCount, lastFavourTime);
        }, LastMsg.msgSpace);


        lm_cell = levee_message_trans.Find("main/img_cell").gameObject;
        group_lm_btns = levee_message_trans.Find("main/group_bottom/group_btns");
        group_lm_comment = levee_message_trans.Find("main/group_bottom/group_comment");

        lm_parent = my_lm_scrollRect.transform.Find("Viewport/Content");

        btn_lm_send_msg = group_lm_btns.Find("btn_write_leave_msg").GetComponent<Button>();
        btn_send_flower = group_lm_btns.Find("btn_send_flower").GetComponent<Button>();
        txt_send_flower_tips = group_lm_btns.Find("SendFlowerTips").GetComponent<Text>();

        group_Messag_btn = group_lm_btns.Find("group_setting").gameObject;
        btn_settings2 = group_lm_btns.Find("group_setting/txt/btn_setting").GetComponent<Button>();

        txt_lm_tips = levee_message_trans.Find("main/txt_has_msg_tips").GetComponent<Text>();

        input_leave_Message = group_lm_comment.Find("obj_text/ipf_textMsg").GetComponent<InputField>();
        txt_leave_message_tips = input_leave_Message.transform.Find("Placeholder").GetComponent<Text>();
        var btn_emoji = group_lm_comment.Find("obj_text/btn_emoji").GetComponent<Button>();
        var btn_close = group_lm_comment.Find("obj_text/btn_close").GetComponent<Button>();
        var btn_send = group_lm_comment.Find("obj_text/btn_send").GetComponent<Button>();
        // Sending the message is wired directly. Most other buttons here route through onbtnClicks
        // with a string key that must match a case there.
        btn_send.onClick.AddListener(SendLeaveMessage);

        #region 留言板事件注册

        btn_settings2.onClick.AddListener(delegate
        {
            group_set.gameObject.SetActive(true);
            InitSet();
        });
        btn_send_flower.onClick.AddListener(delegate { onbtnClicks("btn_send_flower"); });

        btn_lm_send_msg.onClick.AddListener(delegate
        {
            // A characterLimit of 0 lifts the InputField's own character cap. Length is then
            // limited only by the byte-length check in onValidateInput below.
            input_leave_Message.characterLimit = 0;
            SetLeaveMessageDisplay(group_lm_btns, group_lm_comment, true);
            txt_leave_message_tips.gameObject.SetActive(true);
            // The placeholder shows maxLengthLevel, the same limit that onValidateInput enforces.
            txt_leave_message_tips.text = string.Format(GameGlobal.GetLang("点击发表留言（最多{0}个字符）"), maxLengthLevel);
        });
        btn_emoji.onClick.AddListener(delegate
        {
            // The emoji path caps the field at 160 characters and points curr_input at this field
            // before opening the emoji picker.
            input_leave_Message.characterLimit = 160;
            curr_input = input_leave_Message;
            btnEmojiCallBack();
        });
        btn_close.onClick.AddListener(delegate { SetLeaveMessageDisplay(group_lm_btns, group_lm_comment, false); });
        // Returning '\0' makes the InputField drop the typed character. A character is accepted
        // only while the byte length measured by JudeNameLengthByBytes of the current text plus
        // that character stays within maxLengthLevel.
        input_leave_Message.onValidateInput += (text, charIndex, addedChar) =>
        {
            return LanguagesManager.JudeNameLengthByBytes(text + addedChar) <= maxLengthLevel
                ? addedChar
                : '\0';
        };

        #endregion

        //////二级菜单


        #region 侧边按钮

        starhasTxt = levee_message_trans.Find("main/group_top/btn_star/txt_num").GetComponent<Text>();
        gifthasTxt = levee_message_trans.Find("main/group_top/btn_gift/txt_num").GetComponent<Text>();
        flowerhasTxt = levee_message_trans.Find("main/group_top/btn_flower/txt_num").GetComponent<Text>();
        // The click targets are the img2 children of the top buttons, while the counters live in
        // their txt_num siblings.
        btn_star = levee_message_trans.Find("main/group_top/btn_star/img2").GetComponent<Button>();
        btn_gift = levee_message_trans.Find("main/group_top/btn_gift/img2").GetComponent<Button>();
        btn_flower = levee_message_trans.Find("main/group_top/btn_flower/img2").GetComponent<Button>();

        btn_star.onClick.AddListener(delegate { onbtnClicks("btn_star"); });
        btn_gift.onClick.AddListener(delegate { onbtnClicks("btn_gift"); });
        btn_flower.onClick.AddListener(delegate { onbtnClicks("btn_flower"); });

        //Star

        starcellItem = levee_message_trans.Find("star/cellitem").gameObject;
        starContent = levee_message_trans.Find("star/Scroll View/Viewport/Content");
        starImgArrow = levee_message_trans.Find("star/img_arrow").gameObject;
        btn_star_return = levee_message_trans.Find("star/btn_return").GetComponent<Button>();
        stardesTxt = levee_message_trans.Find("star/desTxt").gameObject;


        btn_star_return.onClick.AddListener(delegate { onbtnClicks("btn_star_return"); });

        #region 点赞刷新

        var star_ScrollRect = levee_message_trans.Find("star/Scroll View").GetComponent<Space_ScrollRect>();
        // The star list gets no get-more group, no load callback and LastMsg.none, so dragging it
        // never requests more data.
        ScrollDragMove(8, star_ScrollRect, starImgArrow.GetComponent<Image>(), null, null, LastMsg.none);

        #endregion

        //Gift
        gift_num_input = levee_message_trans.Find("gift/gift_panel/num_input").GetComponent<InputField>();
        gift_total_input = levee_message_trans.Find("gift/gift_panel/total_input").GetComponent<InputField>();
        gift_money_input = levee_message_trans.Find("gift/gift_panel/money_input").GetComponent<InputField>();

        gift_closeBtn = levee_message_trans.Find("gift/gift_panel/closeBtn").GetComponent<Button>();
        gift_plusBtn = levee_message_trans.Find("gift/gift_panel/plusBtn").GetComponent<Button>();
        gift_subBtn = levee_message_trans.Find("gift/gift_panel/subBtn").GetComponent<Button>();
        gift_canelBtn = levee_message_trans.Find("gift/gift_panel/canelBtn").GetComponent<Button>();
        gift_sureBtn = levee_message_trans.Find("gift/gift_panel/sureBtn").GetComponent<Button>();

        // This plus button is found under the money input rather than under gift_panel, and it
        // maps to the "btn_add_money" key.
        var g1Btn = gift_money_input.transform.Find("plusBtn").GetComponent<Button>();
        g1Btn.onClick.AddListener(delegate { onbtnClicks("btn_add_money"); });

        // Input fields and plain text use EventTriggerListener click handlers, because they have
        // no Button onClick.
        EventTriggerListener.Get(gift_num_input.gameObject).onClick =
            delegate { onbtnClicks("gift_num_input"); };

        gift_closeBtn.onClick.AddListener(delegate { onbtnClicks("gift_closeBtn"); });
        gift_plusBtn.onClick.AddListener(delegate { onbtnClicks("gift_plusBtn"); });
        gift_subBtn.onClick.AddListener(delegate { onbtnClicks("gift_subBtn"); });
        gift_canelBtn.onClick.AddListener(delegate { onbtnClicks("gift_canelBtn"); });
        gift_sureBtn.onClick.AddListener(delegate { onbtnClicks("gift_sureBtn"); });

        //Flower

        flower_btn_return = levee_message_trans.Find("flower/btn_return").GetComponent<Button>();
        flowerContent = levee_message_trans.Find("flower/Scroll View/Viewport/Content");
        flowerImgArrow = levee_message_trans.Find("flower/img_arrow").gameObject;
        flowerCellItem = levee_message_trans.Find("flower/cellitem").gameObject;
        flowerdesTxt = levee_message_trans.Find("flower/desTxt").gameObject;
        flower_group_get_more = levee_message_trans.Find("flower/group_get_more").gameObject;


        flower_btn_return.onClick.AddListener(delegate { onbtnClicks("flower_btn_return"); });
        var flower_ScrollRect = levee_message_trans.Find("flower/Scroll View").GetComponent<Space_ScrollRect>();
        // Next-page requests ask for 20 flower records after the cursor that Res_FlowerRecode
        // saved for the current space. LastMsg.flower links this scroll to the end-of-list flag
        // that the -3 reply sets.
        ScrollDragMove(4, flower_ScrollRect, flowerImgArrow.GetComponent<Image>(), flower_group_get_more, delegate
        {
            GameNetworkManager.Send_FlowerRecord(_spaceSafeClientData.RoleID, 20, flowerlastDict[_spaceSafeClientData.RoleID]);
        }, LastMsg.flower);

        #endregion

        sendflower_closeBtn = levee_message_trans.Find("sendflower/closeBtn").GetComponent<Button>();
        sendflower_plusBtn = levee_message_trans.Find("sendflower/plusBtn").GetComponent<Button>();
        sendflower_subBtn = levee_message_trans.Find("sendflower/subBtn").GetComponent<Button>();
        sendflower_sendBtn = levee_message_trans.Find("sendflower/sendBtn").GetComponent<Button>();
        sendflower_getmoreBtn = levee_message_trans.Find("sendflower/getmoreBtn").GetComponent<Button>();
        sendflower_cellItem = levee_message_trans.Find("sendflower/cellitem");
        sendflower_Content = levee_message_trans.Find("sendflower/Scroll View/Viewport/Content");
        sendflower_Scroll = levee_message_trans.Find("sendflower/Scroll View").GetComponent<ScrollRect>();
        sendflower_nameTxt = levee_message_trans.Find("sendflower/flowerNameTxt").GetComponent<Text>();
        sendflower_hasnumTxt = levee_message_trans.Find("sendflower/hasTxt").GetComponent<Text>();
        sendflower_sendnumTxt = levee_message_trans.Find("sendflower/sendnumTxt").GetComponent<Text>();
        sendflower_flowerIcon = levee_message_trans.Find("sendflower/flowerIcon").GetComponent<Image>();

        EventTriggerListener.Get(sendflower_sendnumTxt.gameObject).onClick =
            delegate { onbtnClicks("sendflower_sendnumTxt"); };
        sendflower_closeBtn.onClick.AddListener(delegate { onbtnClicks("sendflower_closeBtn"); });
        sendflower_plusBtn.onClick.AddListener(delegate { onbtnClicks("sendflower_plusBtn"); });
        sendflower_subBtn.onClick.AddListener(delegate { onbtnClicks("sendflower_subBtn"); });
        sendflower_sendBtn.onClick.AddListener(delegate { onbtnClicks("sendflower_sendBtn"); });
        sendflower_getmoreBtn.onClick.AddListener(delegate { onbtnClicks("sendflower_getmoreBtn"); });
        // The friend list is requested once, when the panel is first built.
        GameNetworkManager.S_GetFriends();
        // Localizes all Text components under the view's transform, which now includes the newly
        // loaded panel.
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    private void InitLeaveMessage()
    {
        // The prefab is loaded and wired only while the container is empty. This keeps
        // init_level_msg from running twice and adding duplicate listeners when the tab is
        // reopened.
        if (group_leave_message.childCount <= 0)
        {
            levee_message_trans = UIManager.Instance.LoadUiGameObject("View/Space_leave_message",
                group_leave_message, false).transform;
            init_level_msg();
        }

        currOpenType = OpenType.LeaveMessage;
        HideGroup();
        // Resets the end-of-list flag so the message list can page again for the newly opened
        // space.
        isLastMsgDict[LastMsg.msgSpace] = false;
        
        // Only the main board is shown. The star, gift, flower and send-flower sub-panels start
        // hidden.
        main.SetActive(true);
        star.SetActive(false);
        gift.SetActive(false);
        flower.SetActive(false);
        sendflower.SetActive(false);


        group_leave_message.gameObject.SetActive(true);

        // Destroys the message cell objects left from the previous space. The dictionary is
        // cleared only after the loop, because it cannot change while its keys are being
        // enumerated.
        foreach (var roleID in dic_all_leave_massage.Keys)
        {
            GameObject itemBase = null;
            if (dic_all_leave_massage.TryGetValue(roleID, out itemBase)) UIUtility.NKDestroy(itemBase);
        }

        dic_all_leave_massage.Clear();
        // Cached message data is dropped, so the board starts empty until the new first page
        // arrives.
        _leaveMessageData = null;

        btn_settings.gameObject.SetActive(false);
        //处理右下角的按钮显示
        if (_spaceSafeClientData.RoleID == GameGlobal.Data.RoleID)
        {
            btn_send_flower.gameObject.SetActive(false);
            txt_send_flower_tips.gameObject.SetActive(false);
            group_Messag_btn.SetActive(true);
            btn_gift.gameObject.SetActive(true);
            btn_lm_send_msg.gameObject.SetActive(true);
        }
        else
        {
            btn_send_flower.gameObject.SetActive(true);
            txt_send_flower_tips.gameObject.SetActive(true);
            group_Messag_btn.SetActive(false);
            btn_gift.gameObject.SetActive(false);
            btn_lm_send_msg.gameObject.SetActive(true);

            ShowSolicitudeClientData showSolicitudeClientData = null;
            if (GameGlobal.Data.roleData.ShowSolicitudeList != null)
            {
                showSolicitudeClientData =
                    GameGlobal.Data.roleData.ShowSolicitudeList.Find(v => v.OtherRoleID == _spaceSafeClientData.RoleID);
            }
            var isfriend = _spaceSafeClientData.SetUp[1] > 0 && _spaceSafeClientData.IsFriend == 1;
            var isdis = _spaceSafeClientData.SetUp[2] > 0 && showSolicitudeClientData != null;
            var ismap = _spaceSafeClientData.SetUp[3] > 0 && _spaceSafeClientData.IsShow == 1;
            isfriend = _spaceSafeClientData.SetUp[1] == 0 ? true : isfriend;
            isdis = _spaceSafeClientData.SetUp[2] == 0 ? true : isdis;
            ismap = _spaceSafeClientData.SetUp[3] == 0 ? true : ismap;
            if (!isfriend || !isdis || !ismap)
            {
                btn_lm_send_msg.gameObject.SetActive(false);
            }
        }

        txt_lm_tips.gameObject.SetActive(true);

        // A value of 1 scrolls the message list to the top before the first page loads.
        my_lm_scrollRect.verticalNormalizedPosition = 1f;
        SetLeaveMessageDisplay(group_lm_btns, group_lm_comment, false);
        // The first request omits the PubTime cursor that the scroll callback passes for later
        // pages.
        GameNetworkManager.GetLeaveMessage(_spaceSafeClientData.RoleID, _SpaceViewCount);
        
        // The star counter shows PageView, the gift counter shows GiftCount and the flower counter
        // shows PopulariTy from the viewed space's data.
        starhasTxt.text = _spaceSafeClientData.PageView.ToString();
        gifthasTxt.text = _spaceSafeClientData.GiftCount.ToString();
        flowerhasTxt.text = _spaceSafeClientData.PopulariTy.ToString();
        
    }
}
