/*
 * Builds and refreshes the mood cards of a space feed, with their comment previews, forwarded-mood
 * block and liker line, and also sets up the self-space panel and its server listeners.
 * InstantiateMoodData is the hub: it reuses or creates a card keyed by MoodId in dic_all_mood and
 * keeps _spaceSafeClientData.SpaceMoodDataList in step with it. It then calls
 * InstantiateCommentData, FowardingMood and LikegroupSet, which find their parts through that
 * card. Comment cells are cached by CommentID in dic_list_comment. Click handlers either open
 * ShowDetails, request another role's info, or send like, delete and forward requests.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UIFramework;
using UIFramework.Core;

using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using UnityEngine.EventSystems;

public partial class SpaceView : BaseView {
	#region 执行
	/// <summary>
	/// Builds or refreshes one mood card. A card is created only once per MoodId (cached in
	/// dic_all_mood); later calls reuse it and only rewrite its contents, so each listener is
	/// cleared before it is added again.
	/// </summary>
	GameObject InstantiateMoodData(SpaceMoodClinetData mood, Transform scroll_content, bool isAddNew = false, bool isSelf = false, bool isHot = false)
	{
		GameObject group_content = null;
		// The flag is kept in a shared field, so after a batch of cards it holds the value from
		// the last call only.
		_isHot = isHot;

		// Creating, parenting, sorting and wiring the left-column click happen once per MoodId.
		// Every line after this block runs on each call, which is why each listener below is
		// cleared before it is added.
		if (!dic_all_mood.TryGetValue(mood.MoodId, out group_content)) {
			group_content = GameObject.Instantiate(my_space_cell);
			group_content.transform.SetParent(scroll_content);
			group_content.transform.localPosition = Vector3.zero;
			group_content.transform.localScale = Vector3.one;
			if (isAddNew) {
				group_content.transform.SetAsFirstSibling();
				// scroll_content is expected to be the Content under a Viewport whose parent holds
				// the Space_ScrollRect, the same layout SelfAwake reads
				// (sv_space/Viewport/Content). A new card placed first is also registered with
				// addSorting.
				var scrollrect = scroll_content.parent.parent.GetComponent<Space_ScrollRect>();
				scrollrect.addSorting(group_content);
			}
			dic_all_mood.Add(mood.MoodId, group_content);

			Button item_group_left = group_content.transform.Find("item/group_left").GetComponent<Button>();
			item_group_left.onClick.RemoveAllListeners();
			// This lambda captures the mood object passed when the card was first created. Later
			// refreshes do not rewire it.
			item_group_left.onClick.AddListener(() => {
				ShowDetails(mood);
			});
		}

		string send_time = GetTimeToString(mood.PubTime);
		Transform tf_right = group_content.transform.Find("item/group_right");

		//发送的人，时间，内容
		Text txt_role_name = tf_right.Find("group_content/txt_role_name").GetComponent<Text>();
		txt_role_name.text = mood.Name;
		LinkImageText txt_content = tf_right.Find("group_content/txt_mood_content").GetComponent<LinkImageText>();
		txt_content.SetLinkColor("#f58aff");
		txt_content.text = GameChatLogic.GetEmojiFormatText(mood.MoodContent);

		Transform trans_content_no_withimg = tf_right.Find("group_content/txt_mood_content");
		// Children under the content text mean inline images are present, and the text is then
		// aligned top-left.
		if (trans_content_no_withimg.childCount > 0)
		{
			//存在图片时
			txt_content.alignment = TextAnchor.UpperLeft;
		}

		Text txt_send_time = tf_right.Find("group_tools/tools/txt_send_time").GetComponent<Text>();
		txt_send_time.text = send_time;
		Button btn_time = txt_send_time.transform.GetComponent<Button>();
		btn_time.onClick.RemoveAllListeners();
		btn_time.onClick.AddListener(() => {
			ShowDetails(mood);
		});

		var listdata = _spaceSafeClientData.SpaceMoodDataList;
		// Insert at the front for a new mood and append otherwise, so the list order matches the
		// card order. The load-more callback in SelfAwake reads PubTime from the last entry as its
		// paging start.
		int at = listdata.FindIndex(x => x.MoodId == mood.MoodId);
		if (at == -1)
		{
			if (isAddNew)
			{
				listdata.Insert(0, mood);
			}
			else
			{
				listdata.Add(mood);
			}

		}

		Transform trans_icon = group_content.transform.Find("item/group_left/img_role_icon_di");
		Transform trans_send_time = group_content.transform.Find("item/group_left/group_pub_time");
		// && binds tighter than ||, so this reads (viewing your own space data and not the self
		// list) or hot. For example, isHot true always shows the icon column. On the self list,
		// the else branch hides the name and moves the time into the left column.
		if (_spaceSafeClientData.RoleID == GameGlobal.Data.RoleID && !isSelf || isHot)
		{
            Image img = trans_icon.Find("img_role_icon").GetComponent<Image>();
			var head_path = GetIconPathByOccupation(mood.Occupation);
			img.LoadSprite(string.Format("head"), head_path + GetIconPathBySex(mood.Sex));

			// The profile button is wired only for other authors. Clicking your own icon does
			// nothing here.
			if (mood.RoleID != GameGlobal.Data.RoleID)
			{
				Button btn_role_icon = trans_icon.Find("img_role_icon").GetComponent<Button>();
				btn_role_icon.onClick.RemoveAllListeners();
				btn_role_icon.onClick.AddListener(() => {
                    GlobalMethod.PlayUISound("ui_5");
					GameNetworkManager.Request_OtherRoleInfo(mood.RoleID);
				});
			}
			txt_send_time.gameObject.SetActive(true);
			trans_icon.gameObject.SetActive(true);
			trans_send_time.gameObject.SetActive(false);
		}
		else
		{
			tf_right.Find("group_content/txt_role_name").gameObject.SetActive(false);

			Text txt_send_time2 = trans_send_time.Find("txt_send_time").GetComponent<Text>();
			txt_send_time2.text = send_time;

			txt_send_time.gameObject.SetActive(false);
			trans_icon.gameObject.SetActive(false);
			trans_send_time.gameObject.SetActive(true);
		}

		Button group_btn_delete = tf_right.Find("group_tools/tools/btn_delete").GetComponent<Button>();
		// Only the author's own moods get a delete handler. For every other mood the button is
		// hidden.
		if (mood.RoleID == GameGlobal.Data.CurrentSession.RoleID)
		{
			group_btn_delete.onClick.RemoveAllListeners();
			group_btn_delete.onClick.AddListener(() => {
                GlobalMethod.PlayUISound("ui_5");
				// Only index 2, the confirm button, sends DelMood. Any other choice just closes
				// the box, and the card itself is not touched here.
				HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("是否确定删除该心情？"), btns, (index) => {
					switch (index) {
						case 2: //确定
							GameNetworkManager.DelMood(mood.MoodId);
							break;
					}
				});
			});
		}
		else
		{
			group_btn_delete.gameObject.SetActive(false);
		}
		Button group_btn_reply = tf_right.Find("group_tools/tools/btn_reply").GetComponent<Button>();

		Button group_btn_retransmission = tf_right.Find("group_tools/tools/btn_retransmission").GetComponent<Button>();
		group_btn_retransmission.onClick.RemoveAllListeners();
		group_btn_retransmission.onClick.AddListener(() => {
            GlobalMethod.PlayUISound("ui_5");
			OpenMenu(SpaceMenuType.Forward);
			SetForwardShow(mood);
		});

		Button group_btn_like = tf_right.Find("group_tools/tools/btn_like").GetComponent<Button>();
		group_btn_like.onClick.RemoveAllListeners();
		// The array and the captured mood refer to the same object, so the like state read from
		// mood and the ids read from _mood agree.
		object[] objs = new object[1];
		objs[0] = mood; //mood
		group_btn_like.onClick.AddListener(() => {
            GlobalMethod.PlayUISound("ui_5");
			SpaceMoodClinetData _mood = objs[0] as SpaceMoodClinetData;
			// Toggles the like: if the mood is already liked the request removes it, otherwise it
			// adds it. The card and mood are then stored in shared fields, so only the most recent
			// like click is remembered.
			if (mood.IsFabulousMood == 1)
			{//已赞过  取消赞
				GameNetworkManager.Send_RemoveLike(GameGlobal.Data.RoleID, _mood.MoodId, _mood.RoleID);
			}
			else
			{
				GameNetworkManager.Send_AddLike(GameGlobal.Data.RoleID, _mood.MoodId, _mood.RoleID);

			}
			curLikeList = tf_right;
			curLikeMood = _mood;
			curLikeType = LikeTpye.Element;
		});

		group_btn_reply.onClick.RemoveAllListeners();
		group_btn_reply.onClick.AddListener(() => {
            GlobalMethod.PlayUISound("ui_5");
			ShowDetails(mood, true);
		});

		// These counters are plain ToString of the data. LikegroupSet writes the like count and
		// icon again at the end.
		tf_right.Find("group_tools/tools/btn_retransmission/txt_num").GetComponent<Text>().text = mood.ForwardCount.ToString();
		tf_right.Find("group_tools/tools/btn_like/txt_num").GetComponent<Text>().text = mood.FabulousCount.ToString();
		tf_right.Find("group_tools/tools/btn_reply/txt_num").GetComponent<Text>().text = mood.CommentCount.ToString();
		tf_right.Find("group_tools/tools/btn_like/like").gameObject.SetActive(mood.IsFabulousMood == 1);

		//设置图片
		Transform trans_img_list = tf_right.Find("group_img_list");
		// Old thumbnails are destroyed first so that refreshing an existing card does not stack
		// duplicate cells.
		UIUtility.DestroyAllChild(trans_img_list);
		var img_key = mood.PictureKey;
		// For a forwarded mood with a non-zero MoodId, the pictures shown are the forwarded
		// mood's, not this mood's own key.
		if (mood.ForwardMoodClinetData != null && mood.ForwardMoodClinetData.MoodId != 0)
		{
			//存在转发
			img_key = mood.ForwardMoodClinetData.PictureKey;
		}
		if (string.IsNullOrEmpty(img_key))
		{
			trans_img_list.gameObject.SetActive(false);
		}
		else
		{
			GameObject img_cell = tf_right.Find("img_cell").gameObject;
			// Keys are '|'-separated and empty pieces are skipped, so "a|b|" yields two cells. A
			// repeated key such as "a|a" makes dicthum.Add throw.
			var img_keys = img_key.Split('|');
			// Incremented once per card that has images, not once per image.
			curLoadImgNum++;
            Dictionary<string, RawImage> dicthum = new Dictionary<string, RawImage>();
			foreach (var item in img_keys)
			{
				if (!string.IsNullOrEmpty(item))
				{
					var _cell = UIUtility.AddCell(img_cell, trans_img_list, Vector3.zero);
                    dicthum.Add(item, _cell.GetComponent<RawImage>());
                    _cell.GetComponent<RectTransform>().sizeDelta = new Vector2(165, 120);
                    // Each cell is new after DestroyAllChild, so no listener removal is needed.
                    // The click clears the shared viewer texture so the previous photo is not
                    // shown while the full image downloads.
                    _cell.GetComponent<Button>().onClick.AddListener(()=>
                    {
                        img_show_photo.texture = null;
                        GlobalMethod.PlayUISound("ui_5");
                        Dictionary<string, RawImage> dicraw = new Dictionary<string, RawImage>();
                        dicraw.Add(item, img_show_photo);
                        RunDownload(DownloadType.RawImage, dicraw);
                        OpenMenu(SpaceMenuType.ShowImage);
                    });
				}
			}
            // All of this card's thumbnails are requested as one batch, mapped from key to target
            // RawImage.
            RunDownload(DownloadType.Thumbnail, dicthum);

			trans_img_list.gameObject.SetActive(true);
		}
		Transform group_replly = tf_right.Find("group_replly");
		if (mood.SpaceCommentDataList.Count > 0)
		{
			//显示3条
			for (int i = 0; i < mood.SpaceCommentDataList.Count; i++)
			{
				// The break at i > 2 limits the preview to indices 0, 1 and 2. With five comments
				// only the first three get cells. InstantiateCommentData finds the card because it
				// was added to dic_all_mood above.
				if (i > 2)
				{
					break;
				}
				var reply_data = mood.SpaceCommentDataList[i];
				InstantiateCommentData(mood, reply_data);
			}
			group_replly.gameObject.SetActive(true);
			SetCommentIconDisplay(mood, dic_list_comment);
		}
		else
		{
			group_replly.gameObject.SetActive(false);
		}

		Button btn_txt_role_name = group_content.transform.Find("item/group_right/group_content/txt_role_name").GetComponent<Button>();
		btn_txt_role_name.onClick.RemoveAllListeners();
		btn_txt_role_name.onClick.AddListener(() =>
		{
			ShowDetails(mood);
		});
		txt_content.onHrefClick.RemoveAllListeners();
		txt_content.onHrefClick.AddListener((string str) =>
		{
			// The href payload is a role id built into the link markup. A non-numeric payload
			// makes int.Parse throw. Your own id opens the details instead of a profile request.
			int roleId = int.Parse(str);
			if (roleId != GameGlobal.Data.RoleID)
			{
                GlobalMethod.PlayUISound("ui_5");
				GameNetworkManager.Request_OtherRoleInfo(roleId);
			}
			else
			{
				ShowDetails(mood);
			}
		});
		txt_content.onNormalClick.RemoveAllListeners();
		txt_content.onNormalClick.AddListener((string str) =>
		{
            GlobalMethod.PlayUISound("ui_5");
            ShowDetails(mood);
		});
		// The forwarded block and the liker line are filled last, after all card parts exist.
		FowardingMood(tf_right, mood);
		LikegroupSet(tf_right, mood);

		LanguagesManager.Instance.SetTextsInChildren(group_content.transform);

        // The content is re-applied after the localization pass, so the card ends with the mood's
        // own text.
        txt_content.text = GameChatLogic.GetEmojiFormatText(mood.MoodContent);
		return group_content;
	}

	private void InstantiateCommentData(SpaceMoodClinetData mood, SpaceCommentClinetData replly_data, bool isAddNew = false)
	{
		GameObject group_content = null;
		// The method does nothing when mood is null or its card was never built, so a mood card
		// must exist before comments can be added.
		if (mood != null && dic_all_mood.TryGetValue(mood.MoodId, out group_content))
		{
			Transform group_replly = group_content.transform.Find("item/group_right/group_replly");
			Transform lay_content = group_replly.Find("lay_content");

			if (isAddNew)
			{
				Text txt_num = group_content.transform.Find("item/group_right/group_tools/tools/btn_reply/txt_num").GetComponent<Text>();
				txt_num.text = mood.CommentCount.ToString();
				// When a new comment has already been inserted at the front, the entry at index 3
				// has just been pushed out of the top three. For example, with [new, c1, c2, c3],
				// the cell for c3 is destroyed and dropped from the cache.
				if (mood.SpaceCommentDataList.Count > 3)
				{
					GameObject lastObj;
					if (dic_list_comment.TryGetValue(mood.SpaceCommentDataList[3].CommentID, out lastObj))
					{
						UIUtility.NKDestroy(lastObj);
						dic_list_comment.Remove(mood.SpaceCommentDataList[3].CommentID);
					}
				}
			}
			GameObject comment_cell = null;
			// A cell is reused by CommentID. Otherwise it is cloned from the lay_content template
			// into group_replly, and a new comment is placed first.
			if (!dic_list_comment.TryGetValue(replly_data.CommentID, out comment_cell))
			{
				comment_cell = UIUtility.AddCell(lay_content.gameObject, group_replly, Vector3.zero);
				if (isAddNew)
				{
					comment_cell.transform.SetAsFirstSibling();
				}
				dic_list_comment.Add(replly_data.CommentID, comment_cell);
			}

			string txt_content = string.Empty;
			// A positive ReplayRoleID produces "commenter 回复 target: text" with two role-id links.
			// Otherwise the result is "commenter: text". The role ids go into href so the click
			// handler below can parse them.
			if (replly_data.ReplayRoleID > 0)
			{
				txt_content = string.Format(GameGlobal.GetLang("<a href="+ replly_data.CommentRoleID + GameGlobal.GetLang(">[{0}]</a>回复<a href=") + replly_data.ReplayRoleID + ">[{1}]</a>:{2}"),
				replly_data.CommentName, replly_data.ReplayName, replly_data.CommentStr);
			}
			else
				txt_content = string.Format(GameGlobal.GetLang("<a href=" + replly_data.CommentRoleID + ">[{0}]</a>:{1}"), replly_data.CommentName, replly_data.CommentStr);

			LinkImageText txt_replly_content = comment_cell.transform.Find("txt_content").GetComponent<LinkImageText>();
			txt_replly_content.SetLinkColor("#f58aff");
			txt_replly_content.text = GameChatLogic.GetEmojiFormatText(txt_content);

			var commentContentTransform = comment_cell.transform.Find("txt_content");
			if (commentContentTransform.childCount > 0)
			{
				//存在图片时
				txt_replly_content.alignment = TextAnchor.UpperLeft;
			}

			txt_replly_content.onHrefClick.RemoveAllListeners();
			txt_replly_content.onHrefClick.AddListener((string str) =>
			{
				int roleId = int.Parse(str);
				if (roleId != GameGlobal.Data.RoleID)
				{
                    GlobalMethod.PlayUISound("ui_5");
					GameNetworkManager.Request_OtherRoleInfo(roleId);
				}
				else
				{
					ShowDetails(mood);
				}
			});
			txt_replly_content.onNormalClick.RemoveAllListeners();
			txt_replly_content.onNormalClick.AddListener((string str) => {
				ShowDetails(mood);
			});

			// In this list every comment's delete button is hidden, whoever wrote it.
			Button btn_delete = comment_cell.transform.Find("lay_del/btn_delete").GetComponent<Button>();
				btn_delete.gameObject.SetActive(false);

			if (!group_replly.gameObject.activeSelf)
			{
				group_replly.gameObject.SetActive(true);
			}
		}
	}

	//使用列表
	private void AddFriendMoodByList(List<SpaceMoodClinetData> list)
	{
		// The friend feed passes no extra flags, so InstantiateMoodList gets its defaults. The
		// self list passes false and true.
		InstantiateMoodList(list, my_space_parent);
	}

	//转发了
	private void FowardingMood(Transform tf_right, SpaceMoodClinetData mood)
	{
		Transform forward = tf_right.Find("forwardother");
		// A null forward or a MoodId of 0 both mean the mood is not a forward, and the block is
		// hidden.
		if (mood.ForwardMoodClinetData == null || mood.ForwardMoodClinetData.MoodId == 0)
		{
			forward.gameObject.SetActive(false);
			return;
		}
		var forwardData = mood.ForwardMoodClinetData;

		forward.gameObject.SetActive(true);

		Image img_role_icon = forward.Find("GameObject/img_role_icon_di/img_role_icon").GetComponent<Image>();
		Text txt_role_name = forward.Find("txtcontent/txt_role_name").GetComponent<Text>();
		LinkImageText txt_mood_content = forward.Find("txtcontent/GameObject/txt_mood_content").GetComponent<LinkImageText>();
		Button btn_mood_content = txt_mood_content.transform.GetComponent<Button>();

		string resPath = GetIconPathByOccupation(forwardData.Occupation);
		img_role_icon.LoadSprite(string.Format("head"), resPath + GetIconPathBySex(forwardData.Sex));
		txt_role_name.text = forwardData.Name;
		var replaceStr = GetSubString(forwardData.MoodContent);
		txt_mood_content.text = GameChatLogic.GetEmojiFormatText(replaceStr);


		Button btn_role_icon = forward.Find("GameObject/img_role_icon_di").GetComponent<Button>();
		btn_role_icon.onClick.RemoveAllListeners();
		// Clicking the forwarded author's icon requests that role's info. Clicking your own icon
		// is ignored.
		btn_role_icon.onClick.AddListener(() => {
			if (forwardData.RoleID != GameGlobal.Data.RoleID)
			{
                GlobalMethod.PlayUISound("ui_5");
				GameNetworkManager.Request_OtherRoleInfo(forwardData.RoleID);
			}
		});
		btn_mood_content.onClick.RemoveAllListeners();
		btn_mood_content.onClick.AddListener(() => {
			// A forwarded mood flagged as deleted shows a hint and opens nothing.
			if (forwardData.IsDel == 1)
			{ //转发的主体内容被删除了
				HintMsgView.Hint(GameGlobal.GetLang("该心情已删除!"));
				return;
			}
			// If the original mood is also loaded in this feed, the details use that instance with
			// its current counts. Otherwise a temporary copy is built from the forward data.
			if (dic_all_mood.ContainsKey(forwardData.MoodId) && _spaceSafeClientData.SpaceMoodDataList.Exists(mds => mds.MoodId == forwardData.MoodId))
			{
				var show_mood = _spaceSafeClientData.SpaceMoodDataList.Find(mds => mds.MoodId == forwardData.MoodId);
				ShowDetails(show_mood);
			}
			else
			{
				//填充数据
				SpaceMoodClinetData mood_temp = new SpaceMoodClinetData();
				mood_temp.CommentCount = forwardData.CommentCount;
				mood_temp.FabulousCount = forwardData.FabulousCount;
				mood_temp.ForwardCount = forwardData.ForwardCount;
				// Clearing the forward field keeps the details view from showing a nested forward.
				// The temporary copy is not added to the list or the card cache.
				mood_temp.ForwardMoodClinetData = null;
				mood_temp.Level = forwardData.Level;
				mood_temp.MoodContent = forwardData.MoodContent;
				mood_temp.MoodId = forwardData.MoodId;
				mood_temp.Name = forwardData.Name;
				mood_temp.PictureKey = forwardData.PictureKey;
				mood_temp.PubTime = forwardData.PubTime;
				mood_temp.RoleID = forwardData.RoleID;
				mood_temp.SeletcTime = forwardData.SeletcTime;
				mood_temp.SpaceCommentDataList = forwardData.SpaceCommentDataList;
				mood_temp.Sex = forwardData.Sex;
				mood_temp.Occupation = forwardData.Occupation;
				mood_temp.IsFabulousMood = forwardData.IsFabulousMood;
				mood_temp.MoodsFabulous = forwardData.MoodsFabulous;
				ShowDetails(mood_temp);
			}
		});
		Button group = forward.Find("txtcontent").GetComponent<Button>();
		group.onClick.RemoveAllListeners();
		// Clicking the text group behaves the same as clicking the content button above.
		group.onClick.AddListener(() => {
			if (forwardData.IsDel == 1)
			{ //转发的主体内容被删除了
				HintMsgView.Hint(GameGlobal.GetLang("该心情已删除!"));
				return;
			}
			if (dic_all_mood.ContainsKey(forwardData.MoodId) && _spaceSafeClientData.SpaceMoodDataList.Exists(mds => mds.MoodId == forwardData.MoodId))
			{
				var show_mood = _spaceSafeClientData.SpaceMoodDataList.Find(mds => mds.MoodId == forwardData.MoodId);
				ShowDetails(show_mood);
			}
			else
			{
				//填充数据
				SpaceMoodClinetData mood_temp = new SpaceMoodClinetData();
				mood_temp.CommentCount = forwardData.CommentCount;
				mood_temp.FabulousCount = forwardData.FabulousCount;
				mood_temp.ForwardCount = forwardData.ForwardCount;
				mood_temp.ForwardMoodClinetData = null;
				mood_temp.Level = forwardData.Level;
				mood_temp.MoodContent = forwardData.MoodContent;
				mood_temp.MoodId = forwardData.MoodId;
				mood_temp.Name = forwardData.Name;
				mood_temp.PictureKey = forwardData.PictureKey;
				mood_temp.PubTime = forwardData.PubTime;
				mood_temp.RoleID = forwardData.RoleID;
				mood_temp.SeletcTime = forwardData.SeletcTime;
				mood_temp.SpaceCommentDataList = forwardData.SpaceCommentDataList;
				mood_temp.Sex = forwardData.Sex;
				mood_temp.Occupation = forwardData.Occupation;
				mood_temp.IsFabulousMood = forwardData.IsFabulousMood;
				mood_temp.MoodsFabulous = forwardData.MoodsFabulous;
				ShowDetails(mood_temp);
			}
		});
	}

	//点赞组
	private void LikegroupSet(Transform tf_right, SpaceMoodClinetData mood)
	{
		Transform group = tf_right.Find("group_like_list");
		// Like icon and count are rewritten here as well, so the method can refresh a card's likes
		// on its own.
		tf_right.Find("group_tools/tools/btn_like/like").gameObject.SetActive(mood.IsFabulousMood == 1);
		tf_right.Find("group_tools/tools/btn_like/txt_num").GetComponent<Text>().text = mood.FabulousCount.ToString();
		// Visibility follows FabulousCount, while the names come from MoodsFabulous.
		if (mood.FabulousCount <= 0)
		{
			group.gameObject.SetActive(false);
		}
		else
		{
			group.gameObject.SetActive(true);
			LinkImageText txt_role_name = group.Find("group_name_list/txt_role_name").GetComponent<LinkImageText>();

			// Each entry's Key is put in the href and its Value is shown in brackets. At most
			// three are listed in MoodsFabulous order; with five likers only the first three links
			// appear.
			var likers = mood.MoodsFabulous.ToArray();
			int i = likers.Length < 3 ? likers.Length : 3;
			string str = string.Empty;
			for (int j = 0; j < i; j++)
			{
				str += "<a href=" + likers[j].Key + ">[" + likers[j].Value + "]</a>";
			}
			txt_role_name.SetLinkColor("#88ffe2");
			txt_role_name.text = str;
			txt_role_name.onHrefClick.RemoveAllListeners();
			txt_role_name.onHrefClick.AddListener((string strs) =>
			{
				int roleId = int.Parse(strs);
				if (roleId != GameGlobal.Data.RoleID)
				{
                    GlobalMethod.PlayUISound("ui_5");
					GameNetworkManager.Request_OtherRoleInfo(roleId);
				}
				else
				{
					ShowDetails(mood);
				}
			});
			txt_role_name.onNormalClick.RemoveAllListeners();
			txt_role_name.onNormalClick.AddListener((string str1) => {
				ShowDetails(mood);
			});
		}
	}

	/// <summary>
	/// Detail-view version: lists every liker, and adds the cached onLikerNameClickCallBack delegate so repeated
	/// refreshes reuse one handler object. A profile is requested only for other players.
	/// </summary>
	private void LikegroupSet_Detail(Transform tf_right, SpaceMoodClinetData mood)
	{
		Transform group = tf_right.Find("group_like_list");
		tf_right.Find("group_tools/tools/btn_like/like").gameObject.SetActive(mood.IsFabulousMood == 1);
		tf_right.Find("group_tools/tools/btn_like/txt_num").GetComponent<Text>().text = mood.FabulousCount.ToString();
		if (mood.FabulousCount <= 0)
		{
			group.gameObject.SetActive(false);
		}
		else
		{
			group.gameObject.SetActive(true);
			LinkImageText txt_role_name = group.Find("group_name_list/txt_role_name").GetComponent<LinkImageText>();

			var likers = mood.MoodsFabulous.ToArray();
			string str = string.Empty;
			for (int j = 0; j < likers.Length; j++)
			{
				str += "<a href=" + likers[j].Key + ">[" + likers[j].Value + "]</a>";
			}
			txt_role_name.SetLinkColor("#88ffe2");
			txt_role_name.text = str;
			// The delegate is created once and kept in a field. RemoveListener needs the same
			// instance to detach it, so removing and then adding it leaves exactly one handler
			// after any number of refreshes.
			if (onLikerNameClickCallBack == null)
			{
				onLikerNameClickCallBack = (string strs) =>
				{
					NKDebugTool.Log("onHrefClick: " + strs);
					int roleId = int.Parse(strs);
					if (roleId != GameGlobal.Data.RoleID)
					{
						GlobalMethod.PlayUISound("ui_5");
						GameNetworkManager.Request_OtherRoleInfo(roleId);
					}
				};
			}
			txt_role_name.onHrefClick.RemoveListener(onLikerNameClickCallBack);
			txt_role_name.onHrefClick.AddListener(onLikerNameClickCallBack);
		}
	}
	#endregion





	#region self space
	/// <summary>
	/// Runs once, right after InitSelfSpace loads the self-space prefab. It finds the panel's
	/// parts, wires its buttons and sets up drag-to-load-more.
	/// </summary>
	void SelfAwake()
	{
		my_self_scrollRect = selfSpace_trans.Find("sv_space").GetComponent<Space_ScrollRect>();
		self_parent = my_self_scrollRect.transform.Find("Viewport/Content");

		btn_friend_space = selfSpace_trans.Find("btn_friend_space").GetComponent<Button>();
		btn_friend_space.onClick.AddListener(Goto_friend_space);

		btn_self_write_mood = selfSpace_trans.Find("btn_write_mood").GetComponent<Button>();
		btn_self_write_mood.onClick.AddListener(Write_Mood);

		txt_self_tips = selfSpace_trans.Find("txt_has_mood_tips").GetComponent<Text>();

		img_self_arrow = selfSpace_trans.Find("img_arrow").GetComponent<Image>();

		self_group_get_more = selfSpace_trans.Find("group_get_more").gameObject;

		ScrollDragMove(10, my_self_scrollRect, img_self_arrow, self_group_get_more, () => {
			// With no moods loaded the paging start is -1. Otherwise it is the PubTime of the last
			// mood in the list, and the server is asked for the next _SpaceViewCount moods of the
			// current type.
			long startTime = -1;
			if (_spaceSafeClientData.SpaceMoodDataList.Count > 0)
			{
				startTime = _spaceSafeClientData.SpaceMoodDataList[_spaceSafeClientData.SpaceMoodDataList.Count - 1].PubTime;
			}
			GameNetworkManager.GetNextMoodData(_spaceSafeClientData.RoleID, _SpaceViewCount, startTime, curr_type);
		}, LastMsg.selfSpace);

		selfChile_Awake();

		// Localization runs over the whole view after the self-space children are wired.
		LanguagesManager.Instance.SetTextsInChildren(this.transform);
	}

	void InitSelfSpace()
	{
		// A group with no children means the prefab has not been loaded yet, so loading and
		// SelfAwake happen only the first time.
		if (group_self.childCount <= 0)
		{
			selfSpace_trans = UIManager.Instance.LoadUiGameObject("View/Space_group_self", group_self).transform;
			SelfAwake();
		}
		foreach (Transform item in selfSpace_trans)
		{
			item.gameObject.SetActive(true);
		}

		// Load-more, the solicitude list and the history list start hidden, and the self space is
		// marked as not yet at its last message.
		self_group_get_more.SetActive(false);
		solicitList.gameObject.SetActive(false);
		historyList.gameObject.SetActive(false);
		isLastMsgDict[LastMsg.selfSpace] = false;

		group_self.gameObject.SetActive(true); //查看自己的空间
		// Caches are cleared and old cards destroyed before the list is rebuilt from the data. The
		// rebuild therefore starts from an empty content.
		dic_list_clear();


		my_self_scrollRect.DestroyChildren();


		var list = _spaceSafeClientData.SpaceMoodDataList;
		AddSelfMoodByList(list);

		// The tip shows only when there are no moods.
		txt_self_tips.gameObject.SetActive(list.Count <= 0);

		SetListArrowDiaplay(my_self_scrollRect, img_self_arrow);
	}

	public void Goto_friend_space()
	{
		//进入好友空间
		GameNetworkManager.GetSpaceData(GameGlobal.Data.CurrentSession.RoleID, 2);
	}

	//使用列表
	private void AddSelfMoodByList(List<SpaceMoodClinetData> list)
	{
		// Flags passed for the self list: not a new mood, and isSelf set, which selects the
		// compact layout with no name in InstantiateMoodData.
		InstantiateMoodList(list, self_parent, false, true);
	}

	#endregion

	#region 网络

	void NetWorkInit()
	{
		// Each handler is tied to this view's gameObject and is keyed by a server message id.
		MonoEventManager.AddServerMsgListener(gameObject, 1192, Res_AddSolicitude);
		MonoEventManager.AddServerMsgListener(gameObject, 1193, Res_RemoveSolicitude);
		//响应历史留言瀑布流
		MonoEventManager.AddServerMsgListener(gameObject, 1191, Res_HistoryList);
	}
	#endregion
}
