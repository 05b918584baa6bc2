/*
 * Handles the personal space screen's server replies for comment pages, new moods, new comments,
 * profile settings and deletions. It also handles the player actions that lead to those requests:
 * editing the signature, place and head icon, writing a mood with up to three photos, and
 * inserting emoji. Text the player enters goes through WordsFilterManager.ExecWordsFilter, and the
 * request is sent from its callback through GameNetworkManager. Each reply handler reads a result
 * code and, on success, updates the cached _spaceSafeClientData and the mood and comment
 * GameObject dictionaries; otherwise it shows a hint. dic_photo_list holds the chosen photo key
 * for each slot and is cleared by OpenMenu, OnPopSendMood and delayPutObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using TeldeRia.Common.Data;
using System.IO;
using UIFramework;
using UnityEngine.UI;
using TeldeRia.Common;
using TeldeRia.Network.EventSystem;
using JalraNia;
using JalraNia.TeldeRiaEngine;
using JalraNia.TeldeRiaBusiness.TeldeRiaLogic;
using TeldeRia.Common.Config;
using System.Xml;
using System.Net;
using System.Text;

/// <summary>
/// 空间
/// </summary>
public partial class SpaceView : BaseView
{
    //获取评论列表
    private void Res_GetCommentList(NetworkEventArgs e)
    {
        // A reply of the wrong type hides the load-more indicator and stops, so the list is left
        // as it was.
        SpaceCommentListToClient tCommentList = e.protoObj as SpaceCommentListToClient;
        if (tCommentList == null)
        {
            tf_get_more_comment.gameObject.SetActive(false);
            return;
        }

        int iRet = tCommentList.Ret;
        // Code 1 and any other code not listed show nothing; they only hide the load-more
        // indicator at the end.
        switch (iRet)
        {
            case 0://成功
                AddComment(tCommentList.SpaceMoodDataList);
                break;
            case 2:
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("空间功能将在{0}级开放"), _SpaceOpenLevel));
                break;
            case 3:
                HintMsgView.Hint(GameGlobal.GetLang("对方空间未开启"));
                break;
            case 4:
                HintMsgView.Hint(GameGlobal.GetLang("心情已被删除"));
                break;
            // Code 5 marks both the comment list and the detail view as fully loaded so no more
            // pages are requested, but still appends whatever comments came with the reply.
            case 5:
                //数据查询失败也需要在ui上表明
                isLastComment = true;
                isLastMsgDict[LastMsg.detailSpace] = true;
                AddComment(tCommentList.SpaceMoodDataList);
                break;
        }

        tf_get_more_comment.gameObject.SetActive(false);
    }


    //发布心情结果
    private void Res_AddMood(NetworkEventArgs e)
    {
        SpaceMoodToClient tMood = e.protoObj as SpaceMoodToClient;
        if (tMood == null)
            return;

        int iRet = tMood.Ret;
        if (iRet == 0)
        {
            // curr_type 1 is the player's own tab. The new mood is added there and the list is
            // scrolled to the top (normalized position 1), where it appears, and the empty-list
            // tip is hidden.
            if (curr_type == 1)//自己
            {
                GameObject go_item = InstantiateMoodData(tMood.SpaceMoodData, self_parent, true, true);
                my_self_scrollRect.verticalNormalizedPosition = 1;
                txt_self_tips.gameObject.SetActive(false);
            }
            else
            {
                // On the other tab the mood is only inserted when the space being viewed belongs
                // to the local player; the empty tip is hidden either way.
                if (_spaceSafeClientData.RoleID == GameGlobal.Data.RoleID)
                {
                    GameObject go_item = InstantiateMoodData(tMood.SpaceMoodData, my_space_parent, true);
                    my_sp_scrollRect.verticalNormalizedPosition = 1;
                }
                space_txt_tip.gameObject.SetActive(false);
            }


            // isOnForward and forwardMood are set when a forward is started. On success the
            // forward panel closes, the forward count is refreshed, and an open detail view goes
            // back to the list group of the current tab.
            if (isOnForward)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您转发了") + "【" + forwardMood.Name + "】" + GameGlobal.GetLang("的心情"));
                isOnForward = false;
                OpenMenu(SpaceMenuType.Forward, false);
                res_setfowardNum();

                if (group_details.gameObject.activeSelf)
                {
                    group_details.gameObject.SetActive(false);
                    if (curr_type == 1)//自己
                    {
                        group_self.gameObject.SetActive(true);
                    }
                    else
                    {
                        group_space.gameObject.SetActive(true);
                    }

                    SetCommentDisplay(tf_tools, tf_comment, false);
                }
            }
        }
        else if (iRet == 1)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("空间功能将在{0}级开放"), _SpaceOpenLevel));
        }
        else if (iRet == 2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("数据存储失败"));
        }
        else if (iRet == 4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("包含屏蔽字"));
        }
        else if (iRet == 5)
        {
            HintMsgView.Hint(GameGlobal.GetLang("只有自己的空间可以发布信息"));
        }
        else if (iRet == 6)
        {
            HintMsgView.Hint(GameGlobal.GetLang("转发的评论不能为空"));
        }
        else if (iRet == 7)
        {
            HintMsgView.Hint(GameGlobal.GetLang("该心情已被原主人删除，不能转发了"));
        }
    }


    //发表评论结果
    private void Res_AddComment(NetworkEventArgs e)
    {
        SpaceCommentToClient data = e.protoObj as SpaceCommentToClient;
        if (data == null)
            return;

        int iRet = data.Ret;
        switch (iRet)
        {
            case 0:
                // The reply is matched to a cached mood by MoodID. A comment already present with
                // the same CommentID is not inserted or counted again, so a repeated reply cannot
                // raise CommentCount twice.
                SpaceMoodClinetData moodData = _spaceSafeClientData.SpaceMoodDataList.Find(x => x.MoodId == data.MoodID);
                if (moodData != null)
                {
                    int index = moodData.SpaceCommentDataList.FindIndex(x => x.CommentID == data.SpaceMoodData.CommentID);
                    if (index == -1)
                    {
                       // New comments go to the front of the list, so index 0 is always the
                       // newest.
                       moodData.SpaceCommentDataList.Insert(0, data.SpaceMoodData);
                       moodData.CommentCount++;
                    }
                    
                    // The comment is drawn in both the list view and the detail view, and the
                    // comment icons are then refreshed against both dictionaries so the two views
                    // stay alike.
                    InstantiateCommentData(moodData, data.SpaceMoodData);
                    InstantiateDetailsCommentData(moodData, data.SpaceMoodData);
                    SetCommentIconDisplay(moodData, dic_all_comment);
                    SetCommentIconDisplay(moodData, dic_list_comment);
                }
                break;
            case 1:
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("空间功能将在{0}级开放"), _SpaceOpenLevel));
                break;
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("对方空间暂未开启"));
                break;
            case 3:
                HintMsgView.Hint(GameGlobal.GetLang("消息已被删除"));
                // When the server reports the target as deleted, the local copy of that comment is
                // removed as well.
                DelComment(data.MoodID, data.CommentID);
                break;
            case 4:
                HintMsgView.Hint(GameGlobal.GetLang("评论存储失效"));
                break;
            case 5:
                HintMsgView.Hint(GameGlobal.GetLang("包含屏蔽字"));
                break;
        }
    }

    //设置是否成功
    private void Res_Setting(NetworkEventArgs e)
    {
        SpaceStreamToClientData data = e.protoObj as SpaceStreamToClientData;
        if (data == null)
            return;

        int iRet = data.Ret;
        if (iRet == 0)
        {
            // Only GeoPos, AutograPh and HeadportKey are copied from the reply into the cache
            // before the left panel is rebuilt from it.
            _spaceSafeClientData.GeoPos = data.SpaceStreamFromInfo.GeoPos;
            _spaceSafeClientData.AutograPh = data.SpaceStreamFromInfo.AutograPh;
            _spaceSafeClientData.HeadportKey = data.SpaceStreamFromInfo.HeadportKey;
            InitLeft();
            if (data.SpaceStreamFromInfo.RoleID == GameGlobal.Data.RoleID)//设置了空间信息，刷新界面
                SpaceSeting(data.SpaceStreamFromInfo);
        }
        else if (iRet == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("更新信息为空"));
        }
        else if (iRet == 2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("角色ID不符"));
        }
        else if (iRet == 3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("空间未开启"));
        }
        else if (iRet == 4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("包含屏蔽字"));
        }
    }

    private void Res_DelMood(NetworkEventArgs e)
    {
        // The reply is a field array, not a proto: field 0 is the result, field 1 a role ID and
        // field 2 the mood ID. int.Parse and long.Parse throw if a field is not a number.
        int iRet = int.Parse(e.fields[0]);
        if (iRet == 0)
        {
            int roleID = int.Parse(e.fields[1]);
            long mood_id = long.Parse(e.fields[2]);
            SpaceMoodClinetData mood_data = _spaceSafeClientData.SpaceMoodDataList.Find(x => x.MoodId == mood_id);
            if (mood_data != null)
            {
                GameObject go;
                // The mood's object may be in either the space list or the own-tab list, so both
                // dictionaries are checked.
                if (dic_all_mood.TryGetValue(mood_id,out go) || dic_self_all_mood.TryGetValue(mood_id,out go)) 
                {
                    // Sorting is removed from the current tab's scroll rect before the item is
                    // destroyed.
                    if (curr_type == 1)
                    {
                        my_self_scrollRect.removeSorting();
                    }
                    else
                    {
                        my_sp_scrollRect.removeSorting();
                    }
                    UIUtility.NKDestroy(go);
                }
                // The cached mood is removed even when no GameObject was found for it, so the data
                // and a later redraw stay in step.
                _spaceSafeClientData.SpaceMoodDataList.Remove(mood_data);
                HintMsgView.Hint(GameGlobal.GetLang("心情删除成功"));
            }
        }
        else if (iRet == 3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("不能删除别人的评论"));
        }
        else if (iRet == 4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("评论已被删除"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("心情删除失败"));
        }
    }

    private void Res_DelComment(NetworkEventArgs e)
    {
        // Field 0 is the result; fields 2 and 3 give the mood ID and comment ID passed to
        // DelComment.
        int iRet = int.Parse(e.fields[0]);
        if (iRet == 0)
        {
            int roleId = int.Parse(e.fields[1]);
            long moodID = long.Parse(e.fields[2]);
            long comment_ID = long.Parse(e.fields[3]);

            DelComment(moodID, comment_ID);
            HintMsgView.Hint(GameGlobal.GetLang("评论删除成功"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("评论删除失败"));
        }
    }

    //删除评论
    private void DelComment(long mood_id,long comment_id)
    {
        SpaceMoodClinetData moodData = _spaceSafeClientData.SpaceMoodDataList.Find(x => x.MoodId == mood_id);
        GameObject go;
        // Nothing changes unless the mood is cached and has a GameObject in dic_all_mood, whose
        // counter label is then updated.
        if (moodData != null && dic_all_mood.TryGetValue(moodData.MoodId,out go))
        {
            SpaceCommentClinetData comment_data = moodData.SpaceCommentDataList.Find(x => x.CommentID == comment_id);
            if (comment_data != null)
            {
                // The count and list are updated first so both counter labels below show the new
                // value.
                moodData.CommentCount--;
                moodData.SpaceCommentDataList.Remove(comment_data);
                //修改“全部”界面的评论条数
                go.transform.Find("item/group_right/group_tools/tools/btn_reply/txt_num").GetComponent<Text>().text = moodData.CommentCount.ToString();
                //修改详情界面评论条数
                tf_right.Find("group_tools/tools/btn_reply/txt_num").GetComponent<Text>().text = moodData.CommentCount.ToString();
                GameObject go_comment;
                if (dic_list_comment.TryGetValue(comment_id,out go_comment))
                {           
                    UIUtility.NKDestroy(go_comment);
                    // When the last comment is gone, the reply group under the mood in the list
                    // view is hidden.
                    if (moodData.SpaceCommentDataList.Count == 0 && dic_all_mood.TryGetValue(mood_id,out go))
                    {
                        Transform item = go.transform.Find("item/group_right/group_replly");
                        item.gameObject.SetActive(false);
                    }
                    //如果还存在其他评论，则补上一条
                    if (moodData.SpaceCommentDataList.Count > 2)
                    {
                        InstantiateCommentData(moodData, moodData.SpaceCommentDataList[2],false);
                    }
                    
                }

                // The comment's object in the detail view is destroyed separately from the one in
                // the list view.
                if (dic_all_comment.TryGetValue(comment_id,out go_comment))
                {
                    UIUtility.NKDestroy(go_comment);
                }
                SetCommentIconDisplay(moodData, dic_all_comment);
                SetCommentIconDisplay(moodData, dic_list_comment);
            }
        }

    }
    public void OnSubmit(string str)
    {
        // Nothing is sent if the signature is unchanged. The length check uses the byte-based
        // measure from LanguagesManager against _SpaceAutographMaxStr.
        if (str != _spaceSafeClientData.AutograPh)//判断签名是否发生变化，若发生变化则发送
        {
            if (LanguagesManager.JudeNameLengthByBytes(str) > _SpaceAutographMaxStr)
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("最多输入{0}个字符"), _SpaceAutographMaxStr));
                return;
            }

            // Unlike place and mood text, the filtered signature is sent as the filter returns it
            // rather than being rejected when it differs. Place and head key are copied from the
            // cache so only the signature changes.
            WordsFilterManager.ExecWordsFilter(str, delegate(object content, TeldeRia.Common.ExecWordsFilterEventArgs result)
            {
                string autograph_text = result.msg;

                SpaceStreamFromInfo sp_data = new SpaceStreamFromInfo();//发生设置个性签名
                sp_data.RoleID = GameGlobal.Data.RoleID;
                sp_data.GeoPos = _spaceSafeClientData.GeoPos;
                sp_data.AutograPh = autograph_text;
                sp_data.HeadportKey = _spaceSafeClientData.HeadportKey;
                GameNetworkManager.SetSpaceInfo(sp_data);
            
            });

        }
    }

    //点击修改头像按钮
    public void EditHeadIcon()
    {
        // Only the owner of the viewed space can change its head icon.
        if (_spaceSafeClientData.RoleID != GameGlobal.Data.CurrentSession.RoleID)
        {
            return;
        }
        
        //如果是桌面端，屏蔽相册
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            HintMsgView.Hint(GameGlobal.GetLang("桌面端暂未开放此功能，敬请期待"));
            return;
        }
       
        // canChangeHead stops repeated taps. It is set back to true after 3.5 seconds by
        // OpenSpaceAlbumFlag, or by delayPutObject once a head change is handled.
        if(canChangeHead)
        {
            canChangeHead = false;
            StopCoroutine(OpenSpaceAlbumFlag());
            StartCoroutine(OpenSpaceAlbumFlag());
            // Only Android opens the album; other non-Windows platforms get a not-yet-available
            // hint, though the tap gate is still closed for 3.5 seconds.
            if (Application.platform == RuntimePlatform.Android)
            {
                StartCoroutine(OpenSpaceAlbum());
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("功能尚未开放，敬请期待"));
            }
        }
    }

    private IEnumerator OpenSpaceAlbumFlag()
    {
        yield return new WaitForSeconds(3.5f);
        canChangeHead = true;
    }

    //打开相册
    IEnumerator OpenSpaceAlbum()
    {
        yield return new WaitForSeconds(0.2f);
        HintMsgView.Hint(GameGlobal.GetLang("打开相册"));
        // Old photo picks are cleared, and the head image and HeadIcon type are set as the current
        // target before the album opens. delayPutObject later reads the HeadIcon entry of
        // dic_photo_list.
        dic_photo_list.Clear();
        currImage = img_head;
        currSelectType = SelectImgType.HeadIcon;
        PhotoManager.Instance.OpenAlbum();

        GlobalMethod.PlayUISound("ui_8", "ui");
    }

    //点击修改地点
    public void EditPlace()
    {
        OpenMenu(SpaceMenuType.Splace, true);
    }
    //发送地址
    public void SendPlace()
    {
        string str = input_splace.text;
        // Empty input just closes the panel without sending anything.
        if (LanguagesManager.JudeNameLengthByBytes(str) > 0)
        {
            if (LanguagesManager.JudeNameLengthByBytes(str) > maxLength)
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("最多输入{0}个字符"), maxLength));
                return;
            }

            WordsFilterManager.ExecWordsFilter(str, delegate(object content, TeldeRia.Common.ExecWordsFilterEventArgs result)
            {
                string place_text = result.msg;
                // The place is rejected if the filter changed any character; the field is cleared
                // and the panel stays open.
                if (place_text != str)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("您所输入的内容包含屏蔽字，请重新输入"));
                    input_splace.text = string.Empty;
                    return;
                }

                SpaceStreamFromInfo sp_data = new SpaceStreamFromInfo();//发生设置个性签名
                sp_data.RoleID = GameGlobal.Data.RoleID;
                sp_data.GeoPos = place_text;
                // Signature and head key come from the cache so only the place changes.
                sp_data.AutograPh = _spaceSafeClientData.AutograPh;
                sp_data.HeadportKey = _spaceSafeClientData.HeadportKey;
                GameNetworkManager.SetSpaceInfo(sp_data);
                OpenMenu(SpaceMenuType.Splace, false);
            });
        }
        else
        {
            OpenMenu(SpaceMenuType.Splace, false);
        }
    }
    //自动获取地点
    public void AutoGetPlace()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        // Only WindowsPlayer is blocked here, not the editor.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            HintMsgView.Hint(GameGlobal.GetLang("桌面端暂未开放此功能，敬请期待"));
            return;
        }
        // When location access is off, permission is requested and the method returns, so the
        // player has to tap again after granting it.
        if (!Input.location.isEnabledByUser)
        {
            AndroidPermissionMgr.CheckPermissionAndAsk("android.permission.ACCESS_FINE_LOCATION");
            return;
        }
        StartCoroutine(startGps());
    }

    IEnumerator startGps()
    {
        WaitForSeconds waitSec01 = new WaitForSeconds(0.1f);

        Input.location.Start();

        // Waits up to 200 polls of 0.1 s, about 20 seconds, while location services initialize.
        int maxWait = 200;
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return waitSec01;
            maxWait--;
        }

        if (maxWait < 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("gps定位超时"));
            yield return false;
        }

        if (Input.location.status == LocationServiceStatus.Failed)
        {
            HintMsgView.Hint(GameGlobal.GetLang("设备定位失败"));
        }
        else
        {
            // The fix's latitude and longitude are turned into a place name by a synchronous web
            // request; an empty result means the lookup gave nothing usable.
            string strPos = GetCurCityBuyGPS(Input.location.lastData.latitude, Input.location.lastData.longitude);
            if (strPos.Equals(string.Empty))//百度地图获取失败
            {
                HintMsgView.Hint(GameGlobal.GetLang("未获取到位置信息，地图错误码3"));
            }
            else
            {
                // The returned name is passed through GetLang before it fills the place field,
                // which the player then submits with SendPlace.
                input_splace.text = GameGlobal.GetLang(strPos);
            }
            // Location services are stopped only on this branch, after a lookup was made.
            Input.location.Stop();
        }
    }

    string GetCurCityBuyGPS(float latitude, float longitude)
    {
        string key = "YOUR_BAIDU_MAP_AK";
        // The query carries the coordinates as "latitude,longitude" and asks for an XML reply
        // without points of interest.
        string location = latitude + "," + longitude;
        string requestUel = "http://api.map.baidu.com/geocoder/v2/?ak=" + key + "&callback=renderReverse&location=" + location + "&output=xml&pois=0";
        WebRequest request = WebRequest.Create(requestUel);
        request.Method = "POST";

        XmlDocument doc = new XmlDocument();
        string requestXml = doc.InnerXml;
        byte[] requestBytes = Encoding.Default.GetBytes(requestXml);

        Stream newStream = request.GetRequestStream();
        newStream.Write(requestBytes, 0, requestBytes.Length);
        newStream.Close();

        WebResponse Response = request.GetResponse();
        newStream = Response.GetResponseStream();
        StreamReader reader = new StreamReader(newStream, Encoding.GetEncoding("utf-8"));
        string str = reader.ReadToEnd();

        XmlDocument docXrlload = new XmlDocument();
        // XmlResolver is set to null so the reply's XML does not pull in external resources while
        // it is parsed.
        docXrlload.XmlResolver = null;
        docXrlload.LoadXml(str);
        // A status of "0" means the lookup worked; any other status gives an empty string.
        string status = docXrlload.DocumentElement.SelectSingleNode("status").InnerText;
        if(status == "0")
        {
            string res = string.Empty;
            XmlNodeList xmlDocList = docXrlload.DocumentElement.GetElementsByTagName("country");
            if (xmlDocList.Count <= 0)
            {
                return string.Empty;
            }
            else
            {
                // For a country other than the localized home-country name, only the country name
                // is returned. Otherwise the first province and city names are joined with nothing
                // between them; for example, province "A" and city "B" give "AB".
                if (xmlDocList[0].InnerText != GameGlobal.GetLang("中国"))
                {
                    return xmlDocList[0].InnerText;
                }
                else
                {
                    xmlDocList = docXrlload.DocumentElement.GetElementsByTagName("province");
                    res = res + xmlDocList[0].InnerText;
                    xmlDocList = docXrlload.DocumentElement.GetElementsByTagName("city");
                    res = res + xmlDocList[0].InnerText;
                    return res;
                }
            } 
        }
        else
        {
            return string.Empty;
        }
    }

    //弹框关闭
    public void ClosePop()
    {
        group_pop.SetActive(false);
    }

    //发送心情界面关闭
    public void OnPopSendMoodClosed()
    {
        OpenMenu(SpaceMenuType.Mood, false);
    }

    //打开菜单
    private void OpenMenu(SpaceMenuType type, bool openOrClose = true)
    {
        // Every popup panel is hidden first, so at most the requested one is shown afterwards.
        write_forward.gameObject.SetActive(false);
        go_mood.SetActive(false);
        go_splace.SetActive(false);
        img_show_photo.gameObject.SetActive(false);
        // Each opening of the Splace, ShowImage or Forward panels adds ClosePop to the mask
        // button, and opening the Mood panel removes all of its listeners.
        Button btn_mask = group_pop.transform.Find("btn_mask").GetComponent<Button>();
        switch (type)
        {
            case SpaceMenuType.Mood:
                {
                    btn_mask.onClick.RemoveAllListeners();
                    input_mood.text = string.Empty;
                    // A characterLimit of 0 means the Unity InputField has no length limit for the
                    // mood text.
                    input_mood.characterLimit = 0;
                    go_mood.SetActive(openOrClose);
                    // The three photo preview images are hidden and the picked photo keys cleared,
                    // so every mood starts with no photos.
                    btn_img1.transform.parent.Find("raw_img").gameObject.SetActive(false);
                    btn_img2.transform.parent.Find("raw_img").gameObject.SetActive(false);
                    btn_img3.transform.parent.Find("raw_img").gameObject.SetActive(false);
                    dic_photo_list.Clear();
                    break;
                }
            case SpaceMenuType.Splace:
                {
                    btn_mask.onClick.AddListener(ClosePop);
                    input_splace.text = string.Empty;
                    go_splace.SetActive(openOrClose);
                    break;
                }
            case SpaceMenuType.ShowImage:
                {
                    btn_mask.onClick.AddListener(ClosePop);
                    img_show_photo.gameObject.SetActive(openOrClose);
                    break;
                }
            case SpaceMenuType.Forward:
                {
                    btn_mask.onClick.AddListener(ClosePop);
                    write_forward.gameObject.SetActive(openOrClose);
                    break;
                }
        }
        group_pop.SetActive(openOrClose);
        // Closing any menu also calls ShowStopTouchView with false, which ends the touch block set
        // when a mood is sent.
        if (!openOrClose)
        {
            HintMsgView.ShowStopTouchView(false, 1);
        }
    }

    //发送心情
    public void OnPopSendMood()
    {
        string content_str = input_mood.text;
        bool check = true;
        // A mood made only of ASCII spaces (32) counts as empty text and is not sent without
        // photos; other whitespace such as tabs does not count.
        for (var i = 0; i < content_str.Length; i++)
        {
            if (content_str[i] != 32)
            {
                check = false;
            }
        }
        if (check)
        {
            content_str = string.Empty;
            input_mood.text = string.Empty;
            if (dic_photo_list.Count == 0)
                return;
        }

        WordsFilterManager.ExecWordsFilter(content_str, delegate(object content, TeldeRia.Common.ExecWordsFilterEventArgs result)
        {
            string photo_str = string.Empty;
            string photo_str_version = string.Empty;
            // Any change made by the filter rejects the mood; the text is cleared and nothing is
            // sent.
            if (result.msg != content_str)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您所输入的内容包含屏蔽字，请重新输入"));
                input_mood.text = string.Empty;
                return;
            }

            // The photo keys of slots 1 to 3 are joined in slot order, each followed by "|". For
            // example, photos in slots 1 and 3 give "k1|k3|".
            if (dic_photo_list.TryGetValue(SelectImgType.Image1, out photo_str_version))
            {
                photo_str += photo_str_version + "|";
            }

            if (dic_photo_list.TryGetValue(SelectImgType.Image2, out photo_str_version))
            {
                photo_str += photo_str_version + "|";
            }

            if (dic_photo_list.TryGetValue(SelectImgType.Image3, out photo_str_version))
            {
                photo_str += photo_str_version + "|";
            }

            // A mood is sent if it has text or at least one photo; text made only of spaces counts
            // as empty.
            if ((string.IsNullOrEmpty(content_str) == false) || (string.IsNullOrEmpty(photo_str) == false))
            {
                content_str = result.msg;
                PubMoodFromClient pmd = new PubMoodFromClient();

                pmd.PictureKey = string.Empty;
                // Splitting "k1|k3|" gives "k1", "k3" and a trailing empty entry, which is
                // skipped, so SDKManager.PutObject gets each key once. PictureKey keeps the
                // trailing "|".
                string[] strTemp = photo_str.Split('|');
                foreach (var strPhoto in strTemp)
                {
                    if (!string.IsNullOrEmpty(strPhoto))
                    {
                        SDKManager.PutObject(strPhoto);
                    }
                }
                pmd.PictureKey = photo_str;


                pmd.RoleID = GameGlobal.Data.RoleID;
                pmd.Title = content_str;

                GameNetworkManager.Pub_Mood(pmd);
                dic_photo_list.Clear();
                HintMsgView.ShowStopTouchView(true, 1000f);
                OpenMenu(SpaceMenuType.Mood, false);
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("请输入内容"));
            }
        });
    }

    //打开相机
    private void OpenCamera()
    {
        PhotoManager.Instance.OpenCamera();
        group_platform.gameObject.SetActive(false);
    }

    //点击“图片”按钮
    private void OnBtn_imgClick(GameObject go, SelectImgType type)
    {
        //如果是桌面端，屏蔽相册
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            HintMsgView.Hint(GameGlobal.GetLang("桌面端暂未开放此功能，敬请期待"));
            return;
        }

        // The raw_img next to the tapped button becomes the target image, and type records which
        // photo slot the next pick belongs to.
        currImage = go.transform.parent.Find("raw_img").GetComponent<RawImage>();
        currSelectType = type;

        if (Application.platform == RuntimePlatform.Android)
        {
            PhotoManager.Instance.OpenAlbum();
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("功能尚未开放，敬请期待"));
        }
    }

    //关闭相机相册选择
    void ClosePlatformChoose()
    {
        group_platform.gameObject.SetActive(false);
    }

    #region refrush ui

    //刷新emoji
    private void InitEmoji()
    {
        obj_emoji = transform.Find("UIBody/obj_emoji").gameObject;
        EventTriggerListener.Get(obj_emoji.transform.Find("nonobak").gameObject).onClick = delegate(GameObject go)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            obj_emoji.SetActive(false);
        };
        Button btn_emoj = group_pop.transform.Find("write_mood/btn_emoji").GetComponent<Button>();
        btn_emoj.onClick.AddListener(() =>
        {
            // The emoji button aims emoji input at the mood text field before opening the picker.
            _currinputtxt = go_mood.transform.Find("input_mood").GetComponent<InputField>();
            btnEmojiCallBack();
        });
        tr_emojiContainer = obj_emoji.transform.Find("bg/frame");
        prefabEmoji = transform.Find("UIBody/prefabEmoji").gameObject;
        // One emoji item is made from the prefab for each entry in ChatSymbolDict and placed in
        // the emoji frame.
        foreach (int key in JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.GameChatLogic.ChatSymbolDict.Keys)
        {

            GameObject go = GameObject.Instantiate(prefabEmoji);

            SpaceEmojiItem scripts = go.AddComponent<SpaceEmojiItem>();
            scripts.SetContent(JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.GameChatLogic.ChatSymbolDict[key]);
            go.transform.SetParent(tr_emojiContainer);
            go.transform.localPosition = new Vector3(0, 0, 10);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
        }
    }

    //刷新左边界面
    private void InitToggle()
    {
        tog_space.onValueChanged.AddListener((bool isOn) =>
        {
            // Each toggle acts only when it is turned on and its view is not already the open one,
            // so selecting the current tab again does nothing.
            if (isOn && currOpenType != OpenType.Space)
            {
                ToggleInitSpace();
                GlobalMethod.PlayUISound("ui_4", "ui");
            }
        });
        tog_leave_message.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn && currOpenType != OpenType.LeaveMessage)
            {
                // The network-wait overlay is shown and hidden around InitLeaveMessage, so it only
                // covers the time that call takes to return.
                HintMsgView.ShowNetWaiting(30f);
                InitLeaveMessage();
                HintMsgView.HideNetWaiting();
                GlobalMethod.PlayUISound("ui_4", "ui");
            }
        });
        tog_hot.onValueChanged.AddListener((bool isOn) => 
        {
            if (isOn && currOpenType != OpenType.Hot)
            {
                InitHot();
                GlobalMethod.PlayUISound("ui_4", "ui");
            }
        });
    }

    //隐藏
    void HideGroup()
    {
        group_leave_message.gameObject.SetActive(false);
        group_details.gameObject.SetActive(false);
        group_space.gameObject.SetActive(false);
        group_self.gameObject.SetActive(false);
        group_hot.gameObject.SetActive(false);
        group_set.gameObject.SetActive(false);
    }


    void btnEmojiCallBack()
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
        obj_emoji.SetActive(true);
    }

    void AddEmoji(int eid)
    {
        GlobalMethod.PlayUISound("ui_0", "ui");
        if (curr_input != null)
        {
            string curr_str = curr_input.text;
            string res_str = curr_str + JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.GameChatLogic.ChatSymbolDict[eid].ShowName;
            // A field already at curr_input_charslimit gets no emoji.
            if (curr_str.Length >= curr_input_charslimit)
                return;

            // If adding the emoji's ShowName reaches the limit, the limit is raised to the new
            // length so the whole emoji name fits rather than being cut off.
            if (res_str.Length >= curr_input_charslimit)
            {
                curr_input.characterLimit = res_str.Length;
                curr_input.text = res_str;
                return;
            }

            // doWordLimit trims the field to 150 bytes and returns true only when no trimming was
            // needed; in that case the emoji is appended. Otherwise the field goes back to the
            // text it held before the emoji.
            if (doWordLimit(curr_input))
            {
                curr_input.text = res_str;
                return;
            }

            curr_input.text = curr_str;
        }

    }

    //刷新头像设置
    void ChangeHead()
    {
        HintMsgView.Hint(GameGlobal.GetLang("换头像成功"));
        StartCoroutine(delayPutObject());
    }

    IEnumerator delayPutObject()
    {
        yield return new WaitForSeconds(0.2f);
        txt_head_tips.gameObject.SetActive(false);
        // Signature and place come from the cache; the head key is filled from the HeadIcon photo
        // entry when there is one.
        SpaceStreamFromInfo sp_data = new SpaceStreamFromInfo();//发生设置个性签名
        sp_data.RoleID = GameGlobal.Data.RoleID;
        sp_data.GeoPos = _spaceSafeClientData.GeoPos;
        sp_data.AutograPh = _spaceSafeClientData.AutograPh;
        sp_data.HeadportKey = string.Empty;
        // The request is sent only if a head photo was picked. Photo picks are always cleared, and
        // the tap gate is opened either way.
        if (dic_photo_list.TryGetValue(SelectImgType.HeadIcon, out sp_data.HeadportKey))
        {
            SDKManager.PutObject(sp_data.HeadportKey);
            isChangeHead = true;
            GameNetworkManager.SetSpaceInfo(sp_data);
        }
        dic_photo_list.Clear();

        canChangeHead = true;
    }

    bool doWordLimit(InputField ipf_textMsg)
    {
        bool ret = true;
        string str = ipf_textMsg.text;
        // Length is measured in UTF-16 bytes, two for each character in the basic range. For
        // example, 80 such characters are 160 bytes and are trimmed one at a time to 75 characters
        // (150 bytes), and false is returned.
        int contentLength = System.Text.Encoding.Unicode.GetByteCount(str);
        while (contentLength > 150)
        {
            ret = false;
            str = str.Substring(0, str.Length - 1);
            contentLength = System.Text.Encoding.Unicode.GetByteCount(str);
        }
        ipf_textMsg.text = str;
        return ret;
    }

    void RunDownload(DownloadType type, Dictionary<string, RawImage> dic)
    {
        // Starts the DownloadRaw coroutine on this view for the given type and the images keyed by
        // string in dic.
        StartCoroutine(DownloadRaw(type, dic));
    }

    #endregion
}
