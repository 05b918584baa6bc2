/*
 * Drives several panels of a social-space view: it sizes the comment scroll area, runs the forward
 * (repost) popup, fills the hot list, applies like and unlike replies from the server, and builds
 * mood rows in scroll content. The forward popup is loaded the first time SetForwardShow runs,
 * which then calls ForwardMoodAwake to bind its controls; EditorForward keeps a live preview, and
 * onforwardClick checks the input and sends the publish request. For the hot tab, HotAwake
 * registers Res_Hot, InitHot clears the list and asks for the first page, and Res_Hot passes
 * results through sethotData to InstantiateMoodList. The like handlers read curLikeMood and
 * curLikeList, so both must be set before a like request goes out; the handlers null them
 * afterwards. dic_all_mood and dic_list_comment map mood and comment IDs to their row GameObjects
 * and are shared across these panels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using UIFramework;
using UIFramework.Core;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using System;
using JalraNia.TeldeRiaBusiness.TeldeRiaLogic;

public partial class SpaceView : BaseView
{
    #region 构建两个界面的信息
    /// <summary>
    /// Sets the comment scroll's preferred height as minHeight + (30 - group_content height) + 120
    /// when img_list is inactive + 30 when up_list is inactive. Example: minHeight 200,
    /// group_content height 50, img_list inactive, up_list active gives 200 + (-20) + 120 + 0 =
    /// 300. A tall group_content makes the middle term negative and shrinks the area.
    /// </summary>
    private void SetCommentHeight()
    {

        LayoutElement cyr_lele = details_comment_scroll.transform.GetComponent<LayoutElement>();
        int txtDealHeight = 30;

        txtDealHeight = (int)(30 - group_content.rectTransform().sizeDelta.y);
        int imgCommentHeight = img_list.gameObject.activeSelf ? 0 : 120;
        int commentGroupHeight = up_list.gameObject.activeSelf ? 0 : 30;
        cyr_lele.preferredHeight = cyr_lele.minHeight + (txtDealHeight) + imgCommentHeight + commentGroupHeight;
    }
    //显示评论人头像
    private void SetCommentIconDisplay(SpaceMoodClinetData mood, Dictionary<long, GameObject> dic)
    {

        // Only the first two comments are handled: the first one's icon is shown and the second
        // one's is hidden. A comment with no row in dic is skipped.
        if (mood.SpaceCommentDataList.Count > 0)
        {
            GameObject commentOne = null;
            SpaceCommentClinetData tmp = mood.SpaceCommentDataList[0];
            if (tmp != null && dic.TryGetValue(tmp.CommentID, out commentOne))
            {
                commentOne.transform.Find("lay_icon/img").gameObject.SetActive(true);
            }
        }
        if (mood.SpaceCommentDataList.Count > 1)
        {
            GameObject commentTwo = null;
            SpaceCommentClinetData tmp = mood.SpaceCommentDataList[1];
            if (tmp != null && dic.TryGetValue(tmp.CommentID, out commentTwo))
            {
                commentTwo.transform.Find("lay_icon/img").gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region 控件初始化
    #region 鲜花初始化
    /// <summary>
    /// Calls init_flower, whose body is empty, so this does nothing at present.
    /// </summary>
    private void FlowerAwake()
    {
        init_flower();
    }

    private void init_flower()
    {
    }
    #endregion
    #region 转发初始化
    /// <summary>
    /// 初始化部分
    /// </summary>
    private void ForwardMoodAwake()
    {

        // All lookups are relative to write_forward_trans, so it must already point at the loaded
        // popup; SetForwardShow assigns it just before calling this.
        forward_closeBtn = write_forward_trans.Find("btn_close").GetComponent<Button>();
        forward_sureBtn = write_forward_trans.Find("btn_queding").GetComponent<Button>();
        forward_canelBtn = write_forward_trans.Find("btn_quxiao").GetComponent<Button>();
        forward_emojiBtn = write_forward_trans.Find("btn_emoji").GetComponent<Button>();

        forward_roleIcon = write_forward_trans.Find("img_role_icon").GetComponent<Image>();
        forward_roleTxt = write_forward_trans.Find("txt_role_name").GetComponent<Text>();
        forward_linkTxt = write_forward_trans.Find("txt_mood_content").GetComponent<LinkImageText>();
        forward_inputTxt = write_forward_trans.Find("input_mood").GetComponent<InputField>();
        forward_moodTxt = write_forward_trans.Find("mood_txt").GetComponent<LinkImageText>();
        forward_moodTxt.SetLinkColor("#f58aff");

        // Each button sends its own string key, and onforwardClick switches on these same strings,
        // so renaming one means changing both places.
        forward_closeBtn.onClick.AddListener(() => { onforwardClick("forward_closeBtn"); });
        forward_sureBtn.onClick.AddListener(() => { onforwardClick("forward_sureBtn"); });
        forward_canelBtn.onClick.AddListener(() => { onforwardClick("forward_canelBtn"); });
        forward_emojiBtn.onClick.AddListener(() => { onforwardClick("forward_emojiBtn"); });
        // Runs EditorForward on every edit so the preview in forward_moodTxt follows the input.
        forward_inputTxt.onValueChanged.AddListener(EditorForward);

        LanguagesManager.Instance.SetTextsInChildren(write_forward_trans);

        // The limit is twice SpaceCommentMaxStr and is measured with JudeNameLengthByBytes, not
        // with string length; for example, a SpaceCommentMaxStr of 40 allows 80.
        maxLengthForward = ConfigSpaceParam.SpaceCommentMaxStr * 2;
        write_forward_trans.Find("input_mood/Placeholder").GetComponent<Text>().text = string.Format(GameGlobal.GetLang("转发说点什么(最多{0}个字符)"), maxLengthForward);
        // Checks every typed character: if the current text plus that character would go over the
        // limit, it returns '\0', which tells the InputField to reject it. Only the added
        // character is counted, whatever charIndex it is inserted at.
        forward_inputTxt.onValidateInput += delegate (string text, int charIndex, char addedChar)
        {
            if (LanguagesManager.JudeNameLengthByBytes(text + addedChar) <= maxLengthForward)
            {
                return addedChar;
            }
            else
            {
                return '\0';
            }
        };
    }

    // 控件赋值
    private void SetForwardShow(SpaceMoodClinetData moodData)
    {
        // The popup prefab is loaded only while write_forward has no children, so ForwardMoodAwake
        // and its listeners run only once; later calls just reset the existing controls.
        if (write_forward.childCount <= 0)
        {
            write_forward_trans = UIManager.Instance.LoadUiGameObject("View/Space_write_forward", write_forward, false).transform;
            ForwardMoodAwake();
        }
        forwardMood = moodData;

        forward_moodTxt.text = string.Empty;
        forward_linkTxt.text = string.Empty;
        forward_roleTxt.text = string.Empty;
        forward_inputTxt.text = string.Empty;
        forward_moodTxt.text = string.Empty;
        isOnforwardClick = false;
        forward_inputTxt.characterLimit = 160;//这句代码无意义，只为了设置inputfeild的原始状态，不然第一次打开转发会超出输入限制
        // Separates an original mood (no forward data, or forward MoodId 0) from a mood that is
        // itself a forward. For an original mood the header shows the mood itself. For a forward
        // it shows the root author and the shortened root content, and oldMoodStr keeps a linked
        // "[name]" plus the current mood's text so the chain can be added to the preview.
        if (forwardMood.ForwardMoodClinetData == null || forwardMood.ForwardMoodClinetData.MoodId == 0)
        {
            oldMoodStr = string.Empty;
            forward_moodTxt.text = "<color=#32323280>" + string.Format(GameGlobal.GetLang("转发说点什么(最多{0}个字符)"), maxLengthForward) + "</color>";
            string showWordRoot = GetSubString(forwardMood.MoodContent);
            forward_linkTxt.text = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.GameChatLogic.GetEmojiFormatText(showWordRoot, true);
            forward_roleTxt.text = forwardMood.Name;
            string iconPath = GetIconPathByOccupation(forwardMood.Occupation);
            forward_roleIcon.LoadSprite("head", iconPath + GetIconPathBySex(forwardMood.Sex));
        }
        else
        {
            // Example: RoleID 1001, Name "Ann", content "hi" gives "<a href=1001>[Ann]</a>hi".
            oldMoodStr = "<a href=" + forwardMood.RoleID + ">[" + forwardMood.Name + "]</a>" + forwardMood.MoodContent;
            forward_moodTxt.text = "<color=#32323280>" + string.Format(GameGlobal.GetLang("转发说点什么(最多{0}个字符)"), maxLengthForward) + "</color>" + "//" + oldMoodStr;
            string forwordOldStr = GetSubString(forwardMood.ForwardMoodClinetData.MoodContent);
            forward_linkTxt.text = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.GameChatLogic.GetEmojiFormatText(forwordOldStr, true);
            forward_roleTxt.text = forwardMood.ForwardMoodClinetData.Name;
            string iconPath = GetIconPathByOccupation(forwardMood.ForwardMoodClinetData.Occupation);
            forward_roleIcon.LoadSprite("head", iconPath + GetIconPathBySex(forwardMood.ForwardMoodClinetData.Sex));
        }
    }
    //转发内容过长截断
    private string GetSubString(string moodContent)
    {
        // Text of 18 characters or fewer is returned unchanged. Longer text keeps its first 18
        // characters and gets "..." added, except that a "[" run not closed within those 18 is
        // dropped so a bracketed token is never cut in half. Example: "abcdefghijklmno[ab]xyz"
        // opens "[" at index 15 and has no "]" before index 18, so the buffered "[ab" is discarded
        // and the result is "abcdefghijklmno...". A "]" without an opening "[" is kept as a plain
        // character. moodContent must not be null.
        bool isHaveLink = false;
        string showWord = string.Empty;
        string linkStr = string.Empty;
        char[] moodContentChar = moodContent.ToCharArray();
        if (moodContentChar.Length <= 18)
            return moodContent;

        for (int i = 0; i < 18; i++)
        {
            if (moodContentChar[i] == '[')
            {
                isHaveLink = true;
            }

            if (isHaveLink)
            {
                linkStr += moodContentChar[i];

                if (moodContentChar[i] == ']')
                {
                    isHaveLink = false;
                    showWord += linkStr;
                    linkStr = string.Empty;
                }
                continue;

            }
            else
            {
                showWord += moodContentChar[i];
            }

        }
        return showWord + "...";
    }
    //发送请求

    private void onforwardClick(string btn)
    {
        // Close and cancel both just close the forward menu through OpenMenu.
        switch (btn)
        {
            case "forward_closeBtn":
            case "forward_canelBtn":
                {
                    OpenMenu(SpaceMenuType.Forward, false);
                    break;
                }
            case "forward_emojiBtn":
                // Points curr_input at the forward field before btnEmojiCallBack runs.
                curr_input = forward_inputTxt;
                btnEmojiCallBack();
                break;
            case "forward_sureBtn":
                {
                    // isOnforwardClick is cleared only in SetForwardShow, so the confirm button
                    // sends at most one request each time the popup is opened.
                    if (isOnforwardClick)
                    {
                        return;
                    }

                    PubMoodFromClient pubMood = new PubMoodFromClient();

                    pubMood.RoleID = GameGlobal.Data.CurrentSession.RoleID;
                    if (forward_inputTxt.text == string.Empty)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("请先输入内容哦"));
                        return;
                    }
                    // Input made only of ' ' characters is cleared and dropped without a hint;
                    // other whitespace such as tabs is not counted as blank.
                    bool isDuck = false;
                    bool hasblank=true;
                    for(int i=0;i< forward_inputTxt.text.Length;i++)
                    {
                        if(forward_inputTxt.text[i]!=' ')
                        {
                            hasblank = false;
                        }
                    }
                    if(hasblank)
                    {
                        forward_inputTxt.text = "";
                        return;
                    }
                    // Any change the filter makes to the text counts as a blocked word. isDuck is
                    // read right after this call, so it can only stop the send if the callback has
                    // already run by the time ExecWordsFilter returns.
                    WordsFilterManager.ExecWordsFilter(forward_inputTxt.text, delegate (object content, ExecWordsFilterEventArgs result) {
                        string msg = result.msg;
                        if (msg != forward_inputTxt.text)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("您所输入的内容包含屏蔽字，请重新输入"));
                            isDuck = true;
                        }
                    }
                    );
                    if (isDuck)
                    {
                        return;
                    }

                    // For a first forward, the root is the mood itself; otherwise the root comes
                    // from the mood's forward data. Example: forwarding mood 7, which forwarded
                    // mood 3, gives RootMoodID 3 and ForwardMoodID 7, and the role IDs below
                    // follow the same rule.
                    bool isFirstFoward = forwardMood.ForwardMoodClinetData == null || forwardMood.ForwardMoodClinetData.MoodId == 0;
                    pubMood.RootMoodID = !isFirstFoward ? forwardMood.ForwardMoodClinetData.MoodId : forwardMood.MoodId;
                    pubMood.ForwardMoodID = forwardMood.MoodId;

                    if (forward_moodTxt.text == string.Empty)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("转发的评论不能为空"));
                        return;
                    }
                    // Title is only the typed text, while ForwardTitle is the preview that
                    // EditorForward built, that is the typed text followed by the "//" chain.
                    pubMood.Title = forward_inputTxt.text;
                    pubMood.ForwardTitle = forward_moodTxt.text;
                    pubMood.RootRoleID = !isFirstFoward ? forwardMood.ForwardMoodClinetData.RoleID : forwardMood.RoleID; ;
                    pubMood.ForwardMoodRoleID = forwardMood.RoleID;
                    GameNetworkManager.Pub_Mood(pubMood, 2);
                    isOnForward = true;
                    isOnforwardClick = true;
                    break;
                }
        }
    }

    /// <summary>
    /// With empty input, the preview is the grey placeholder, followed by "//" and oldMoodStr when
    /// one exists. Otherwise it is the input followed by "//" and oldMoodStr; for example, "nice"
    /// with oldMoodStr "&lt;a href=1001&gt;[Ann]&lt;/a&gt;hi" gives "nice//&lt;a
    /// href=1001&gt;[Ann]&lt;/a&gt;hi".
    /// </summary>
    private void EditorForward(string str)
    {
        string fowardStr = string.Empty;
        if (forward_inputTxt.text == string.Empty)
        {
            if (oldMoodStr == string.Empty)
            {
                fowardStr = "<color=#32323280>" + string.Format(GameGlobal.GetLang("转发说点什么(最多{0}个字符)"), maxLengthForward) + "</color>";
            }
            else
            {
                fowardStr = "<color=#32323280>" + string.Format(GameGlobal.GetLang("转发说点什么(最多{0}个字符)"), maxLengthForward) + "</color>" + "//" + oldMoodStr;
            }
            forward_moodTxt.text = fowardStr;
        }
        else
        {
            fowardStr = oldMoodStr == string.Empty ? string.Empty : "//" + oldMoodStr;
            forward_moodTxt.text = forward_inputTxt.text + fowardStr;
        }
    }
    #endregion
    #region 热点初始化
    /// <summary>
    /// 初始化部分
    /// </summary>
    private void HotAwake()
    {
        // Registers the handler before init_hot so replies to hot requests reach Res_Hot.
        MonoEventManager.AddServerMsgListener(base.gameObject, (int)protocol.space_hot_toClient, Res_Hot);
        init_hot();
    }

    //接收服务器推送
    public void Res_Hot(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // A reply can arrive before the hot panel has been bound, so it is bound here first.
        if (group_hot == null)
        {
            init_hot();
        }
        SpaceMoodListToClient res = e.protoObj as SpaceMoodListToClient;

        if (res == null) return;

        // The paging cursor is reset on every reply and set again only from a non-empty successful
        // page.
        hot_listDict.Clear();
        switch (res.Ret)
        {
            case 0:
                {
                    if (res.SpaceMoodDataList == null)
                    {
                        res.SpaceMoodDataList = new List<SpaceMoodClinetData>();
                    }
                    if (res.SpaceMoodDataList.Count > 0)
                    {
                        // Stores the SeletcTime of the last mood under the viewed role's ID; the
                        // get-more callback in init_hot sends it back as the cursor for the next
                        // page.
                        int index = res.SpaceMoodDataList.Count - 1;
                        hot_listDict.Add(_spaceSafeClientData.RoleID, res.SpaceMoodDataList[index].SeletcTime);
                    }
                    sethotData(res.SpaceMoodDataList);
                }
                break;
            case -1:    //等级 = 30
                HintMsgView.Hint(GameGlobal.GetLang("空间需要30级开启"));
                break;
            case -2://no data
                if (res.SpaceMoodDataList == null)
                {
                    res.SpaceMoodDataList = new List<SpaceMoodClinetData>();
                }
                // -2 marks the hot list as having no more pages; sethotData then does nothing if
                // the list is empty.
                isLastMsgDict[LastMsg.hotSpace] = true;
                sethotData(res.SpaceMoodDataList);
                break;
        }

        // Runs for every return code, including -1 and codes not listed.
        hot_group_get_more.SetActive(false);
        btn_settings.gameObject.SetActive(false);
    }

    /// <summary>
    /// 初始化部分
    /// </summary>
    private void init_hot()
    {
        // When group_hot is not yet set, it is found under the SpaceView UI object by its full
        // path.
        if (this.group_hot == null)
        {
            GameObject view = UIManager.Instance.GetUIGameObject(UIType.SpaceView);
            group_hot = view.transform.Find("UIBody/group_right/group_hot");
        }
        
        hot_scrollRect = group_hot.Find("sv_space").GetComponent<Space_ScrollRect>();
        hot_parent = hot_scrollRect.transform.Find("Viewport/Content");
        hot_arrow = group_hot.Find("img_arrow").GetComponent<Image>();
        all_serverBtn = group_hot.Find("all_serverBtn").GetComponent<Button>();
        local_serverBtn = group_hot.Find("local_serverBtn").GetComponent<Button>();
        hot_desTxt = group_hot.Find("desTxt").gameObject;
        hot_group_get_more = group_hot.Find("group_get_more").gameObject;
        // The get-more callback asks for the next hot page using the cursor stored in hot_listDict
        // and the current server type.
        ScrollDragMove(10, hot_scrollRect, hot_arrow, hot_group_get_more, () => { GameNetworkManager.Send_Hot(_SpaceViewCount, hot_listDict[_spaceSafeClientData.RoleID], (int)curserverType); }, LastMsg.hotSpace);
        // Listeners are removed before being added because init_hot can run more than once
        // (HotAwake and Res_Hot both call it), and the handlers would otherwise pile up.
        all_serverBtn.onClick.RemoveAllListeners();
        all_serverBtn.onClick.AddListener(() => { HintMsgView.Hint(GameGlobal.GetLang("功能尚未开放，敬请期待")); });
        local_serverBtn.onClick.RemoveAllListeners();
        local_serverBtn.onClick.AddListener(() =>
        {
            // Repeats the first-page request from InitHot: it locks this button, frees the other
            // one, clears the list and asks again from -1.
            local_serverBtn.interactable = false;
            all_serverBtn.interactable = true;
            clear_hot_scroll();
            GameNetworkManager.Send_Hot(_SpaceViewCount, -1, (int)serverType.local);
            curserverType = serverType.local;
        });
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    /// <summary>
    /// 打开热点面板做的事
    /// </summary>
    private void InitHot()
    {
        // Clears the last-page flag and sets currOpenType to Hot, which res_setfowardNum checks
        // later. The actual rows arrive later through Res_Hot.
        isLastMsgDict[LastMsg.hotSpace] = false;
        currOpenType = OpenType.Hot;

        hot_group_get_more.SetActive(false);
        HideGroup();
        local_serverBtn.interactable = false;
        all_serverBtn.interactable = true;
        this.group_hot.gameObject.SetActive(true);
        clear_hot_scroll();
        GameNetworkManager.Send_Hot(_SpaceViewCount, -1, (int)serverType.local);
        curserverType = serverType.local;
    }

    private void sethotData(List<SpaceMoodClinetData> list)
    {
        // An empty list returns early, so hot_desTxt keeps whatever state it already had.
        if (list.Count <= 0) return;
        float hotVertica = hot_scrollRect.verticalNormalizedPosition;
        InstantiateMoodList(list, hot_parent, false, false, true);
        // The empty-state text shows only when no rows ended up under hot_parent.
        hot_desTxt.SetActive(hot_parent.childCount <= 0);
    }

    private void clear_hot_scroll()
    {
        // Destroys every tracked comment and mood row and then empties both maps, so no ID is left
        // pointing at a destroyed object. Each map is cleared only after its loop, so it is never
        // changed while being enumerated.
        hot_listDict.Clear();
        foreach (long commentId in dic_list_comment.Keys)
        {
            GameObject item = null;
            if (dic_list_comment.TryGetValue(commentId, out item))
            {
                UIUtility.NKDestroy(item);
            }
        }
        dic_list_comment.Clear();
        foreach (long moodID in dic_all_mood.Keys)
        {
            GameObject item = null;
            if (dic_all_mood.TryGetValue(moodID, out item))
            {
                UIUtility.NKDestroy(item);
            }
        }
        dic_all_mood.Clear();
        // Removes any remaining children that were not tracked in either map.
        hot_scrollRect.DestroyChildren();
    }
    #endregion
    #region 点赞模块
    private void InitMoodNetWork()
    {
        MonoEventManager.AddServerMsgListener(base.gameObject, (int)protocol.space_add_like_toClient, Res_AddLike);
        MonoEventManager.AddServerMsgListener(base.gameObject, (int)protocol.space_remove_like_toClient, Res_RemoveLike);
    }

    private void Res_AddLike(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // fields[0] is the result code; on success fields[1] is the liker's ID and fields[2] the
        // mood ID. curLikeMood and curLikeList must still be set from the request.
        int ret = int.Parse(e.fields[0]);
        switch (ret)
        {
            case 0:
                int senderFromRandID = int.Parse(e.fields[1]); //发来点赞的人
                long moodID = long.Parse(e.fields[2]);
                curLikeMood.FabulousCount++;
                curLikeMood.IsFabulousMood = 1;
                KeyValuePair<int, string> currentPlayerData = new KeyValuePair<int, string>(senderFromRandID, GameGlobal.Data.RoleName);
                // Copies the likes into a list so the new entry can be put first, then turns the
                // list back into a dictionary keyed by ID.
                List<KeyValuePair<int, string>> dc = new List<KeyValuePair<int, string>>(curLikeMood.MoodsFabulous);
                dc.Insert(0, currentPlayerData);
                curLikeMood.MoodsFabulous = dc.ToDictionary((KeyValuePair<int, string> k) => { return k.Key; }, (KeyValuePair<int, string> v) => { return v.Value; });
                // From the detail like list, the detail view is updated first. Then, if the same
                // mood has a row in dic_all_mood, curLikeList is pointed at that row, and the
                // matching space entry (or curLikeMood when none matches) gets the new count, flag
                // and likers so the row matches the detail.
                if (curLikeType == LikeTpye.likeList)
                {
                    LikegroupSet_Detail(curLikeList, curLikeMood);

                    if (dic_all_mood.ContainsKey(moodID))
                    {
                        curLikeList = dic_all_mood[moodID].transform.Find("item/group_right");
                        SpaceMoodClinetData tmp_smd = _spaceSafeClientData.SpaceMoodDataList.Find((SpaceMoodClinetData md) => { return md.MoodId == moodID; }) ?? curLikeMood;
                        tmp_smd.MoodsFabulous = curLikeMood.MoodsFabulous;
                        tmp_smd.FabulousCount = curLikeMood.FabulousCount;
                        tmp_smd.IsFabulousMood = curLikeMood.IsFabulousMood;
                        LikegroupSet(curLikeList, tmp_smd);
                    }
                }
                else
                {
                    LikegroupSet(curLikeList, curLikeMood);
                }
                // Cleared so that a later reply cannot apply to a stale mood or row.
                curLikeMood = null;
                curLikeList = null;
                break;
            case -1:
                HintMsgView.Hint(GameGlobal.GetLang("空间需要30级开启")); //等级 = 30
                break;
            case -2:
                HintMsgView.Hint(GameGlobal.GetLang("您点赞的心情已被删除"));
                break;
            case -3:
                HintMsgView.Hint(GameGlobal.GetLang("点赞信息添加失败"));
                break;
            case -4:
                HintMsgView.Hint(GameGlobal.GetLang("已经为该心情点赞"));
                break;
            case -5:
                HintMsgView.Hint(GameGlobal.GetLang("对方未开启空间"));
                break;
        }
    }

    private void Res_RemoveLike(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        int code = int.Parse(e.fields[0]);
        switch (code)
        {
            case 0:
                int senderFromRandID = int.Parse(e.fields[1]); //发来点赞的人
                long moodID = long.Parse(e.fields[2]);
                // Takes one from the count, clears the liked flag and removes the sender's entry.
                // The loop breaks right after Remove because the dictionary must not be enumerated
                // again after it has been changed.
                curLikeMood.FabulousCount--;
                curLikeMood.IsFabulousMood = 0;

                foreach (KeyValuePair<int, string> item in curLikeMood.MoodsFabulous)
                {
                    if (item.Key == senderFromRandID)
                    {
                        curLikeMood.MoodsFabulous.Remove(item.Key);
                        break;
                    }
                }
                // Updates the detail view and the row in the same way as Res_AddLike.
                if (curLikeType == LikeTpye.likeList)
                {
                    LikegroupSet_Detail(curLikeList, curLikeMood);

                    if (dic_all_mood.ContainsKey(moodID))
                    {
                        curLikeList = dic_all_mood[moodID].transform.Find("item/group_right");
                        SpaceMoodClinetData tmp_smd = _spaceSafeClientData.SpaceMoodDataList.Find((SpaceMoodClinetData md) => { return md.MoodId == moodID; }) ?? curLikeMood;
                        tmp_smd.MoodsFabulous = curLikeMood.MoodsFabulous;
                        tmp_smd.FabulousCount = curLikeMood.FabulousCount;
                        tmp_smd.IsFabulousMood = curLikeMood.IsFabulousMood;
                        LikegroupSet(curLikeList, tmp_smd);
                    }
                }
                else
                {
                    LikegroupSet(curLikeList, curLikeMood);
                }

                curLikeMood = null;
                curLikeList = null;
                break;
            case -1:
                HintMsgView.Hint(GameGlobal.GetLang("空间需要30级开启")); //等级 = 30
                break;
            case -2:
                HintMsgView.Hint(GameGlobal.GetLang("对方未开启空间"));
                break;
        }
    }
    #endregion
    #region 我的空间初始化
    private void MySpaceAwake()
    {
        InitMoodNetWork();
    }

    //设置scrollvies 是否显示向下的箭头
    private void SetListArrowDiaplay(ScrollRect sc, Image img_arrow)
    {
        // The arrow is hidden when the viewport is taller than the content, when the content is
        // less than 20 units taller, or when rate is between 1 and 20. rate truncates the position
        // times 100, so 0.15 gives 15 and hides the arrow, while 0.005 gives 0 and does not.
        float scrollHeight = sc.rectTransform().rect.height;
        float contentHeight = sc.transform.Find("Viewport/Content").rectTransform().rect.height;

        decimal v = Convert.ToDecimal(sc.verticalNormalizedPosition);
        int rate = (int)(v * 100);
        if (scrollHeight > contentHeight || contentHeight - scrollHeight < 20 || (rate <= 20 && rate != 0))
        {
            img_arrow.gameObject.SetActive(false);
            return;
        }

        // Apart from those cases, the arrow shows only when the content has child rows.
        if (sc.content.childCount > 0)
        {
            img_arrow.gameObject.SetActive(true);
        }
        else
        {
            img_arrow.gameObject.SetActive(false);
        }

    }
    #endregion

    #region 打开面板做的事
    private void InitSpace()
    {
        // Marks other-space paging as finished unless at least 10 moods are loaded.
        isLastMsgDict[LastMsg.otherSpace] = true;
        if (_spaceSafeClientData.SpaceMoodDataList.Count >= 10)
        {
            isLastMsgDict[LastMsg.otherSpace] = false;
        }
        space_txt_tip.SetActive(_spaceSafeClientData.SpaceMoodDataList.Count <= 0);
        other_img_arrow.SetActive(false);
        //初始化Ui 
        this.group_space.gameObject.SetActive(true);
        // The maps and old rows are cleared before instantiating so no mood ID points at two rows.
        dic_list_clear();
        my_sp_scrollRect.DestroyChildren();


        List<SpaceMoodClinetData> list = _spaceSafeClientData.SpaceMoodDataList;
        InstantiateMoodList(list, this.my_space_parent);
        // The write button appears only when the viewed space belongs to the current session's
        // role.
        btn_write_mood.gameObject.SetActive(_spaceSafeClientData.RoleID == GameGlobal.Data.CurrentSession.RoleID);
    }

    public void res_setfowardNum()
    {
        if (forwardMood == null)
            return;

        if (_spaceSafeClientData == null)
        {
            return;
        }
        GameObject curr_item = null;
        // Nothing happens unless the forwarded mood still has a row in dic_all_mood.
        if (dic_all_mood.ContainsKey(forwardMood.MoodId))
        {
            curr_item = dic_all_mood[forwardMood.MoodId];
        }
        if (curr_item == null)
        {
            return;
        }
        //如果Ui元素存在则设置
        if (currOpenType == OpenType.Space)
        {
            SpaceMoodClinetData space_mood = _spaceSafeClientData.SpaceMoodDataList.Find((SpaceMoodClinetData data) => { return data.MoodId == forwardMood.MoodId; });
            if (space_mood == null)
            {
                return;
            }
            space_mood.ForwardCount++;
            Text txt_forward_num = curr_item.transform.Find("item/group_right/group_tools/tools/btn_retransmission/txt_num").GetComponent<Text>();
            txt_forward_num.text = space_mood.ForwardCount.ToString();
            bool isFirstFoward = forwardMood.ForwardMoodClinetData == null || forwardMood.ForwardMoodClinetData.MoodId == 0;
            if (isFirstFoward)
            {
                return;
            }
            // TryGetValue sets curr_item to null when the root has no row, which the next check
            // catches.
            dic_all_mood.TryGetValue(forwardMood.ForwardMoodClinetData.MoodId, out curr_item);//找到下一层真实的item
            if (curr_item == null)
            {
                return;
            }
            space_mood = _spaceSafeClientData.SpaceMoodDataList.Find((SpaceMoodClinetData data) => { return data.MoodId == forwardMood.ForwardMoodClinetData.MoodId; });
            if (space_mood == null)
            {
                return;
            }
            space_mood.ForwardCount++;
            txt_forward_num = curr_item.transform.Find("item/group_right/group_tools/tools/btn_retransmission/txt_num").GetComponent<Text>();
            txt_forward_num.text = space_mood.ForwardCount.ToString();
        }
        else if (currOpenType == OpenType.Hot)
        {
            Text txt_forward_num = curr_item.transform.Find("item/group_right/group_tools/tools/btn_retransmission/txt_num").GetComponent<Text>();
            txt_forward_num.text = (int.Parse(txt_forward_num.text) + 1).ToString();
        }


    }

    /// <summary>
    /// 实例化moodList
    /// </summary>
    /// <param name="list"></param>
    /// <param name="scroll_content"></param>
    /// <param name="isAddNew"></param>
    /// <param name="isSelf"></param>
    /// <param name="isHot"></param>
    public void InstantiateMoodList(List<SpaceMoodClinetData> list, Transform scroll_content, bool isAddNew = false, bool isSelf = false, bool isHot = false)
    {
        // Resets the pending image counter before building rows; InstantiateMoodData is given each
        // entry in order along with the flags.
        curLoadImgNum = 0;
        HintMsgView.ShowNetWaiting(30);
        for (int i = 0; i < list.Count; i++)
        {
            InstantiateMoodData(list[i], scroll_content, isAddNew, isSelf, isHot);
        }
        // The Space_ScrollRect is found two levels above the content, which matches the
        // "Viewport/Content" layout used elsewhere, and is sorted once after all rows are added.
        Space_ScrollRect scrollRect = scroll_content.parent.parent.GetComponent<Space_ScrollRect>();
        scrollRect.sorting();

        // The waiting indicator is hidden here only if curLoadImgNum is still zero after all
        // entries are built; otherwise this method leaves it showing.
        if (curLoadImgNum <= 0)
        {
            HintMsgView.HideNetWaiting();
        }
    }
    #endregion

    #endregion
}
