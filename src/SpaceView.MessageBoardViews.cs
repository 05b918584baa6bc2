/*
 * Drives the message board, visitor, gift and flower panels of a space view. A single dispatcher,
 * keyed by button name, swaps the main panel for a sub-panel, keeps quantity counters within their
 * limits and sends the matching network requests. Other methods build list rows from received
 * records, such as leave messages, recent visits and flower records. Leave-message rows are cached
 * in dic_all_leave_massage by message ID and mirrored in _leaveMessageData.LeavMessList. Posting a
 * message runs the text through the word filter before it is sent, and deleting a message removes
 * both its row and its list entry.
 */
using DG.Tweening;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using JalraNia.TeldeRiaBusiness;
using JalraNia.TeldeRiaBusiness.TeldeRiaLogic;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class SpaceView : BaseView
{
    /// <summary>
    /// Dispatches on the button's name string, and any name not listed falls to default and does
    /// nothing. Opening cases hide main and show a sub-panel, and the close or return cases reverse
    /// that.
    /// </summary>
    void onbtnClicks(string btn)
    {
        switch (btn)
        {
            case "btn_star":
                {
                    main.SetActive(false);
                    star.SetActive(true);
                    // Requests the recent-visit list for the role whose space is shown. The rows
                    // are built by SetVisitMsgShow.
                    GameNetworkManager.Send_RecentVisitMsg(_spaceSafeClientData.RoleID);
                    break;
                }
            case "btn_gift":
                {
                    // The gift panel opens only when the space shown belongs to the current
                    // session's role. In anyone else's space this click does nothing.
                    if (_spaceSafeClientData.RoleID == GameGlobal.Data.CurrentSession.RoleID)
                    {
                        main.SetActive(false);
                        gift.SetActive(true);
                        gift_num_input.text = "1";
                        gift_total_input.text = GlobalMethod.ChangeNumColor(ConfigSpaceParam.SpaceGiftVal);
                        // The shown balance is the sum of both currencies, the same sum
                        // gift_sureBtn checks the cost against.
                        long totalMoney = PlayerInfo.GetLong(PlayerInfo.Type.Money2) + PlayerInfo.GetLong(PlayerInfo.Type.Money1);
                        gift_money_input.text = GlobalMethod.ChangeNumColor(totalMoney);

                        gift_subBtn.interactable = false;

                        // gifthasTxt holds the placed-gift count written by SetGiftViewShow, and
                        // empty text counts as 0. For example, with SpaceMaxGift 10 and 9 placed,
                        // maxnum is 1, so plus starts disabled because the quantity already starts
                        // at 1.
                        int hasnum = gifthasTxt.text != string.Empty ? int.Parse(gifthasTxt.text) : 0;
                        int maxnum = ConfigSpaceParam.SpaceMaxGift - hasnum;
                        gift_plusBtn.interactable = 1 < maxnum;

                        // Both cost icons switch together: a positive Money1 balance loads one
                        // sprite name, otherwise the other is loaded.
                        if (PlayerInfo.GetLong(PlayerInfo.Type.Money1) > 0)
                        {
                            spriteLoaderExt.LoadSprite(gift_total_input.transform.Find("Image (3)").GetComponent<Image>(), "common", "Icon_baiidng");
                            spriteLoaderExt.LoadSprite(gift_money_input.transform.Find("Image (4)").GetComponent<Image>(), "common", "Icon_baiidng");
                        }
                        else
                        {
                            spriteLoaderExt.LoadSprite(gift_total_input.transform.Find("Image (3)").GetComponent<Image>(), "common", "Icon_jinbi");
                            spriteLoaderExt.LoadSprite(gift_money_input.transform.Find("Image (4)").GetComponent<Image>(), "common", "Icon_jinbi");
                        }
                    }
                    break;
                }
            case "btn_flower":
                {
                    main.SetActive(false);
                    flower.SetActive(true);
                    // Resets the paging state before the first request: the last-page flag is
                    // cleared, the get-more button hidden, the record dictionary emptied and old
                    // rows destroyed. SetFlowerViewShow only appends rows, so without this the old
                    // rows would stay.
                    isLastMsgDict[LastMsg.flower] = false;
                    flower_group_get_more.SetActive(false);
                    flowerlastDict.Clear();
                    flowerContent.DestroyChildren();
                    GameNetworkManager.Send_FlowerRecord(_spaceSafeClientData.RoleID, 20, -1);
                    break;
                }
            case "btn_star_return":
                {
                    main.SetActive(true);
                    star.SetActive(false);

                    // SetVisitMsgShow also clears starContent, but destroying here empties the
                    // list while the panel is hidden.
                    foreach (Transform child in starContent)
                    {
                        UIUtility.NKDestroy(child.gameObject);
                    }
                    break;
                }
            case "flower_btn_return":
                {
                    main.SetActive(true);
                    flower.SetActive(false);
                    break;
                }
            case "btn_send_flower":
                {
                    main.SetActive(false);
                    sendflower.SetActive(true);
                    // The send quantity restarts at 1, so minus starts disabled and plus enabled.
                    sendflower_sendnumTxt.text = "1";
                    sendflower_subBtn.interactable = false;
                    sendflower_plusBtn.interactable = true;
                    SetSendFlowerShow();
                    sendflower_Scroll.verticalNormalizedPosition = 1;
                    break;
                }
            case "gift_closeBtn":
            case "gift_canelBtn":
                {
                    main.SetActive(true);
                    gift.SetActive(false);
                    break;
                }
            case "gift_plusBtn":
                {
                    // Increments the quantity and recomputes the total as amount × SpaceGiftVal,
                    // so 2→3 with a value of 100 shows 300. Plus stays enabled only below both the
                    // remaining room and SingleMaxGift. For example, max 10, 6 placed and single 5
                    // gives a maxnum of 4, so at amount 4, 4<4 is false and plus is disabled.
                    int giftAmount = int.Parse(gift_num_input.text);
                    giftAmount++;
                    gift_num_input.text = giftAmount.ToString();
                    gift_total_input.text = GlobalMethod.ChangeNumColor(giftAmount * ConfigSpaceParam.SpaceGiftVal);
                    int hasnum = gifthasTxt.text != string.Empty ? int.Parse(gifthasTxt.text) : 0;
                    int maxnum = ConfigSpaceParam.SpaceMaxGift - hasnum;
                    gift_plusBtn.interactable = giftAmount < maxnum && giftAmount < ConfigSpaceParam.SingleMaxGift;

                    gift_subBtn.interactable = true;
                    break;
                }
            case "gift_subBtn":
                {
                    // Only the button's interactable state keeps the amount at or above 1: minus
                    // is disabled once the amount reaches 1.
                    int giftAmount = int.Parse(gift_num_input.text);
                    giftAmount--;
                    gift_num_input.text = giftAmount.ToString();
                    gift_total_input.text = GlobalMethod.ChangeNumColor(giftAmount * ConfigSpaceParam.SpaceGiftVal);
                    gift_plusBtn.interactable = true;
                    gift_subBtn.interactable = giftAmount > 1;
                    break;
                }
            case "gift_sureBtn":
                {
                    // Two early returns leave the panel open: first when the space already holds
                    // SpaceMaxGift gifts, then when the cost exceeds the combined balance. Only
                    // after both checks pass is the parsed quantity sent along with the own role
                    // ID.
                    int totalnum = int.Parse(gift_num_input.text) * ConfigSpaceParam.SpaceGiftVal;
                    int hasnum = gifthasTxt.text != string.Empty ? int.Parse(gifthasTxt.text) : 0;
                    if (hasnum >= ConfigSpaceParam.SpaceMaxGift)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("礼物已满，无需购买"));
                        return;
                    }
                    if (totalnum > (PlayerInfo.GetLong(PlayerInfo.Type.Money2) + PlayerInfo.GetLong(PlayerInfo.Type.Money1)))
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("金币不足"));
                        return;
                    }
                    GameNetworkManager.Send_PlaceGift(int.Parse(gift_num_input.text), GameGlobal.Data.CurrentSession.RoleID);
                    break;
                }
            case "gift_num_input":
                {
                    // The keyboard's upper bound is the smaller of the remaining room and
                    // SingleMaxGift. For example, with 8 left and a single cap of 5, maxNum is 5,
                    // so typing 7 is clamped to 5 and plus turns off.
                    Transform keyBoard = gift_num_input.transform.Find("KeyBoard");
                    NumberKeyboardUI numKey = UIUtility.AddNumberKeyboard(keyBoard);
                    int hasnum = gifthasTxt.text != string.Empty ? int.Parse(gifthasTxt.text) : 0;
                    int maxNum = ConfigSpaceParam.SpaceMaxGift - hasnum;
                    maxNum = maxNum <= ConfigSpaceParam.SingleMaxGift ? maxNum : ConfigSpaceParam.SingleMaxGift;
                    numKey.OpenKeyboardUI(1, maxNum, (int i) =>
                    {
                        if (i > maxNum)
                        {
                            i = maxNum;
                        }
                        gift_num_input.text = i.ToString();
                        gift_total_input.text = GlobalMethod.ChangeNumColor(i * ConfigSpaceParam.SpaceGiftVal);
                        gift_plusBtn.interactable = i < maxNum;
                        gift_subBtn.interactable = i > 1;
                    }, gift_num_input.textComponent);
                    break;
                }
            case "sendflower_sendnumTxt":
                {
                    // The upper bound is the owned count read from sendflower_hasnumTxt, and 0 is
                    // raised to 1. The lower bound here is 0, unlike the gift keyboard's 1.
                    NumberKeyboardUI numKey = UIUtility.AddNumberKeyboard(sendflower_sendnumTxt.transform);
                    int maxnum = int.Parse(sendflower_hasnumTxt.text);
                    if (maxnum == 0)
                    {
                        maxnum = 1;
                    }
                    numKey.OpenKeyboardUI(0, maxnum, (int i) =>
                    {
                        if (i > maxnum)
                        {
                            i = maxnum;
                        }
                        sendflower_sendnumTxt.text = i.ToString();
                        // Inside this callback plus is gated by the fixed 999, not by the owned
                        // count.
                        sendflower_plusBtn.interactable = i < 999;
                        sendflower_subBtn.interactable = i > 1;
                    }, sendflower_sendnumTxt);

                    // Moves the spawned keyboard to 280 units up on Y in the field's local space.
                    numKey.transform.localPosition = new Vector3(0, 280, 0);

                    break;
                }
            case "sendflower_closeBtn":
                {
                    main.SetActive(true);
                    sendflower.SetActive(false);
                    break;
                }
            case "sendflower_plusBtn":
                {
                    // Plus and minus limit the count only to the range 1–999 through
                    // interactability. Whether enough flowers are owned is checked at send time.
                    int flowerAmount = int.Parse(sendflower_sendnumTxt.text);
                    flowerAmount++;
                    sendflower_sendnumTxt.text = flowerAmount.ToString();
                    sendflower_plusBtn.interactable = flowerAmount < 999;
                    sendflower_subBtn.interactable = flowerAmount > 1;

                    break;
                }
            case "sendflower_subBtn":
                {
                    int flowerAmount = int.Parse(sendflower_sendnumTxt.text);
                    flowerAmount--;
                    sendflower_sendnumTxt.text = flowerAmount.ToString();
                    sendflower_plusBtn.interactable = flowerAmount < 999;
                    sendflower_subBtn.interactable = flowerAmount > 1;
                    break;
                }
            case "sendflower_sendBtn":
                {
                    // When the count exceeds the total owned of the current goods ID, the guide
                    // view for that goods opens instead and nothing is sent.
                    int sendnum = int.Parse(sendflower_sendnumTxt.text);
                    if (sendnum > GameGlobal.GetTotalGoodsCountByID(cur_sendflower_goodsData.GoodsID))
                    {
                        UISystem.Push(new GonglueGuideUIViewContent(cur_sendflower_goodsData.GoodsID), false);
                    }
                    else
                    {
                        GameNetworkManager.Send_Flower(_spaceSafeClientData.RoleID, cur_sendflower_goodsData.GoodsID, sendnum);
                    }
                    break;
                }
            case "sendflower_getmoreBtn":
                {
                    UISystem.Push(new GonglueGuideUIViewContent(cur_sendflower_goodsData.GoodsID), false);
                    break;
                }
            case "btn_add_money":
                {
                    // If the recharge view is already open, its tab is switched in place;
                    // otherwise a new one is pushed with the same tab and ID.
                    if (UISystem.IsUIOpen(UIType.ShopRechargeView, true))
                    {
                        UISystem.GetSingleUI(UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.crystal, 10026, -1);
                    }
                    else
                    {
                        UISystem.Push(new ShopRechargeContext(ShopTabType.crystal, 10026), false);
                    }
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Each record goes through InstantiateLeaveMsgData without isAddNew, so new rows and list
    /// entries are appended at the end. IDs that already have a row reuse that row.
    /// </summary>
    void AddLeaveMessageByList(List<LeavMessClientData> list)
    {
        for (var i = 0; i < list.Count; i++)
        {
            var go = InstantiateLeaveMsgData(list[i], lm_parent);
        }
    }

    /// <summary>
    /// true slides the comment group to x 0 and the tools to x 694 over 0.3 s; false does the
    /// reverse and also clears the reply target and the input. DOComplete first finishes any
    /// running tween, so quick toggles start from the final position rather than mid-slide.
    /// </summary>
    public void SetLeaveMessageDisplay(Transform tools, Transform comment, bool bs)
    {
        if (!bs)
        {
            replly_lm_roleid = 0;
            input_leave_Message.text = string.Empty;
        }
        comment.DOComplete();
        comment.DOLocalMoveX(bs ? 0 : -694, 0.3f);
        tools.DOComplete();
        tools.DOLocalMoveX(!bs ? 0 : 694, 0.3f);
    }

    void SendLeaveMessage()
    {
        // 检查是否全为空格
        var isAllSpaces = true;
        // Only the space character counts as blank. Empty text also counts as all spaces because
        // the loop never runs, so it is cleared and nothing is sent.
        for (var i = 0; i < input_leave_Message.text.Length; i++)
        {
            if (input_leave_Message.text[i] != ' ')
            {
                isAllSpaces = false;
                break;
            }
        }
        if (isAllSpaces)
        {
            input_leave_Message.text = string.Empty;
            return;
        }

        // result.msg is the filtered text, and an empty result shows a hint and sends nothing.
        // CoverRoleID is the reply target set by the row click handlers, and is 0 when not
        // replying.
        WordsFilterManager.ExecWordsFilter(input_leave_Message.text, (content, result) =>
        {
            var str = result.msg;
            if (!string.IsNullOrEmpty(str))
            {
                var msg = new PubLeavingMessage();
                msg.RoleID = GameGlobal.Data.RoleID;
                msg.CoverRoleID = replly_lm_roleid;
                msg.MasterRoleID = _spaceSafeClientData.RoleID;
                // Strips real CRLF pairs and the literal two-character backslash-n sequence from
                // the title.
                msg.Title = str.Replace("\r\n", string.Empty).Replace("\\n", string.Empty);
                GameNetworkManager.PubLeavingMessage(msg);
                if (input_comm != null)
                {
                    input_comm.text = string.Empty;
                }


                // This clears replly_roleid. The next call then resets replly_lm_roleid and the
                // input and slides the tools back.
                replly_roleid = 0;

                SetLeaveMessageDisplay(group_lm_btns, group_lm_comment, false);
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("请输入内容"));
            }
        });
    }

    void DelLeaveMessage(long id)
    {
        // Nothing changes unless the ID is both in the list and has a cached row. When both exist,
        // the row is destroyed and the list entry removed.
        var lm = _leaveMessageData.LeavMessList.Find(x => x.ID == id);

        GameObject g;
        if (lm != null)
        {
            if (dic_all_leave_massage.TryGetValue(lm.ID, out g))
            {
                UIUtility.NKDestroy(g);
                _leaveMessageData.LeavMessList.Remove(lm);
            }
        }
    }
    /// <summary>
    /// Reuses the cached row for the ID, or else clones lm_cell under parent with the position and
    /// scale reset. isAddNew moves the new row to the top. Every call rewrites the row's texts and
    /// handlers, so calling again with updated data refreshes the row.
    /// </summary>
    GameObject InstantiateLeaveMsgData(LeavMessClientData lm, Transform parent, bool isAddNew = false)
    {
        var go = default(GameObject);
        if (!dic_all_leave_massage.TryGetValue(lm.ID, out go))
        {
            go = GameObject.Instantiate(lm_cell);
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            if (isAddNew)
            {
                go.transform.SetAsFirstSibling();
            }
            dic_all_leave_massage.Add(lm.ID, go);
        }

        var time = GetTimeToString(lm.PubTime);

        var content = go.transform.Find("item/group_middle");
        var tools = go.transform.Find("item/group_right");
        //  回复人的名字
        content.Find("txt_role_name").GetComponent<Text>().text = lm.ReplyName;

        var str = string.Empty;
        // A positive RoleID marks a directed message. If it was posted in a third role's space
        // (neither the viewer's nor this space's owner), the link names that space; otherwise it
        // names the addressed role. The role ID becomes the href, and RoleID ≤ 0 shows the plain
        // title.
        if (lm.RoleID > 0)
        {
            if (lm.SpaceRid > 0 && lm.SpaceRid != GameGlobal.Data.RoleID && lm.SpaceRid != _spaceSafeClientData.RoleID)
            {
                str = string.Format(GameGlobal.GetLang("在<a href=") + lm.SpaceRid + GameGlobal.GetLang(">[{0}]</a>的空间回复您:{1}"), lm.SpaceName, lm.Title);
            }
            else
            {
                str = string.Format(GameGlobal.GetLang("对<a href=") + lm.RoleID + GameGlobal.GetLang(">[{0}]</a>说:{1}"), lm.RoleName, lm.Title);
            }
        }
        else
        {
            str = lm.Title;
        }
        var linkImageText = content.Find("group_content/txt_mood_content").GetComponent<LinkImageText>();
        linkImageText.SetLinkColor("#f58aff");
        linkImageText.text = GameChatLogic.GetEmojiFormatText(str, true);
        // Listeners are removed before being added, so a reused row does not stack duplicate
        // handlers.
        linkImageText.onHrefClick.RemoveAllListeners();
        linkImageText.onHrefClick.AddListener((string href) =>
        {
            // The href is the role ID from the format above, parsed back as an int. Clicking a
            // link to yourself does nothing.
            var roleId = int.Parse(href);
            if (roleId != GameGlobal.Data.RoleID)
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
                GameNetworkManager.Request_OtherRoleInfo(roleId, 12);
            }
        });

        linkImageText.onNormalClick.RemoveAllListeners();
        linkImageText.onNormalClick.AddListener((string clickText) =>
        {
            // Clicking the text or the name makes the message author (ReplyRid) the reply target
            // and slides the comment input in. SendLeaveMessage reads that target.
            replly_lm_roleid = lm.ReplyRid;
            SetTips(txt_leave_message_tips, lm.ReplyName);
            SetLeaveMessageDisplay(group_lm_btns, group_lm_comment, true);
        });
        content.Find("txt_role_name").GetComponent<Button>().onClick.RemoveAllListeners();
        content.Find("txt_role_name").GetComponent<Button>().onClick.AddListener(() =>
        {
            replly_lm_roleid = lm.ReplyRid;
            SetTips(txt_leave_message_tips, lm.ReplyName);
            SetLeaveMessageDisplay(group_lm_btns, group_lm_comment, true);
        });

        Text tx_time = tools.Find("group_pub_time/txt_send_time").GetComponent<Text>();
        tx_time.text = time;

        // The index is looked up before any container is created, so a missing container or list
        // gives -1 and the record is added. An ID already in the list is not replaced, so the list
        // keeps its earlier object.
        int listIndex = -1;
        if (_leaveMessageData != null && _leaveMessageData.LeavMessList != null)
        {
            listIndex = _leaveMessageData.LeavMessList.FindIndex(x => x.ID == lm.ID);
        }
        if (_leaveMessageData == null)
        {
            _leaveMessageData = new SpaceLeavMessClientData();
            _leaveMessageData.RoleID = _spaceSafeClientData.RoleID;
        }
        if (_leaveMessageData.LeavMessList == null)
        {
            _leaveMessageData.LeavMessList = new List<LeavMessClientData>();
        }
        if (listIndex == -1)
        {
            if (isAddNew)
            {
                _leaveMessageData.LeavMessList.Insert(0, lm);
            }
            else
            {
                _leaveMessageData.LeavMessList.Add(lm);
            }
        }

        var second = go.transform.Find("item/group_left/img_role_icon_di");
        var image = second.Find("img_role_icon").GetComponent<Image>();
        var replyerIconPath = GetIconPathByOccupation(lm.ReplyOccupation);
        spriteLoaderExt.LoadSprite(image, "head", replyerIconPath + GetIconPathBySex(lm.ReplySex), false);

        // The icon opens another role's info only when the author is not the viewer. The closure
        // copies ReplyRid into otherId.
        if (lm.ReplyRid != GameGlobal.Data.RoleID)
        {
            Button iconBtn = go.transform.Find("item/group_left/img_role_icon_di/img_role_icon").GetComponent<Button>();
            iconBtn.onClick.RemoveAllListeners();
            int otherId = lm.ReplyRid;
            iconBtn.onClick.AddListener(() =>
            {
                if (otherId != GameGlobal.Data.RoleID)
                {
                    GlobalMethod.PlayUISound("ui_5", "ui");
                    GameNetworkManager.Request_OtherRoleInfo(otherId, 12);
                }
            });
        }

        var btn_del = tools.Find("btn_delete").GetComponent<Button>();
        // Deletion is offered to the message author or the space owner, and the button is hidden
        // for everyone else. Only a result of 2 from the confirm box sends the request; the row
        // itself goes through DelLeaveMessage.
        if (lm.ReplyRid == GameGlobal.Data.RoleID || _spaceSafeClientData.RoleID == GameGlobal.Data.RoleID)
        {
            btn_del.onClick.RemoveAllListeners();
            btn_del.onClick.AddListener(() =>
            {
                HintMsgView.ShowMessageBox(TeldeRia.Common.Data.GameGlobal.GetLang("提示"), TeldeRia.Common.Data.GameGlobal.GetLang("是否确定删除该心情？"), btns, (int k) =>
                {
                    if (k != 2) { return; }
                    GameNetworkManager.DelLeavingMessage(lm.ID);
                });
            });
        }
        else
        {
            btn_del.gameObject.SetActive(false);
        }

        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Rebuilds every visit row from scratch, and an empty list shows stardesTxt.
    /// </summary>
    void SetVisitMsgShow(List<RecentVisitClientData> visitList)
    {
        starContent.DestroyChildren();

        for (int i = 0; i < visitList.Count; i++)
        {
            GameObject item = GameObject.Instantiate(starcellItem, starContent);
            item.SetActive(true);
            Image icon = item.transform.Find("img_role_icon").GetComponent<Image>();
            Text txt_level = item.transform.Find("txt_level").GetComponent<Text>();
            Text txt_name = item.transform.Find("txt_role_name").GetComponent<Text>();
            Text txt_time = item.transform.Find("txt_send_time").GetComponent<Text>();

            RecentVisitClientData data = visitList[i];
            var visitorIconPath = GetIconPathByOccupation(data.Occupation);
            spriteLoaderExt.LoadSprite(icon, "head", visitorIconPath + GetIconPathBySex(data.Sex), false);
            txt_level.text = "Lv:" + data.Level;
            txt_name.text = data.RoleName;
            txt_time.text = GetTimeToString(data.VisitTime);

            int Othrid = visitList[i].RoleID;
            Button btn_icon = icon.transform.GetComponent<Button>();
            // Clicking your own icon is ignored. Othrid copies the loop's role ID, so each closure
            // keeps its own row's visitor.
            btn_icon.onClick.AddListener(() =>
            {
                if (Othrid == GameGlobal.Data.RoleID)
                {
                    return;
                }
                GlobalMethod.PlayUISound("ui_5", "ui");
                GameNetworkManager.Request_OtherRoleInfo(Othrid, 12);
            });

            Button btn_space = item.transform.Find("btn_space").GetComponent<Button>();
            btn_space.onClick.AddListener(() =>
            {
                // Your own space loads with mode 2 and the star panel stays open. Anyone else's
                // loads with mode 3 and the view returns to main.
                if (Othrid == GameGlobal.Data.RoleID)
                {
                    GameNetworkManager.GetSpaceData(Othrid, 2);
                }
                else
                {
                    GameNetworkManager.GetSpaceData(Othrid, 3);
                    main.SetActive(true);
                    star.SetActive(false);
                }
            });
        }

        stardesTxt.SetActive(visitList.Count <= 0);
    }

    /// <summary>
    /// Closes the gift panel and stores hasnum in gifthasTxt. The gift handlers parse that text as
    /// the number already placed.
    /// </summary>
    void SetGiftViewShow(int num, int hasnum)
    {
        main.SetActive(true);
        gift.SetActive(false);
        gifthasTxt.text = hasnum.ToString();

    }


    /// <summary>
    /// Appends rows without clearing, so repeated calls add page after page. Clearing happens in
    /// the btn_flower case.
    /// </summary>
    void SetFlowerViewShow(List<FlowerRecordClientData> flowerList)
    {
        for (int i = 0; i < flowerList.Count; i++)
        {
            FlowerRecordClientData flowerData = flowerList[i];

            GameObject item = GameObject.Instantiate(flowerCellItem, flowerContent);
            item.SetActive(true);
            Image icon = item.transform.Find("img_role_icon").GetComponent<Image>();
            Text txt_name = item.transform.Find("txt_role_name").GetComponent<Text>();
            Text txt_time = item.transform.Find("txt_send_time").GetComponent<Text>();
            Text txt_btn_num1 = item.transform.Find("btn_flower/txt_num").GetComponent<Text>();
            Text txt_btn_num2 = item.transform.Find("btn_flower1/txt_num").GetComponent<Text>();
            Text txt_btn_num3 = item.transform.Find("btn_flower2/txt_num").GetComponent<Text>();
            Text txt_btn_num4 = item.transform.Find("btn_flower3/txt_num").GetComponent<Text>();
            Text all_hot_num = item.transform.Find("txt_num").GetComponent<Text>();
            Dictionary<int, Text> txtNumDict = new Dictionary<int, Text>
            {
                { 1, txt_btn_num1 },
                { 2, txt_btn_num2 },
                { 3, txt_btn_num3 },
                { 4, txt_btn_num4 },
            };

            int allhotnum = 0;
            // Levels index both txtNumDict (1–4) and flowerItemDict, and a level missing from
            // either throws. The heat sum is hot × count per level: level 1 with hot 1 × 3 and
            // level 3 with hot 10 × 2 gives 23.
            for (int j = 0; j < flowerData.acceptFlowerDataDBList.Count; j++)
            {
                int flowerlv = flowerData.acceptFlowerDataDBList[j].Level;
                int flowernum = flowerData.acceptFlowerDataDBList[j].Num;
                txtNumDict[flowerlv].text = flowernum.ToString();
                allhotnum += ConfigSpaceParam.flowerItemDict[flowerlv].hot * flowernum;
            }
            all_hot_num.text = allhotnum.ToString();
            var flowerGiverIconPath = GetIconPathByOccupation(flowerData.Occupation);
            spriteLoaderExt.LoadSprite(icon, "head", flowerGiverIconPath + GetIconPathBySex(flowerData.Sex), false);
            txt_name.text = flowerData.RoleName;
            txt_time.text = GetTimeToString(flowerData.LastFlowerTime);
            Button btn_icon = icon.transform.GetComponent<Button>();
            btn_icon.onClick.AddListener(() =>
            {
                if (flowerData.RoleID == GameGlobal.Data.RoleID)
                {
                    return;
                }
                GlobalMethod.PlayUISound("ui_5", "ui");
                GameNetworkManager.Request_OtherRoleInfo(flowerData.RoleID, 12);
            });
        }
        // Counts every child under flowerContent, including rows from earlier pages, so the empty
        // text shows only when no record rows are present.
        flowerdesTxt.SetActive(flowerContent.childCount <= 0);
    }
}
