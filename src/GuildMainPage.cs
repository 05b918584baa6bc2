/*
 * Drives the guild main page: it caches the page's widgets, fills them from the player's guild
 * detail data, and lets a permitted member edit and submit the guild bulletin. Awake must run
 * first, because it binds every widget reference and button listener that the other methods rely
 * on. The bulletin text passes through several checks in order: emoji are filtered on every
 * change, each typed character is checked against a byte budget, the submit step runs local word
 * checks, and then a server-side filter runs before the update request is sent. Entering the guild
 * scene is a static method, so it can be reached without an instance.
 */
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using JalraNia;
using JalraNia.TeldeRiaBusiness.TeldeRiaLogic;
using TeldeRiaServer;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuildMainPage : MonoBehaviour
{
    /// <summary>
    /// Callbacks that the owner of this page assigns. The building, message and event buttons
    /// invoke them directly, so each must be set before its button is clicked.
    /// </summary>
    public delegate void ShowBuildingPage();

    public delegate void ShowEventPage();

    public delegate void ShowMsgWin();

    private Image _guildIcon;
    private Text _guildName;
    private Text _guileLeaderName;
    private Text _guildFightScore;
    private Text _guildLevel;
    private Text _guildMemberCount;
    private Text _guildLiveness;
    private Text _guildFund;
    private Text _guildMaintainFund;
    private Text _guildID;
    private Text _guildBulletin;
    private Button btn_ModifyBulletin;

    private Button btn_goBuilding;
    private Button btn_sendMsg;
    private Button btn_goEvent;
    private Button btn_intoGuild;

    /// <summary>
    /// Budget for the bulletin, measured by LanguagesManager.JudeNameLengthByBytes rather than by
    /// character count. Typing, the remaining-count label and the submit check all use it.
    /// </summary>
    private int maxLength = 200;
    private Transform _editWin;
    private Button btn_closeEditWin;
    private Button btn_cancelEditWin;
    private Button btn_sendEditBulletin;
    private InputField _bulletinEditField; //公告输入框
    private Text _bulletinFieldText;
    private Text txt_EditWin;

    public ShowBuildingPage showBuildingPage;
    public ShowEventPage showEventPage;
    public ShowMsgWin showMsgWin;

    private void Awake()
    {
        GetMainPageComponents();
        // A limit of 0 turns off the InputField's own character cap. This leaves the byte-based
        // onValidateInput check as the only per-keystroke limit.
        _bulletinEditField.characterLimit = 0;
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    private void GetMainPageComponents()
    {
        _guildName = transform.Find("LeftPart/GuildNameBg/GuildName").GetComponent<Text>();
        _guileLeaderName = transform.Find("LeftPart/Infomations/Deacon/Deacon_Text").GetComponent<Text>();
        _guildFightScore = transform.Find("LeftPart/Infomations/GFS/GFS_Text").GetComponent<Text>();
        _guildLevel = transform.Find("LeftPart/Infomations/GuildLevel/GuildLevel_Text").GetComponent<Text>();
        _guildMemberCount = transform.Find("LeftPart/Infomations/GuildMembers/GuildMembers_Text").GetComponent<Text>();
        _guildLiveness = transform.Find("LeftPart/Infomations/GuildLiveness/GuildLiveness_Text").GetComponent<Text>();
        _guildFund = transform.Find("LeftPart/Infomations/GuildFund/GuildFund_Text").GetComponent<Text>();
        _guildMaintainFund = transform.Find("LeftPart/Infomations/MaintenanceFund/MaintenanceFund_Text")
            .GetComponent<Text>();
        _guildID = transform.Find("LeftPart/Infomations/GuildID/GuildID_Text").GetComponent<Text>();
        _guildBulletin = transform.Find("RightPart/Bulletin").GetComponent<Text>();
        btn_ModifyBulletin = transform.Find("RightPart/Btn_Edit").GetComponent<Button>();

        //前往建筑按钮
        btn_goBuilding = transform.Find("LeftPart/Btn_Building").GetComponent<Button>();
        //普通消息按钮
        btn_sendMsg = transform.Find("LeftPart/Btn_Msg").GetComponent<Button>();
        //公会事件按钮
        btn_goEvent = transform.Find("LeftPart/Btn_Event").GetComponent<Button>();
        //进入公会按钮

        btn_intoGuild = transform.Find("Btn_IntoGuild").GetComponent<Button>();

        //公告编辑界面--------

        _editWin = transform.Find("EditWin");
        btn_closeEditWin = transform.Find("EditWin/body/Btn_Close").GetComponent<Button>();
        btn_cancelEditWin = transform.Find("EditWin/body/Btn_Cancel").GetComponent<Button>();
        btn_sendEditBulletin = transform.Find("EditWin/body/Btn_Enter").GetComponent<Button>();
        txt_EditWin=transform.Find("EditWin/body/Text").GetComponent<Text>();

        _bulletinEditField = transform.Find("EditWin/body/InputField").GetComponent<InputField>();
        _bulletinFieldText = transform.Find("EditWin/body/InputField/Text").GetComponent<Text>();
        // Each change writes the emoji-filtered text back into the field and refreshes the
        // remaining-count label.
        _bulletinEditField.onValueChanged.AddListener(delegate(string str)
        {
            var textResult = StringUtils.FilterEmojStr(str);
            _bulletinEditField.text = textResult;
            SetEditWinText();
        });
        
        // A typed character is kept only if the current text plus that character stays within
        // maxLength bytes. Returning '\0' tells the InputField to drop the character.
        _bulletinEditField.onValidateInput += (text, charIndex, addedChar) => (LanguagesManager.JudeNameLengthByBytes(text + addedChar) <= maxLength) ? addedChar : '\0';
        _bulletinEditField.onEndEdit.AddListener(delegate(string s) { EndEdit(); });
        btn_ModifyBulletin.onClick.AddListener(OpenEditWin);


        btn_goBuilding.onClick.AddListener(delegate() { this.showBuildingPage(); });
        btn_sendMsg.onClick.AddListener(delegate() { this.showMsgWin(); });
        btn_goEvent.onClick.AddListener(delegate() { this.showEventPage(); });
        btn_intoGuild.onClick.AddListener(IntoGuild);


        //公告编辑界面
        btn_closeEditWin.onClick.AddListener(CloseEditWin);
        btn_cancelEditWin.onClick.AddListener(CloseEditWin);
        btn_sendEditBulletin.onClick.AddListener(SendEditBulletin);


        // The close sound plays on pointer down, separately from the click that hides the window.
        EventTriggerListener.Get(btn_closeEditWin.gameObject).onDown = o => { GlobalMethod.PlayUISound("ui_8","ui"); };
    }

    private void InputChange()
    {
        var textResult = StringUtils.FilterEmojStr(_bulletinEditField.text);
        _bulletinEditField.text = textResult;
    }

    private void EndEdit()
    {
        // Filters the whole field text once editing ends.
        InputChange();
        SetEditWinText();
    }

    /// <summary>
    /// Shows how many bytes are left, as maxLength minus the byte length of the field text. For
    /// example, with 150 bytes used the label reads the localized prefix, then 50, then the
    /// localized suffix.
    /// </summary>
    private void SetEditWinText()
    {
        var length = LanguagesManager.JudeNameLengthByBytes(_bulletinEditField.text);
        var sb = new System.Text.StringBuilder();
        sb.Append(GameGlobal.GetLang("还可输入"));
        sb.Append(maxLength - length);
        sb.Append(GameGlobal.GetLang("字符"));
        txt_EditWin.text = sb.ToString();
    }


    /// <summary>
    /// Checks run in a fixed order. A player with no guild gets a hint, and the ancient battlefield
    /// and world boss scenes are blocked. In the guild scene, the player gets a hint when already
    /// in their own guild's scene, or is moved when in another guild's scene. Every other case
    /// falls through to the main-map check, so only the main map leads to the normal transfer.
    /// </summary>
    public static void IntoGuild()
    {
        GlobalMethod.PlayUISound("ui_5","ui");
        if (GameGlobal.Data.roleData.Faction <= 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您没有公会,快去选择一个公会加入吧！"));
            return;
        }

        SceneUIClasses mapType = GameGlobal.GetMapSceneUIClass(-1);

        if(mapType==SceneUIClasses.AncientBattle)
        {
            HintMsgView.Hint(GameGlobal.GetLang("仙域战场中无法传送必须通过仙域战场使者离开"));
            return;
        }

        if (mapType == SceneUIClasses.WorldBoss)
        {
            HintMsgView.Hint(GameGlobal.GetLang("青铜仙殿场景，无法进行公会传送"));
            return;
        }

        if(mapType == SceneUIClasses.GuildSence)
        {
            // The guild id stored by FubenSystemUIView must be positive in both branches. When it
            // is 0 or less, control falls through to the main-map check below, which rejects the
            // guild scene.
            if(FubenSystemUIView.guildId>0 && FubenSystemUIView.guildId == GameGlobal.Data.roleData.Faction)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您已经在当前场景中"));
                return;
            }
            else if (FubenSystemUIView.guildId > 0 && FubenSystemUIView.guildId != GameGlobal.Data.roleData.Faction)
            {
                ChangeMapMgr.Share.ChangeMapToGuild(GameGlobal.Data.roleData.Faction);
                // After the map change is requested, the guild view is popped so that it does not
                // stay open over the new scene.
                UISystem.Pop(UIType.GuildView, true);
                return;
            }
        }

        if (mapType != SceneUIClasses.MainMap)
        {
            HintMsgView.Hint(GameGlobal.GetLang("当前场景无法进入公会场景"));
            return;
        }
        ChangeMapMgr.Share.ChangeMapToGuild(GameGlobal.Data.roleData.Faction);
        UISystem.Pop(UIType.GuildView, true);
    }

    private void SendEditBulletin() //发送公告
    {
        GlobalMethod.PlayUISound("ui_4","ui");
        JudgeText();
    }

    private void CloseEditWin() //关闭编辑窗口
    {
        _editWin.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the role's guild post decides edit rights, looked up in the guild permission table,
    /// where Changenotice must equal 1. The field starts from the displayed bulletin, so an empty
    /// bulletin opens with the placeholder sentence already in it.
    /// </summary>
    private void OpenEditWin() //打开编辑窗口
    {
        GlobalMethod.PlayUISound("ui_6","ui");
        var config = DataTableManager.Get<ConfigGuild>().permissionDic[GameGlobal.Data.roleData.BHZhiWu];
        if (config.Changenotice != 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您无权修改公会公告"));
            return;
        }
        _editWin.gameObject.SetActive(true);
        _bulletinEditField.text = _guildBulletin.text;
        SetEditWinText();
    }

    /// <summary>
    /// Fills every label from PlayerInfo.MyGuildDetailData, so that data must be loaded before this
    /// is called.
    /// </summary>
    public void RefreshMainPage()
    {
        _guildName.text = PlayerInfo.MyGuildDetailData.BHName;
        _guileLeaderName.text = PlayerInfo.MyGuildDetailData.BZRoleName;
        _guildFightScore.text = PlayerInfo.MyGuildDetailData.totalcombatforce.ToString();

        // The building with id 1 sets the displayed guild level, and its level picks the member
        // cap. With no building list, level 0 and the level-0 cap are shown.
        if (PlayerInfo.MyGuildDetailData.Buildings != null)
        {
            for (var i = 0; i < PlayerInfo.MyGuildDetailData.Buildings.Count; i++)
            {
                if (PlayerInfo.MyGuildDetailData.Buildings[i].BuildingId == 1)
                {
                    _guildLevel.text = PlayerInfo.MyGuildDetailData.Buildings[i].BuildingLevel.ToString();

                    var MaxCount =
                        DataTableManager.Get<ConfigGuild>()
                            .GetMaxMemberBybuildLevel(PlayerInfo.MyGuildDetailData.Buildings[i].BuildingLevel);

                    _guildMemberCount.text = PlayerInfo.MyGuildDetailData.TotalNum + "/" + MaxCount;
                }
            }
        }
        else
        {
            _guildLevel.text = "0";

            var MaxCount1 = DataTableManager.Get<ConfigGuild>().GetMaxMemberBybuildLevel(0);

            var guildCount = PlayerInfo.MyGuildDetailData.TotalNum.ToString() + "/" + MaxCount1.ToString();

            _guildMemberCount.text = guildCount;
        }

        _guildLiveness.text = PlayerInfo.MyGuildDetailData.TotalDailyActive.ToString();
        _guildFund.text = PlayerInfo.MyGuildDetailData.TotalMoney.ToString();
        var maintainFund = GlobalMethod.GetGuildMaintainConsume(PlayerInfo.MyGuildDetailData.Buildings);

        // The maintenance cost turns red when the fund covers less than three payments. For
        // example, with a cost of 100, a fund of 250 shows red and a fund of 300 shows plain.
        if (PlayerInfo.MyGuildDetailData.TotalMoney < 3 * maintainFund)
        {
            _guildMaintainFund.text = "<color=#ed4343>" + maintainFund + "</color>";
        }
        else
        {
            _guildMaintainFund.text = maintainFund.ToString();
        }
        _guildID.text = PlayerInfo.MyGuildDetailData.BHID.ToString();
        // An empty bulletin is replaced by a localized placeholder sentence.
        _guildBulletin.text = PlayerInfo.MyGuildDetailData.BHBulletin != string.Empty
            ? PlayerInfo.MyGuildDetailData.BHBulletin
            : GameGlobal.GetLang("这个公会的会长很懒，什么都没有写！");
    }

    /// <summary>
    /// Also hides the edit window, so refreshing the bulletin closes any edit in progress.
    /// </summary>
    public void RefreshBulletin() //刷新公告
    {
        _guildBulletin.text = PlayerInfo.MyGuildDetailData.BHBulletin != string.Empty
            ? PlayerInfo.MyGuildDetailData.BHBulletin
            : GameGlobal.GetLang("这个公会的会长很懒，什么都没有写！");
        _editWin.gameObject.SetActive(false);
    }

    /// <summary>
    /// Submits the bulletin only after it passes the local blocked-word check, the byte limit and
    /// the asynchronous server word filter. A failure at any stage shows a hint and sends nothing.
    /// </summary>
    private void JudgeText()
    {
        //检查是否包含屏蔽词汇
        if (GlobalMethod.IncludeReplaceFilterFileds(_bulletinEditField.text))
        {
            HintMsgView.Hint(GameGlobal.GetLang("您输入的内容含有敏感词汇，请重新输入"));
            return;
        }
        if (LanguagesManager.JudeNameLengthByBytes(_bulletinEditField.text) > maxLength)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("您输入的公告超过了{0}字符，请重新输入"),maxLength));
            // Focus returns to the field so the player can shorten the text straight away.
            _bulletinEditField.Select();
            return;
        }

        WordsFilterManager.ExecWordsFilter(_bulletinEditField.text, (content, result) =>
        {
            // A positive ret means the filter call failed, and a positive is_dirty means the text
            // holds forbidden words. Either way the request is dropped.
            if (result.ret > 0)
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("与过滤词服务器通讯失败:{0}, {1}"), result.ret, result.msg));
                return;
            }
            else if (result.is_dirty > 0)
            {
                HintMsgView.Hint(GameGlobal.GetLang("公告不能包含国家规定禁止的词汇"));
                return;
            }

            // The filter's returned text replaces what the player typed. Then the characters ', |,
            // $, : and the full-width colon are stripped before the bulletin is sent with the
            // guild's id.
            _bulletinEditField.text = result.msg;
            _bulletinEditField.text = GlobalMethod.StringReplaceAll(_bulletinEditField.text, "'", string.Empty);
            _bulletinEditField.text = GlobalMethod.StringReplaceAll(_bulletinEditField.text, "|", string.Empty);
            _bulletinEditField.text = GlobalMethod.StringReplaceAll(_bulletinEditField.text, "$", string.Empty);
            _bulletinEditField.text = GlobalMethod.StringReplaceAll(_bulletinEditField.text, ":", string.Empty);
            _bulletinEditField.text = GlobalMethod.StringReplaceAll(_bulletinEditField.text, "：", string.Empty);

            GameNetworkManager.SpriteUpdateBangHuiBulletinMsg(PlayerInfo.MyGuildDetailData.BHID, _bulletinEditField.text);
        });
    }
}
