/*
 * Sets up the space screen of a partial view class. Awake reads its limits from the
 * system-parameter table, finds child transforms and components by path, wires button, input and
 * toggle listeners, and registers handlers for server messages and local events. Each time the
 * view is entered, a coroutine waits briefly, loads the image cell template once, and then either
 * shows the local player's space or keeps the visited player's data and switches to the
 * leave-message tab. Space data arriving later goes through Res_InitSpace into InitSpace, which
 * records the owner and view type, refreshes the left profile panel through InitLeft and fills the
 * mood list. Most handlers read the shared _spaceSafeClientData, so it must be set before any of
 * them runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Network;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using Spine.Unity;
using Text = UnityEngine.UI.Text;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;
using Object = UnityEngine.Object;

public partial class SpaceView : BaseView
{                                       
    #region UI

    private void Awake()
    {
        //初始化配置文件
        ConfigSpaceParam.AnalyzeXml();
        // The two localized button labels are kept in cancel-then-confirm order.
        btns = new[]
        {
            GameGlobal.GetLang("取消"),
            GameGlobal.GetLang("确定")
        };
        // Each table value goes through int.Parse, so a non-numeric entry throws here and the rest
        // of Awake, including all listener registration, never runs.
        _SpaceOpenLevel =
            int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["SpaceOpenLevel"].Value); //空间开放等级
        _SpaceViewCount =
            int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["SpaceViewCount"].Value); //数量
        // The configured count is doubled because the validators compare against
        // LanguagesManager.JudeNameLengthByBytes, which measures in its own units; a configured 20
        // becomes a cap of 40, and that doubled figure is also what the placeholder shows.
        _SpaceAutographMaxStr =
            int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["SpaceAutographMaxStr"].Value) *
            2; //个性签名字数上限
        _SpaceMoodMaxStr =
            int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["SpaceMoodMaxStr"].Value) *
            2; //状态编辑字数上限
        _SpaceCommentMaxStr =
            int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["SpaceCommentMaxStr"].Value) *
            2; //评论字数上限
        group_space = transform.Find("UIBody/group_right/group_space");
        group_self = transform.Find("UIBody/group_right/group_self");
        group_leave_message = transform.Find("UIBody/group_right/group_leave_message");
        group_hot = transform.Find("UIBody/group_right/group_hot");
        group_set = transform.Find("UIBody/group_set");
        group_details = transform.Find("UIBody/group_right/group_details");
        write_forward = transform.Find("UIBody/group_pop/write_forward");
        space_txt_tip = group_space.Find("desTxt").gameObject;
        btn_settings = transform.Find("UIBody/group_right/btn_setting").GetComponent<Button>();

        _coinPoint = transform.Find("UIBody/CoinsPos");

        // InitSet runs on every click, so the settings panel is rebuilt each time it is opened.
        btn_settings.onClick.AddListener(() =>
        {
            group_set.gameObject.SetActive(true);
            InitSet();
        });
        spaceTabGraphic = transform.Find("UIBody/Main/group_tabs").GetComponent<SkeletonGraphic>();
        tog_space = transform.Find("UIBody/Main/group_tabs/tog_space").GetComponent<Toggle>();
        tog_leave_message = transform.Find("UIBody/Main/group_tabs/tog_leave_message").GetComponent<Toggle>();
        tog_hot = transform.Find("UIBody/Main/group_tabs/tog_hot").GetComponent<Toggle>();

        img_head = transform.Find("UIBody/group_left/img_custom_head").GetComponent<RawImage>();
        img_occ_head = transform.Find("UIBody/group_left/img_occ_head").GetComponent<Image>();
        //设置一个全透明的纹理贴图
        blackTexture = img_head.texture;
        job_icon = transform.Find("UIBody/group_left/job").GetComponent<Image>();
        btn_custom_head = img_head.transform.Find("btn_custom_head").GetComponent<Button>();
        txt_head_tips = img_head.transform.Find("txt_tips").GetComponent<Text>();
        btn_edit_head = img_head.gameObject.GetComponent<Button>();
        btn_edit_head.onClick.AddListener(EditHeadIcon);

        btn_occ_head = img_occ_head.transform.Find("btn_occ_head").GetComponent<Button>();

        //人际按钮
        btn_relation = img_occ_head.transform.Find("btn_relation").GetComponent<Button>();

        txt_name = transform.Find("UIBody/group_left/group_name/txt_name").GetComponent<Text>();
        txt_lvl = transform.Find("UIBody/group_left/group_lvl/img_lvl/txt_lvl").GetComponent<Text>();
        txt_title = transform.Find("UIBody/group_left/group_title/img_title/txt_title").GetComponent<Text>();
        txt_place = transform.Find("UIBody/group_left/group_place/img_place/txt_place").GetComponent<Text>();
        btn_edit_place = transform.Find("UIBody/group_left/group_place/btn_edit_place").GetComponent<Button>();
        txt_guild = transform.Find("UIBody/group_left/group_guild/img_guild/txt_guild").GetComponent<Text>();
        input_sign = transform.Find("UIBody/group_left/group_input/input_sign").GetComponent<InputField>();
        transform.Find("UIBody/group_left/group_input/input_sign/Placeholder").GetComponent<Text>().text =
            string.Format(GameGlobal.GetLang("点击输入签名(最多{0}个字符)"), _SpaceAutographMaxStr);
        // With characterLimit at 0 the InputField applies no built-in cap, so the validator below
        // is the only limit; returning '\0' rejects the typed character. The check measures the
        // whole current text plus the new character, wherever the caret is: with a cap of 40 and
        // text that already measures 40, every further character is refused.
        input_sign.characterLimit = 0;
        input_sign.onValidateInput += (text, position, charA) =>
        {
            var length = LanguagesManager.JudeNameLengthByBytes(text + charA);
            return length > _SpaceAutographMaxStr ? '\0' : charA;
        };
        show_text = transform.Find("UIBody/group_left/group_input/input_sign/show_text").GetComponent<Text>();
        btn_write_mood = group_space.Find("btn_write_mood").GetComponent<Button>();
        btn_my_space = group_space.Find("btn_my_space").GetComponent<Button>();
        btn_add_follow = group_space.Find("btn_follow").GetComponent<Button>();
        btn_add_friend = group_space.Find("btn_add_friend").GetComponent<Button>();
        // Removing existing listeners first leaves the follow button with this single handler.
        btn_add_follow.onClick.RemoveAllListeners();
        btn_add_follow.onClick.AddListener(() => { onSelfClick("btn_add_follow"); });

        other_group_get_more = transform.Find("UIBody/group_right/group_space/group_get_more");
        other_img_arrow = transform.Find("UIBody/group_right/group_space/img_arrow").gameObject;
        my_sp_scrollRect = group_space.Find("sv_space").GetComponent<Space_ScrollRect>();
        my_space_parent = group_space.Find("sv_space/Viewport/Content");
        // When the list is dragged far enough to ask for more, the callback requests the next page
        // of _SpaceViewCount moods for the displayed owner, using curr_type so the server answers
        // in the matching self or other mode.
        ScrollDragMove(
            10,
            my_sp_scrollRect,
            other_img_arrow.GetComponent<Image>(),
            other_group_get_more.gameObject,
            () =>
            {
                // -1 is sent as the paging cursor when nothing is loaded yet; otherwise the cursor
                // is the publish time of the last mood in the list, so the next page continues
                // after it.
                var lstTime = -1L;
                if (_spaceSafeClientData.SpaceMoodDataList.Count > 0)
                {
                    lstTime = _spaceSafeClientData.SpaceMoodDataList[_spaceSafeClientData.SpaceMoodDataList.Count - 1]
                        .PubTime; //最后一个发布状态的时间
                }

                GameNetworkManager.GetNextMoodData(
                    _spaceSafeClientData.RoleID,
                    _SpaceViewCount,
                    lstTime,
                    curr_type
                ); //获取更多状态数据
            },
            LastMsg.otherSpace);
        group_pop = transform.Find("UIBody/group_pop").gameObject;
        group_pop.transform.Find("btn_mask").GetComponent<Button>().onClick.AddListener(ClosePop);
        tf_write_mood = transform.Find("UIBody/group_pop/write_mood");
        btn_close = tf_write_mood.Find("btn_close").GetComponent<Button>();
        btn_quxiao = tf_write_mood.Find("btn_quxiao").GetComponent<Button>();
        btn_queding = tf_write_mood.Find("btn_queding").GetComponent<Button>();
        btn_img1 = tf_write_mood.Find("img_1/btn").GetComponent<Button>();
        btn_img2 = tf_write_mood.Find("img_2/btn").GetComponent<Button>();
        btn_img3 = tf_write_mood.Find("img_3/btn").GetComponent<Button>();
        input_mood = tf_write_mood.Find("input_mood").GetComponent<InputField>();
        input_splace = transform.Find("UIBody/group_pop/write_splace/input_splace").GetComponent<InputField>();
        // The place input uses maxLength both for this placeholder text and for its validator, so
        // the number shown and the number enforced stay the same.
        transform.Find("UIBody/group_pop/write_splace/Text (1)").GetComponent<Text>().text =
            string.Format(GameGlobal.GetLang("输入位置信息（最多{0}个字符）"), maxLength);
        input_mood.transform.Find("Placeholder").GetComponent<Text>().text =
            string.Format(GameGlobal.GetLang("点击发表状态（最多{0}个字符）"), _SpaceMoodMaxStr);
        input_splace.characterLimit = 0;
        input_splace.onValidateInput += (text, position, charA) =>
        {
            var length = LanguagesManager.JudeNameLengthByBytes(text + charA);
            return length > maxLength ? '\0' : charA;
        };
        input_mood.onValidateInput += (text, position, charA) =>
        {
            var length = LanguagesManager.JudeNameLengthByBytes(text + charA);
            return length > _SpaceMoodMaxStr ? '\0' : charA;
        };
        btn_send_edit_place =
            transform.Find("UIBody/group_pop/write_splace/btn_queding").GetComponent<Button>();
        btn_auto_get = transform.Find("UIBody/group_pop/write_splace/btn_auto_get").GetComponent<Button>();
        img_show_photo = transform.Find("UIBody/group_pop/img_show_photo").GetComponent<RawImage>();
        group_platform = transform.Find("UIBody/group_platform");
        btn_camera = group_platform.Find("btn_camera").GetComponent<Button>();
        btn_album = group_platform.Find("btn_album").GetComponent<Button>();
        go_mood = group_pop.transform.Find("write_mood").gameObject;
        go_splace = group_pop.transform.Find("write_splace").gameObject;
        // onCoinSpineLoadedCallBack and onCoinBarCloseCallBack are built only on the first call and reused afterwards, so later calls pass
        // the same delegate instances.
        UIUtility.AysnAddCoinSpine(_coinPoint, onCoinSpineLoadedCallBack ?? (onCoinSpineLoadedCallBack = CoinSpine =>
        {
            CoinSpine.SetMoneys(false, GameGlobal.GetLang("空间"), onCoinBarCloseCallBack ?? (onCoinBarCloseCallBack = () =>
            {
                UISystem.Pop(UIType.SpaceView, true);
            }), string.Empty);
        }));
        // The view's own close button is hidden, so closing goes through the coin bar's close
        // callback, which pops SpaceView.
        transform.Find("UIBody/BtnClose").gameObject.SetActive(false);
        btn_edit_place.onClick.AddListener(delegate { EditPlace(); });
        btn_send_edit_place.onClick.AddListener(delegate { SendPlace(); });
        btn_auto_get.onClick.AddListener(delegate { AutoGetPlace(); });
        btn_write_mood.onClick.AddListener(Write_Mood);
        btn_my_space.onClick.AddListener(Goto_my_space);
        input_sign.onValueChanged.AddListener(delegate(string str)
        {
            var content = StringUtils.FilterEmojStr(str);
            show_text.text = content;
        });
        input_sign.onEndEdit.AddListener(OnSubmit);

        btn_close.onClick.AddListener(OnPopSendMoodClosed);
        btn_quxiao.onClick.AddListener(OnPopSendMoodClosed);
        btn_queding.onClick.AddListener(OnPopSendMood);
        group_platform.GetComponent<Button>().onClick.AddListener(ClosePlatformChoose);
        // Each picture slot passes its own button object and slot value, so one handler can tell
        // the three slots apart.
        btn_img1.onClick.AddListener(delegate { OnBtn_imgClick(btn_img1.gameObject, SelectImgType.Image1); });
        btn_img2.onClick.AddListener(delegate { OnBtn_imgClick(btn_img2.gameObject, SelectImgType.Image2); });
        btn_img3.onClick.AddListener(delegate { OnBtn_imgClick(btn_img3.gameObject, SelectImgType.Image3); });
        // These two handlers switch between the custom head image and the occupation head button,
        // so only one of them is shown at a time.
        btn_custom_head.onClick.AddListener(delegate
        {
            img_head.gameObject.SetActive(false);
            btn_occ_head.gameObject.SetActive(true);
        });
        btn_occ_head.onClick.AddListener(delegate
        {
            img_head.gameObject.SetActive(true);
            btn_occ_head.gameObject.SetActive(false);
        });
        // DoAwake runs after all controls above are found, because the sub-section setups and
        // InitToggle may use them.
        DoAwake();
        btn_relation.onClick.AddListener(RelationCallBack);
        //初始化监听函数
        MonoEventManager.AddServerMsgListener(gameObject, 1144, Res_AddMood);
        MonoEventManager.AddServerMsgListener(gameObject, 1143, Res_GetMoodList);
        MonoEventManager.AddServerMsgListener(gameObject, 1146, Res_AddComment);
        MonoEventManager.AddServerMsgListener(gameObject, 1142, Res_GetCommentList);
        MonoEventManager.AddServerMsgListener(gameObject, 1145, Res_DelMood);
        MonoEventManager.AddServerMsgListener(gameObject, 1147, Res_DelComment);
        MonoEventManager.AddServerMsgListener(gameObject, 1141, Res_Setting);
        // Local events deliver new space data, picked emoji, head changes, downloaded images and
        // friend group lists to this view.
        MonoEventManager.Subscribe<SpaceSafeClientData, int>(gameObject, "SpaceView", "RefreshData", Res_InitSpace);
        MonoEventManager.Subscribe<int>(gameObject, "SpaceEmojiChosed", "chat", AddEmoji);
        MonoEventManager.Subscribe(gameObject, "SpaceEditHead", "head", ChangeHead);
        MonoEventManager.Subscribe<DownloadType, Dictionary<string, RawImage>>(gameObject, "SpaceView", "DownImage", RefreshImage);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_GetFriendGroupList, LogicEventName.GROUP_UI,
            RefreshButtonByFriend);
        NetWorkInit();
        LanguagesManager.Instance.OnLoadSprite(img_occ_head.transform.Find("btn_relation").GetComponent<Image>(),
            "space", "Nzone_icon_pu", false, false);
    }

    /// <summary>
    /// Each section of the view sets up its own controls; InitToggle comes after the section setups
    /// and before SetAwake.
    /// </summary>
    private void DoAwake()
    {
        MySpaceAwake();
        LeaveMessageAwake();
        HotAwake();
        InitToggle();
        SetAwake();
    }

    public override void StartEx()
    {
        base.StartEx();
        // The tab spine is reset on start so the animation played in OnEnter begins from its first
        // frame.
        if (spaceTabGraphic != null)
        {
            spaceTabGraphic.ResetSpine();
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        if (spaceTabGraphic != null)
        {
            spaceTabGraphic.Play("animation", false);
        }

        HintMsgView.HideNetWaiting();
        // The waiting indicator is hidden before the delayed setup starts; the coroutine may show
        // its own indicator again.
        StartCoroutine(deylayOnEnter(context));
    }

    /// <summary>
    /// The profile head and groups are hidden before the wait so stale content from a previous
    /// visit is not shown. The first entry waits delayTm as set elsewhere; every later entry waits
    /// 0.1 seconds.
    /// </summary>
    private IEnumerator deylayOnEnter(BaseContext context)
    {
        img_occ_head.gameObject.SetActive(false);
        img_occ_head.sprite = null;
        HideGroup();
        yield return new WaitForSeconds(delayTm);
        delayTm = 0.1f;
        // The emoji setup and the cell template load happen only while my_space_cell is still
        // null, so they run once for the life of the view.
        if (my_space_cell == null)
        {
            InitEmoji();
            var obj = NKAssetBundleLoadMgr.Instance.GetObject("View/Space_img_cell2.unity3d");
            my_space_cell = obj as GameObject;
        }

        // The context is cast with as, so any context that is not a SpaceContext leaves space null
        // and the next line throws a NullReferenceException.
        var space = context as SpaceContext;

        if (space.space_data.SpaceSafeClientData.RoleID == GameGlobal.Data.RoleID)
        {
            InitSpace(space.space_data.SpaceSafeClientData, space.space_data.Type);
            tog_space.isOn = true;
        }
        else
        {
            _spaceSafeClientData = space.space_data.SpaceSafeClientData;


            // Setting isOn to a value it already has does not raise the toggle's change event, so
            // when the leave-message tab is already on, its content is loaded directly here
            // instead.
            if (tog_leave_message.isOn)
            {
                HintMsgView.ShowNetWaiting(30f, 1f);
                // A failure while loading leave messages is only logged, and the waiting indicator
                // is hidden whether or not it succeeded.
                try
                {
                    InitLeaveMessage();
                }
                catch (Exception)
                {
                    NKDebugTool.LogWarning(string.Format("InitLeaveMessage() {0}", name));
                }

                HintMsgView.HideNetWaiting();
            }
            else
            {
                tog_leave_message.isOn = true;
            }

            InitLeft();
        }
    }

    //发送结好友接口
    private void RelationCallBack()
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
        // The visited player's role id is sent as text in the relationship request packet.
        var roleId = $"{_spaceSafeClientData.RoleID}";
        GameNetworkManager.tcpClient.SendData(
            TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, roleId, (int)TCPServerCmds.CMD_SPR_GET_RELATIONSHIP));
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    private void Res_InitSpace(SpaceSafeClientData data, int type)
    {
        // Data for the owner already shown, or for the local player, refreshes in place. Data for
        // a new other player is stored first, the leave-message tab is switched on, and then the
        // space and the left panel are rebuilt.
        if ((_spaceSafeClientData != null && data.RoleID == _spaceSafeClientData.RoleID) || data.RoleID == GameGlobal.Data.RoleID)
        {
            InitSpace(data, type);
        }
        else
        {
            _spaceSafeClientData = data;
            tog_leave_message.isOn = true;
            InitSpace(data, type);
            InitLeft();
        }
    }
    /// <summary>
    /// 空间切换刷新数据
    /// </summary>
    private void ToggleInitSpace()
    {
        // The request type is 3 for another player's space and 2 for the session's own space;
        // Goto_my_space asks with type 1.
        if (_spaceSafeClientData.RoleID != GameGlobal.Data.CurrentSession.RoleID)
        {
            GameNetworkManager.GetSpaceData(_spaceSafeClientData.RoleID, 3);
        }
        else
        {
            GameNetworkManager.GetSpaceData(_spaceSafeClientData.RoleID, 2);
        }
    }

    /// <summary>
    /// 接收到自己/别人空间数据
    /// </summary>
    /// <param name="data"></param>
    private void InitSpace(SpaceSafeClientData data, int type)
    {
        currOpenType = OpenType.Space;
        HideGroup();
        _spaceSafeClientData = data;
        // The settings button is shown only when the displayed space belongs to the local player.
        btn_settings.gameObject.SetActive(_spaceSafeClientData.RoleID == GameGlobal.Data.RoleID);
        // curr_type decides whether the self or the other-player list is filled here, and later
        // which list Res_GetMoodList and the paging callback update.
        curr_type = type; //1自己  2/3 其他
        InitLeft();
        tog_space.isOn = true;
        if (curr_type == 1)
        {
            InitSelfSpace();
        }
        else
        {
            InitSpace();
        }

        ////如果已经拿了好友数据，就直接刷新按钮
        if (PlayerInfo.MyFriendGroupList != null)
        {
            RefreshButtonByFriend();
        }
        else
        {
            GameNetworkManager.S_GetFriendsGroups();
        }
    }

    private void InitLeft()
    {
        var moreIconName = string.Empty;
        // The sprite name is built from an occupation code and a sex letter: occupation 1 with Sex
        // 0 gives "fs_m" and the job icon "job_fs". Sex 0 gives "m" and any other value gives "f";
        // an occupation outside 0 to 3 gives an empty code, such as "_m".
        var occIconName = GetIconPathByOccupation(_spaceSafeClientData.Occupation); //获取职业对应的头像代码
        var headIconName = _spaceSafeClientData.Sex == 0 ? "m" : "f"; //根据性别生成图片名字
        img_occ_head.LoadSprite("space", string.Format("{0}_{1}", occIconName, headIconName)); //加载对应的职业头像
        job_icon.LoadSprite("space", string.Format("job_{0}", occIconName), true); ////更改标识职业的
        img_occ_head.gameObject.SetActive(true);
        btn_occ_head.gameObject.SetActive(true);
        // Without a head image key, the upload tip is shown only in the player's own space, and
        // the kept default texture is restored.
        if (string.IsNullOrEmpty(_spaceSafeClientData.HeadportKey))
        {
            txt_head_tips.gameObject.SetActive(_spaceSafeClientData.RoleID == GameGlobal.Data.RoleID);
            img_head.gameObject.SetActive(false);
            img_head.texture = blackTexture;
        }
        else
        {
            txt_head_tips.gameObject.SetActive(false);
            img_head.gameObject.SetActive(true);

            // isChangeHead skips a single download, after the head has just been changed; it is
            // cleared right after, so the next refresh downloads the thumbnail again.
            if (!isChangeHead)
            {
                var downDic = new Dictionary<string, RawImage>();
                downDic.Add(_spaceSafeClientData.HeadportKey, img_head);
                RunDownload(DownloadType.Thumbnail, downDic);
                // Each started download is counted in curLoadImgNum.
                curLoadImgNum++;
            }

            isChangeHead = false;
        }

        txt_name.text = string.Format("{0}", _spaceSafeClientData.Name); // 角色姓名	
        txt_lvl.text = string.Format("Lv.{0}", _spaceSafeClientData.Level); // 等级
        txt_title.text = !string.IsNullOrEmpty(_spaceSafeClientData.Title)
            ? _spaceSafeClientData.Title
            : GameGlobal.GetLang("称号功能暂未开放"); // 称号
        txt_place.text = !string.IsNullOrEmpty(_spaceSafeClientData.GeoPos)
            ? _spaceSafeClientData.GeoPos
            : GameGlobal.GetLang("尚未设置位置"); // 地理坐标
        txt_guild.text = !string.IsNullOrEmpty(_spaceSafeClientData.BhName)
            ? _spaceSafeClientData.BhName
            : GameGlobal.GetLang("当前尚未加入公会"); // 公会名

        var sign = !string.IsNullOrEmpty(_spaceSafeClientData.AutograPh)
            ? _spaceSafeClientData.AutograPh
            : string.Empty; // 个性签名
        // The signature may carry markup; the regex takes the text between a '>' and the next '<',
        // and the last match wins. "<b>hi</b>" gives "hi", while a plain signature with no such
        // match is used as it is.
        var reg = new Regex(">([^>]+)<");
        var resultStr = string.Empty;
        foreach (Match item in reg.Matches(sign))
        {
            resultStr = item.Groups[1].Value;
        }

        if (resultStr == string.Empty)
        {
            resultStr = sign;
        }

        input_sign.text = resultStr;

        // Another player's profile is read-only: place editing, signature input and head editing
        // are all turned off.
        if (_spaceSafeClientData.RoleID != GameGlobal.Data.CurrentSession.RoleID)
        {
            // This check uses the raw signature, so only a signature that is truly empty is
            // replaced by the "not edited yet" text.
            if (string.IsNullOrEmpty(_spaceSafeClientData.AutograPh))
            {
                input_sign.text = GameGlobal.GetLang("还未编辑个性签名");
            }

            btn_edit_place.gameObject.SetActive(false);
            input_sign.enabled = false;

            // A value above zero in the first SetUp entry replaces the place text with the
            // "location not public" message.
            if (_spaceSafeClientData.SetUp[0] > 0) //0代表不公开
            {
                txt_place.text = GameGlobal.GetLang("该玩家不公开位置");
            }

            btn_edit_head.interactable = false;
        }
        else
        {
            btn_edit_head.interactable = true;
            btn_edit_place.gameObject.SetActive(true);
            input_sign.enabled = true;
        }

        // The extracted signature is also copied to show_text, the display label over the input.
        show_text.text = resultStr;
    }
    
    /// <summary>
    /// Codes 0 to 3 map to the four class prefixes; any other value returns an empty string.
    /// </summary>
    private string GetIconPathByOccupation(int occupation)
    {
        var iconPath = string.Empty;
        switch (occupation)
        {
            case 0:
                iconPath = "zs"; //战神
                break;
            case 1:
                iconPath = "fs"; //法师
                break;
            case 2:
                iconPath = "ps"; //牧师
                break;
            case 3:
                iconPath = "zl"; //游侠
                break;
        }

        return iconPath;
    }

    /// <summary>
    /// Sex 1 gives the "_f_1" suffix and any other value gives "_m_1".
    /// </summary>
    private string GetIconPathBySex(int sex)
    {
        var resultStr = sex == 1 ? "_f_1" : "_m_1";
        return resultStr;
    }

    #region 

    /// <summary>
    /// 我的空间[添加]状态
    /// </summary>
    public void Write_Mood()
    {
        // Moods can be posted only in the player's own space; anywhere else a hint is shown
        // instead of the editor.
        if (_spaceSafeClientData.RoleID == GameGlobal.Data.RoleID)
        {
            OpenMenu(SpaceMenuType.Mood, true);
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("只能在自己空间中发布心情！"));
        }
    }

    /// <summary>
    /// 我的空间[回到我的空间]
    /// </summary>
    public void Goto_my_space()
    {
        // Type 1 asks for the player's own space, and the reply comes back through the RefreshData
        // event into Res_InitSpace.
        GameNetworkManager.GetSpaceData(GameGlobal.Data.CurrentSession.RoleID, 1);
    }

    /// <summary>
    /// A reply that is not a SpaceMoodListToClient is ignored. Ret 0 appends the page to the list
    /// chosen by curr_type, Ret 1 to 3 only show a hint, Ret 4 marks the end of the list, and any
    /// other Ret does nothing.
    /// </summary>
    private void Res_GetMoodList(NetworkEventArgs e)
    {
        var data = e.protoObj as SpaceMoodListToClient;
        if (data != null)
        {
            var getDataList = data.SpaceMoodDataList;
            switch (data.Ret)
            {
                case 0:
                {
                    if (curr_type == 1)
                    {
                        AddSelfMoodByList(getDataList);
                        self_group_get_more.SetActive(false);
                    }
                    else
                    {
                        AddFriendMoodByList(getDataList);
                        other_group_get_more.gameObject.SetActive(false);
                    }
                }
                    break;
                case 1:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("索引错误"));
                }
                    break;
                case 2:
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("空间功能将在{0}级开放"), _SpaceOpenLevel));
                }
                    break;
                case 3:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("对方空间未开启"));
                }
                    break;
                // Ret 4 still appends whatever list came with it, and the end flag for that list
                // is set first.
                case 4: //没有数据时
                {
                    if (curr_type == 1)
                    {
                        isLastMsgDict[LastMsg.selfSpace] = true;
                        AddSelfMoodByList(getDataList);
                        self_group_get_more.SetActive(false);
                    }
                    else
                    {
                        isLastMsgDict[LastMsg.otherSpace] = true;
                        AddFriendMoodByList(getDataList);
                        other_group_get_more.gameObject.SetActive(false);
                    }
                }
                    break;
            }
        }
    }

    #endregion

    #endregion
}
