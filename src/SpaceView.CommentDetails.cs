/*
 * Shows one mood post in a detail panel inside the space screen, along with its pictures, like,
 * forward, delete and reply controls, and a pageable list of comments. ShowDetails builds the
 * panel on first use from a prefab and a cloned mood cell, and then calls CommentAwake to cache
 * the panel's transforms and wire its fixed buttons. After that it fills the panel for the chosen
 * mood and requests the first page of comments. Comments that arrive later go through AddComment,
 * which merges them into the mood's list and creates or refreshes one cell per CommentID through
 * InstantiateDetailsCommentData, tracked in dic_all_comment. SetCommentDisplay slides the tool row
 * and the comment input in and out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using JalraNia.TeldeRiaBusiness.TeldeRiaLogic;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class SpaceView : BaseView
{
    /// <summary>
    /// Waits one frame and then hands the whole dictionary to PhotoManager, so the download begins
    /// after the current frame's UI setup. A type other than RawImage or Thumbnail does nothing.
    /// </summary>
    IEnumerator DownloadRaw(SpaceView.DownloadType type, Dictionary<string, RawImage> dic)
    {
        yield return null;
        if (type == DownloadType.RawImage)
        {
            PhotoManager.Instance.DownloadRawImage(dic);
        }
        else if (type == DownloadType.Thumbnail)
        {
            PhotoManager.Instance.DownloadRawImageThumbnail(dic);
        }
    }

    /// <summary>
    /// Starts one PhotoManager coroutine for each key and RawImage pair, so every image in the
    /// batch downloads in parallel.
    /// </summary>
    void RefreshImage(DownloadType type, Dictionary<string, RawImage> dic)
    {
        foreach (KeyValuePair<string, RawImage> item in dic)
        {
            if (type == DownloadType.RawImage)
            {
                StartCoroutine(PhotoManager.Instance.IEDownLoad(item.Key, item.Value));
            }
            else if (type == DownloadType.Thumbnail)
            {
                StartCoroutine(PhotoManager.Instance.IEDownLoadThumbnail(item.Key, item.Value));
            }
        }
        // curLoadImgNum drops once per thumbnail batch, not once per image. With two batches
        // pending, the first call leaves 1 and the second reaches 0, which hides the network
        // waiting hint. The count is clamped to 0 so it never goes negative.
        if (type == DownloadType.Thumbnail)
        {
            this.curLoadImgNum--;
            if (this.curLoadImgNum <= 0)
            {
                this.curLoadImgNum = 0;
                HintMsgView.HideNetWaiting();
            }
        }
    }

    /// <summary>
    /// Does nothing unless all three buttons and the space data exist. It hides every button and
    /// clears the friend button's listeners first, so running it again never stacks handlers.
    /// </summary>
    void RefreshButtonByFriend()
    {
        if (!this.btn_write_mood || !this.btn_add_follow || !this.btn_add_friend || this._spaceSafeClientData == null)
        {
            return;
        }
        this.btn_write_mood.gameObject.SetActive(false);
        this.btn_add_follow.gameObject.SetActive(false);
        this.btn_add_friend.gameObject.SetActive(false);
        this.btn_add_friend.onClick.RemoveAllListeners();
        // The owner of the space sees only the write-mood button; a visitor sees the follow and
        // add-friend buttons.
        if (this._spaceSafeClientData.RoleID != GameGlobal.Data.RoleID)
        {
            this.btn_add_follow.gameObject.SetActive(true);
            this.btn_add_friend.gameObject.SetActive(true);
            bool isFriend = false;
            // Friendship is looked up only in the grouping with GroupingID 1, and the entry must
            // have FriendType Friend. A missing grouping, a missing entry or any other type counts
            // as not a friend.
            FriendGroupingData friendGroupingData = PlayerInfo.MyFriendGroupList.Find((FriendGroupingData x) => {
                return x.GroupingID == 1;
            });
            if (friendGroupingData != null)
            {
                FriendData friendData = friendGroupingData.friendDataList.Find((FriendData x) => {
                    return x.OtherRoleID == this._spaceSafeClientData.RoleID;
                });
                if (friendData != null && friendData.FriendType == (int)FriendType.Friend)
                {
                    isFriend = true;
                }
            }
            Text followButtonText = this.btn_add_follow.transform.Find("Text").GetComponent<Text>();
            // The label switches on hasSolicitRoleId. This method sets only the follow button's
            // text and adds no listener to it.
            followButtonText.text = ((!this.hasSolicitRoleId(this._spaceSafeClientData.RoleID)) ? GameGlobal.GetLang("加关注") : GameGlobal.GetLang("取消关注"));
            this.btn_add_friend.transform.Find("Text").GetComponent<Text>().text = ((!isFriend) ? GameGlobal.GetLang("加好友") : GameGlobal.GetLang("已是好友"));
            // When the two are already friends, the button is not interactable and its listener
            // only shows a hint.
            this.btn_add_friend.interactable = !isFriend;
            if (isFriend)
            {
                this.btn_add_friend.onClick.AddListener(delegate
                {
                    HintMsgView.Hint(GameGlobal.GetLang("已是好友"));
                });
            }
            else
            {
                this.btn_add_friend.onClick.AddListener(delegate
                {
                    // Sends a friend request with FriendGroupingType.None. The button itself is
                    // left unchanged, so it shows the new state only after this method runs again.
                    GameNetworkManager.ModifyFriend(this._spaceSafeClientData.RoleID, this._spaceSafeClientData.Name, FriendType.Friend, FriendGroupingType.None);
                });
            }
        }
        else
        {
            this.btn_write_mood.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Resets the tab graphic's spine, if there is one, after the base exit logic has run.
    /// </summary>
    public override void PreExit()
    {
        base.PreExit();
        if (this.spaceTabGraphic != null)
        {
            this.spaceTabGraphic.ResetSpine();
        }
    }

    /// <summary>
    /// Needs mood_obj and detail_trans to be set already, which ShowDetails does just before it
    /// calls this once per panel creation. The Find paths must match the prefab hierarchy.
    /// </summary>
    void CommentAwake()
    {
        this.tf_right = this.mood_obj.transform.Find("item/group_right");
        this.tf_tools = this.tf_right.Find("group_tools/tools");
        this.tf_comment = this.tf_right.Find("group_tools/group_comment");
        this.up_list = this.tf_right.Find("group_like_list");
        this.img_list = this.tf_right.Find("group_img_list");
        this.group_content = this.tf_right.Find("group_content");
        this.input_comm = this.tf_comment.Find("obj_text/ipf_textMsg").GetComponent<InputField>();
        this.btn_comm_emoji = this.tf_comment.Find("obj_text/btn_emoji").GetComponent<Button>();
        this.txt_tips = this.input_comm.transform.Find("Placeholder").GetComponent<Text>();
        // The validator is appended to any existing delegate chain. It returns '\0' to reject a
        // typed character when the byte length of the current text plus that character would
        // exceed _SpaceCommentMaxStr.
        this.input_comm.onValidateInput = (InputField.OnValidateInput)Delegate.Combine(this.input_comm.onValidateInput, new InputField.OnValidateInput((string text, int charIndex, char addedChar) => {
            return (LanguagesManager.JudeNameLengthByBytes(text + addedChar) > this._SpaceCommentMaxStr) ? '\0' : addedChar;
        }));
        this.details_scroll = this.detail_trans.Find("Scroll View").GetComponent<Space_ScrollRect>();
        this.tf_get_more_comment = this.detail_trans.Find("group_get_more");
        this.img_comment_arrow = this.detail_trans.Find("img_arrow").GetComponent<Image>();
        this.btn_details_back = this.detail_trans.Find("btn_back").GetComponent<Button>();
        // Back shows the settings button only in the viewer's own space and hides the details. It
        // then reopens the hot list when _isHot is set, otherwise the self group when curr_type is
        // 1 or else the space group. Finally it slides the input away, which also clears the reply
        // target and the typed text.
        this.btn_details_back.onClick.AddListener(delegate
        {
            if (this._spaceSafeClientData.RoleID == GameGlobal.Data.RoleID)
            {
                this.btn_settings.gameObject.SetActive(true);
            }
            else
            {
                this.btn_settings.gameObject.SetActive(false);
            }
            this.group_details.gameObject.SetActive(false);
            if (!this._isHot)
            {
                if (this.curr_type == 1)
                {
                    this.group_self.gameObject.SetActive(true);
                }
                else
                {
                    this.group_space.gameObject.SetActive(true);
                }
            }
            else
            {
                this.group_hot.gameObject.SetActive(true);
            }
            this.SetCommentDisplay(this.tf_tools, this.tf_comment, false);
        });
        this.btn_comm_emoji.onClick.AddListener(delegate
        {
            // Opening emojis sets a 160-character limit, while ShowDetails resets the limit to 0,
            // which in a Unity InputField means no limit. The emoji panel is then placed at a
            // fixed local offset.
            this.input_comm.characterLimit = 160;
            this.curr_input = this.input_comm;
            this.btnEmojiCallBack();
            this.obj_emoji.transform.localPosition = new Vector3(6f, 118f, 0f);
        });
        // Pull-to-load pages comments by using the PubTime of the last loaded comment as the
        // cursor. It uses -1 when no comment is loaded, the same start value ShowDetails sends for
        // the first page. The "get more" hint is hidden once a request goes out.
        this.ScrollDragMove(1, this.details_scroll, this.img_comment_arrow, this.tf_get_more_comment.gameObject, delegate
        {
            long lastCommentTime = -1L;
            if (this.detail_mood.SpaceCommentDataList.Count > 0)
            {
                lastCommentTime = this.detail_mood.SpaceCommentDataList[this.detail_mood.SpaceCommentDataList.Count - 1].PubTime;
            }
            GameNetworkManager.GetNextCommentData(this.detail_mood.RoleID, this.detail_mood.MoodId, this._SpaceViewCount, lastCommentTime);
            this.tf_get_more_comment.gameObject.SetActive(false);
        }, SpaceView.LastMsg.detailSpace);
        LanguagesManager.Instance.SetTextsInChildren(this.detail_trans);
    }

    /// <summary>
    /// A null mood only shows a hint. Otherwise the panel is switched to this mood, and every
    /// button handler is re-bound with RemoveAllListeners first, so handlers captured for an
    /// earlier mood never fire.
    /// </summary>
    void ShowDetails(SpaceMoodClinetData mood, bool isReply = false)
    {
        if (mood == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("该心情不存在！"));
            return;
        }
        // The panel is built only when group_details has no children yet; later calls reuse the
        // same panel and mood cell.
        if (this.group_details.childCount <= 0)
        {
            this.detail_trans = UIManager.Instance.LoadUiGameObject("View/Space_group_details", this.group_details, false).transform;
            this.mood_obj = UnityEngine.Object.Instantiate<GameObject>(this.my_space_cell);
            this.mood_obj.transform.SetParent(this.detail_trans.Find("Scroll View/Viewport/Content").transform);
            this.mood_obj.transform.localPosition = Vector3.zero;
            this.mood_obj.transform.localScale = Vector3.one;
            this.CommentAwake();
        }
        this.btn_settings.gameObject.SetActive(false);
        this.group_space.gameObject.SetActive(false);
        this.group_self.gameObject.SetActive(false);
        this.group_details.gameObject.SetActive(true);
        this.group_hot.gameObject.SetActive(false);
        this.input_comm.characterLimit = 0;
        // Destroys the previous mood's comment cells before the dictionary that tracks them by
        // CommentID is cleared below.
        foreach (long key in this.dic_all_comment.Keys)
        {
            GameObject go;
            if (this.dic_all_comment.TryGetValue(key, out go))
            {
                UIUtility.NKDestroy(go);
            }
        }
        this.detail_mood = mood;
        // Resets the paging flags so that dragging can fetch comments again for the new mood.
        this.isLastMsgDict[SpaceView.LastMsg.detailSpace] = false;
        this.isLastComment = false;
        GameNetworkManager.GetNextCommentData(mood.RoleID, mood.MoodId, this._SpaceViewCount, -1L);
        mood.SpaceCommentDataList.Clear();
        this.dic_all_comment.Clear();
        string timeToString = this.GetTimeToString(mood.PubTime);
        this.group_content.Find("txt_role_name").GetComponent<Text>().text = mood.Name;
        LinkImageText moodContentText = this.group_content.Find("txt_mood_content").GetComponent<LinkImageText>();
        moodContentText.SetLinkColor("#f58aff");
        Text txt_send_time = this.tf_right.Find("group_tools/tools/txt_send_time").GetComponent<Text>();
        txt_send_time.text = timeToString;
        moodContentText.GetComponent<LayoutElementC>().preferredHeight = -1f;
        moodContentText.text = GameChatLogic.GetEmojiFormatText(mood.MoodContent, true);
        moodContentText.onHrefClick.RemoveAllListeners();
        // The href payload is a role ID, the same form the comment cells write into their links.
        // Clicking the viewer's own ID does nothing, and a non-numeric payload makes int.Parse
        // throw.
        moodContentText.onHrefClick.AddListener(delegate (string str)
        {
            int roleID = int.Parse(str);
            if (roleID != GameGlobal.Data.RoleID)
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
                GameNetworkManager.Request_OtherRoleInfo(roleID, ShowRoleType.Normal);
            }
        });
        // A mood that is not yet in the space's list is inserted at the front. AddComment searches
        // this list by MoodId, so without the insert incoming comments for this mood would be
        // dropped.
        int moodIndex = this._spaceSafeClientData.SpaceMoodDataList.FindIndex((SpaceMoodClinetData x) =>
        {
            return x.MoodId == mood.MoodId;
        });
        if (moodIndex == -1)
        {
            this._spaceSafeClientData.SpaceMoodDataList.Insert(0, mood);
        }
        Transform roleIconFrame = this.mood_obj.transform.Find("item/group_left/img_role_icon_di");
        Transform pubTimeGroup = this.mood_obj.transform.Find("item/group_left/group_pub_time");
        // In the viewer's own space, the avatar and the tool-row time are shown, and the avatar is
        // clickable only when another role wrote the mood. In any other space, the left-side time
        // group is shown instead.
        if (this._spaceSafeClientData.RoleID == GameGlobal.Data.RoleID)
        {
            Image image = roleIconFrame.Find("img_role_icon").GetComponent<Image>();
            string iconPathByOccupation = this.GetIconPathByOccupation(mood.Occupation);
            spriteLoaderExt.LoadSprite(image, string.Format("head", new object[0]), iconPathByOccupation + this.GetIconPathBySex(mood.Sex), false, null, false);
            if (mood.RoleID != GameGlobal.Data.RoleID)
            {
                Button btn_head_icon = this.mood_obj.transform.Find("item/group_left/img_role_icon_di/img_role_icon").GetComponent<Button>();
                btn_head_icon.onClick.RemoveAllListeners();
                btn_head_icon.onClick.AddListener(delegate ()
                {
                    GlobalMethod.PlayUISound("ui_5", "ui");
                    GameNetworkManager.Request_OtherRoleInfo(mood.RoleID, ShowRoleType.Normal);
                });
            }
            txt_send_time.gameObject.SetActive(true);
            roleIconFrame.gameObject.SetActive(true);
            pubTimeGroup.gameObject.SetActive(false);
        }
        else
        {
            pubTimeGroup.Find("txt_send_time").GetComponent<Text>().text = timeToString;
            txt_send_time.gameObject.SetActive(false);
            roleIconFrame.gameObject.SetActive(false);
            pubTimeGroup.gameObject.SetActive(true);
        }
        Button btn_del = this.tf_right.Find("group_tools/tools/btn_delete").GetComponent<Button>();
        // Only moods written by the current session's role get a delete button. The deletion is
        // sent only when the message box reports choice 2.
        if (mood.RoleID == GameGlobal.Data.CurrentSession.RoleID)
        {
            btn_del.gameObject.SetActive(true);
            btn_del.onClick.RemoveAllListeners();
            btn_del.onClick.AddListener(delegate ()
            {
                GlobalMethod.PlayUISound("ui_9", "ui");
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("是否确定删除该心情？"), this.btns, delegate (int j)
                {
                    if (j != 2)
                    {
                        return;
                    }
                    GameNetworkManager.DelMood(mood.MoodId);
                }, "default", false, 0, 0, true, true, null, false);
            });
        }
        else
        {
            btn_del.gameObject.SetActive(false);
        }
        Button next_reply = this.tf_tools.Find("btn_reply").GetComponent<Button>();
        Button btn_comment_close = this.tf_comment.Find("obj_text/btn_close").GetComponent<Button>();
        Button btn_comment_send = this.tf_comment.Find("obj_text/btn_send").GetComponent<Button>();
        this.SetTips(this.txt_tips, mood.Name);
        next_reply.onClick.RemoveAllListeners();
        // Replying to the mood itself sets the reply role to 0, so the comment is sent as a
        // top-level comment rather than a reply.
        next_reply.onClick.AddListener(delegate ()
        {
            this.replly_roleid = 0;
            this.reyRole = null;
            this.SetTips(this.txt_tips, mood.Name);
            this.SetCommentDisplay(this.tf_tools, this.tf_comment, true);
            GlobalMethod.PlayUISound("ui_5", "ui");
        });
        btn_comment_close.onClick.RemoveAllListeners();
        btn_comment_close.onClick.AddListener(delegate ()
        {
            this.SetCommentDisplay(this.tf_tools, this.tf_comment, false);
            GlobalMethod.PlayUISound("ui_8", "ui");
        });
        btn_comment_send.onClick.RemoveAllListeners();
        btn_comment_send.onClick.AddListener(delegate ()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Only space characters count as blank, so tabs or line breaks count as content. An
            // all-space or empty input is cleared and nothing is sent.
            bool isBlank = true;
            for (int i = 0; i < this.input_comm.text.Length; i++)
            {
                if (this.input_comm.text[i] != ' ')
                {
                    isBlank = false;
                }
            }
            if (isBlank)
            {
                this.input_comm.text = string.Empty;
                return;
            }
            // Only the filtered text from the callback is sent, and an empty filtered result shows
            // a hint instead. Before sending, CRLF pairs and literal backslash-n sequences are
            // removed.
            WordsFilterManager.ExecWordsFilter(this.input_comm.text, delegate (object content, ExecWordsFilterEventArgs result)
            {
                string msg = result.msg;
                string text = string.Empty;
                if (!string.IsNullOrEmpty(msg) || !string.IsNullOrEmpty(text))
                {
                    PubCommentFromClient pubCommentFromClient = new PubCommentFromClient();
                    pubCommentFromClient.MoodRoleID = mood.RoleID;
                    pubCommentFromClient.MoodID = mood.MoodId;
                    pubCommentFromClient.ComRoleID = GameGlobal.Data.RoleID;
                    // replly_roleid is 0 for a top-level comment; a click on a comment cell sets
                    // it to that commenter's role.
                    pubCommentFromClient.ReyRoleID = this.replly_roleid;
                    pubCommentFromClient.Title = msg.Replace("\r\n", string.Empty).Replace("\\n", string.Empty);
                    GameNetworkManager.Pub_Comment(pubCommentFromClient);
                    this.input_comm.text = string.Empty;
                    this.reyRole = null;
                    this.replly_roleid = 0;
                    this.SetCommentDisplay(this.tf_tools, this.tf_comment, false);
                    return;
                }
                HintMsgView.Hint(GameGlobal.GetLang("请输入内容"));
            });
        });
        Button btn_forward = this.tf_right.Find("group_tools/tools/btn_retransmission").GetComponent<Button>();
        btn_forward.onClick.RemoveAllListeners();
        btn_forward.onClick.AddListener(delegate ()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            this.OpenMenu(SpaceView.SpaceMenuType.Forward, true);
            this.SetForwardShow(mood);
        });
        this.tf_right.Find("group_tools/tools/btn_retransmission/txt_num").GetComponent<Text>().text = mood.ForwardCount.ToString();
        Button like_btn = this.tf_right.Find("group_tools/tools/btn_like").GetComponent<Button>();
        like_btn.onClick.RemoveAllListeners();
        like_btn.onClick.AddListener(delegate ()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            if (mood.IsFabulousMood == 1)
            {
                GameNetworkManager.Send_RemoveLike(GameGlobal.Data.RoleID, mood.MoodId, mood.RoleID);
            }
            else
            {
                GameNetworkManager.Send_AddLike(GameGlobal.Data.RoleID, mood.MoodId, mood.RoleID);
            }
            // These fields remember which panel, mood and view the like response should refresh,
            // and they are set after the request is sent.
            this.curLikeList = this.tf_right;
            this.curLikeMood = mood;
            this.curLikeType = SpaceView.LikeTpye.Detail;
        });
        this.tf_right.Find("group_tools/tools/btn_like/txt_num").GetComponent<Text>().text = mood.FabulousCount.ToString();
        this.tf_right.Find("group_tools/tools/btn_reply/txt_num").GetComponent<Text>().text = mood.CommentCount.ToString();
        this.tf_right.Find("group_tools/tools/btn_like/like").gameObject.SetActive(mood.IsFabulousMood == 1);
        this.img_list.DestroyAllChild();
        string pictureKey = mood.PictureKey;
        // A forwarded mood with a non-zero MoodId shows the pictures of the original mood rather
        // than its own.
        if (mood.ForwardMoodClinetData != null && mood.ForwardMoodClinetData.MoodId != 0L)
        {
            pictureKey = mood.ForwardMoodClinetData.PictureKey;
        }
        if (string.IsNullOrEmpty(pictureKey))
        {
            this.img_list.gameObject.SetActive(false);
        }
        else
        {
            this.img_list.gameObject.SetActive(true);
            GameObject cell = this.tf_right.Find("img_cell").gameObject;
            // Picture keys are separated by '|', and empty segments are skipped. For example,
            // "a||b|" yields two cells, a and b, each 165 by 120.
            string[] imageKeys = pictureKey.Split(new char[]
            {
                        '|'
            });
            Dictionary<string, RawImage> thumbnailImages = new Dictionary<string, RawImage>();
            foreach (string imageKey in imageKeys)
            {
                if (!string.IsNullOrEmpty(imageKey))
                {
                    GameObject thumbnailCell = UIUtility.AddCell(cell, this.img_list, Vector3.zero);
                    thumbnailImages.Add(imageKey, thumbnailCell.GetComponent<RawImage>());
                    thumbnailCell.GetComponent<RectTransform>().sizeDelta = new Vector2(165f, 120f);
                    // Clicking a thumbnail loads the full image for the same key into
                    // img_show_photo and opens the image viewer. Each handler keeps its own
                    // imageKey because the foreach variable is scoped to each iteration.
                    thumbnailCell.GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        Dictionary<string, RawImage> fullImage = new Dictionary<string, RawImage>();
                        fullImage.Add(imageKey, this.img_show_photo);
                        this.RunDownload(SpaceView.DownloadType.RawImage, fullImage);
                        this.OpenMenu(SpaceView.SpaceMenuType.ShowImage, true);
                    });
                }
            }
            this.RunDownload(SpaceView.DownloadType.Thumbnail, thumbnailImages);
        }
        // The like list is hidden here only when the like count is zero or less.
        if (mood.FabulousCount <= 0)
        {
            this.up_list.gameObject.SetActive(false);
        }
        if (mood.SpaceCommentDataList.Count > 0)
        {
            for (int i = 0; i < mood.SpaceCommentDataList.Count; i++)
            {
                SpaceCommentClinetData replly_data = mood.SpaceCommentDataList[i];
                this.InstantiateDetailsCommentData(mood, replly_data, false);
            }
        }
        // isReply opens the comment input right away, aimed at the mood author as set by SetTips
        // above.
        if (isReply)
        {
            this.SetCommentDisplay(this.tf_tools, this.tf_comment, true);
        }
        this.FowardingMood(this.tf_right, mood);
        this.LikegroupSet_Detail(this.tf_right, mood);
    }

    /// <summary>
    /// Shows the placeholder tip and fills the reply-to name into the localized pattern.
    /// </summary>
    void SetTips(Text tips, string name)
    {
        tips.gameObject.SetActive(true);
        string lang = GameGlobal.GetLang("回复[{0}]:");
        tips.text = string.Format(lang, name);
    }

    /// <summary>
    /// Keeps one cell per CommentID, so a comment delivered again updates its existing cell instead
    /// of adding a second one. With isAddNew, a new cell goes to the top and the reply count label
    /// is refreshed from mood.CommentCount.
    /// </summary>
    void InstantiateDetailsCommentData(SpaceMoodClinetData mood, SpaceCommentClinetData replly_data, bool isAddNew = false)
    {
        if (mood == null)
        {
            return;
        }
        Transform replyGroup = this.mood_obj.transform.Find("item/group_right/group_replly");
        Transform commentTemplate = replyGroup.Find("lay_content");
        Transform tf_comment = this.mood_obj.transform.Find("item/group_right/group_tools/group_comment");
        Transform tf_tools = this.mood_obj.transform.Find("item/group_right/group_tools/tools");
        if (isAddNew)
        {
            tf_tools.Find("btn_reply/txt_num").GetComponent<Text>().text = mood.CommentCount.ToString();
        }
        GameObject commentCell;
        if (!this.dic_all_comment.TryGetValue(replly_data.CommentID, out commentCell))
        {
            commentCell = UIUtility.AddCell(commentTemplate.gameObject, replyGroup, Vector3.zero);
            if (isAddNew)
            {
                commentCell.transform.SetAsFirstSibling();
            }
            this.dic_all_comment.Add(replly_data.CommentID, commentCell);
        }
        string text = string.Empty;
        // A reply renders two links, one for the commenter and one for the replied-to role, with
        // the role IDs placed in the hrefs. For example, CommentRoleID 12 gives "<a href=12>".
        // Names and text are then filled into {0}, {1} and {2} by string.Format.
        if (replly_data.ReplayRoleID > 0)
        {
            text = string.Concat(new object[]
            {
                        "<a href=",
                        replly_data.CommentRoleID,
                        GameGlobal.GetLang(">[{0}]</a>回复<a href="),
                        replly_data.ReplayRoleID,
                        ">[{1}]</a>:{2}"
            });
            text = string.Format(text, replly_data.CommentName, replly_data.ReplayName, replly_data.CommentStr);
        }
        else
        {
            text = GameGlobal.GetLang(string.Concat(new object[]
            {
                        "<a href=",
                        replly_data.CommentRoleID,
                        ">[{0}]</a>:{1}"
            }));
            text = string.Format(text, replly_data.CommentName, replly_data.CommentStr);
        }
        LinkImageText commentText = commentCell.transform.Find("txt_content").GetComponent<LinkImageText>();
        commentText.SetLinkColor("#f58aff");
        commentText.text = GameChatLogic.GetEmojiFormatText(text, true);
        Transform commentTextTransform = commentCell.transform.Find("txt_content");
        // When the text object has child objects, the text is aligned to the upper left.
        if (commentTextTransform.childCount > 0)
        {
            commentText.alignment = TextAnchor.UpperLeft;
        }
        commentText.onHrefClick.RemoveAllListeners();
        commentText.onHrefClick.AddListener(delegate (string str)
        {
            int roleID = int.Parse(str);
            if (roleID != GameGlobal.Data.RoleID)
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
                GameNetworkManager.Request_OtherRoleInfo(roleID, ShowRoleType.Normal);
            }
        });
        Button btn_comment_del = commentCell.transform.Find("lay_del/btn_delete").GetComponent<Button>();
        // Only comments written by the current session's role get a delete handler, and it
        // collapses the input before asking for confirmation. For other authors the delete button
        // is hidden.
        if (replly_data.CommentRoleID == GameGlobal.Data.CurrentSession.RoleID)
        {
            btn_comment_del.onClick.RemoveAllListeners();
            btn_comment_del.onClick.AddListener(delegate ()
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
                this.SetCommentDisplay(tf_tools, tf_comment, false);
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("是否确定删除该评论？"), this.btns, delegate (int j)
                {
                    if (j != 2)
                    {
                        return;
                    }
                    GameNetworkManager.DelCommentent(replly_data.MoodID, replly_data.CommentID);
                }, "default", false, 0, 0, true, true, null, false);
            });
        }
        else
        {
            btn_comment_del.gameObject.SetActive(false);
        }
        commentText.onNormalClick.RemoveAllListeners();
        // Clicking the plain text of a comment makes it the reply target. The next comment sent
        // carries that commenter's role as ReyRoleID, and the tip shows their name.
        commentText.onNormalClick.AddListener(delegate (string o)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            this.reyRole = replly_data;
            this.replly_roleid = replly_data.CommentRoleID;
            this.SetCommentDisplay(tf_tools, tf_comment, true);
            this.SetTips(this.txt_tips, this.reyRole.CommentName);
        });
        if (!replyGroup.gameObject.activeSelf)
        {
            replyGroup.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Passing true slides the input to x 0 and the tools to x 580; passing false moves the input
    /// to x -580 and the tools back to 0, each over 0.3 seconds. DOComplete first finishes any
    /// running tween, so quick toggles start from the final position. Hiding also clears
    /// replly_roleid and the typed text, but not reyRole.
    /// </summary>
    public void SetCommentDisplay(Transform tools, Transform comment, bool bs)
    {
        if (!bs)
        {
            this.replly_roleid = 0;
            this.input_comm.text = string.Empty;
        }
        comment.DOComplete(false);
        comment.DOLocalMoveX((!bs) ? (-580) : 0, 0.3f, false);
        tools.DOComplete(false);
        tools.DOLocalMoveX((!bs) ? 0 : 580, 0.3f, false);
    }

    /// <summary>
    /// The mood is looked up from the first comment whose MoodID matches the space's list, and that
    /// mood is then used for all later comments in the batch. If no mood is found, the comment is
    /// skipped and the next one tries the lookup again. A CommentID that is already listed is not
    /// added twice, but its cell is still refreshed.
    /// </summary>
    void AddComment(List<SpaceCommentClinetData> list)
    {
        SpaceMoodClinetData spaceMoodClinetData = null;
        for (int i = 0; i < list.Count; i++)
        {
            SpaceCommentClinetData comm_data = list[i];
            if (spaceMoodClinetData == null)
            {
                spaceMoodClinetData = this._spaceSafeClientData.SpaceMoodDataList.Find((SpaceMoodClinetData x) =>
                {
                    return x.MoodId == comm_data.MoodID;
                });
            }
            if (spaceMoodClinetData != null)
            {
                int commentIndex = spaceMoodClinetData.SpaceCommentDataList.FindIndex((SpaceCommentClinetData x) =>
                {
                    return x.CommentID == comm_data.CommentID;
                });
                if (commentIndex == -1)
                {
                    spaceMoodClinetData.SpaceCommentDataList.Add(comm_data);
                }
                this.InstantiateDetailsCommentData(spaceMoodClinetData, comm_data, false);
            }
        }
        // Refreshes the comment icon state once per batch, and only when a mood was found.
        if (spaceMoodClinetData != null)
        {
            this.SetCommentIconDisplay(spaceMoodClinetData, this.dic_all_comment);
        }
    }
}
