/*
 * Shows a "one-click shout" popup that posts a team recruitment message to the team or guild chat.
 * The context carries a string "display text,button name": OnEnter shows the first part as the
 * title and uses the second to look up SendLimit, which chooses the visible send buttons. Input is
 * capped at 60 by LanguagesManager's byte-length measure in onValidateInput, and the counter text
 * updates on every change. Sending prefixes the team text and role name to the typed text, or to
 * the default slogan when the field is empty.
 */
using UnityEngine;
using UIFramework;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using UnityEngine.UI;

/// <summary>
/// 队伍宣传界面上下文信息
/// </summary>
public class TeamPropagandaViewContext : BaseContext
{
	/// <summary>
	/// The string must contain a comma, because OnEnter reads the part after it as a button name.
	/// </summary>
	public TeamPropagandaViewContext(string teamType) : base(UIType.TeamPropagandaView)
	{
		ViewType.Data = teamType;
	}
}

public class TeamPropagandaView : BaseView
{
    /// <summary>
    /// 队伍类型文本的文本
    /// </summary>
    private Text title2;
    /// <summary>
    /// 字数
    /// </summary>
    private Text count;
    /// <summary>
    /// 发送世界
    /// </summary>
    private Button btn_SendWorld;
    /// <summary>
    /// 发送工会
    /// </summary>
    private Button btn_SendGuild;
    /// <summary>
    /// 信息填写
    /// </summary>
    private InputField input;
    /// <summary>
    /// 队伍信息
    /// </summary>
    private string TeamInfo;

    // Use this for initialization
    private void Awake()
    {
        transform.Find("Title").GetComponent<Text>().text = GameGlobal.GetLang("一键喊话");
        transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop();
        });
        transform.Find("Btns/BtnSendWorld/Text").GetComponent<Text>().text = GameGlobal.GetLang("发送队伍频道");
        transform.Find("Btns/BtnSendGuild/Text").GetComponent<Text>().text = GameGlobal.GetLang("发送公会频道");

        btn_SendWorld = transform.Find("Btns/BtnSendWorld").GetComponent<Button>();
        btn_SendGuild = transform.Find("Btns/BtnSendGuild").GetComponent<Button>();
        btn_SendWorld.onClick.AddListener(SendMsgTeam);
        btn_SendGuild.onClick.AddListener(SendMsgGuild);

        title2 = transform.Find("Title2").GetComponent<Text>();
        count = transform.Find("Count").GetComponent<Text>();
        input = transform.Find("InputField").GetComponent<InputField>();

        // characterLimit 0 turns off the built-in count; the 60 limit is enforced only by the
        // validator below, which measures with JudeNameLengthByBytes.
        int maxLength = 60;
        input.characterLimit = 0;
        count.text = string.Format(GameGlobal.GetLang("内容最多{0}个字符，还剩{1}个字符"), maxLength, GlobalMethod.ChangeStrColor(maxLength, "ff0000"));
        input.onValueChanged.AddListener(OnValueChange);

        input.onValidateInput += delegate (string text, int charIndex, char addedChar)
        {
            // Returning '\0' rejects the typed character; the check measures the current text with
            // the new character appended at the end.
            return LanguagesManager.JudeNameLengthByBytes(text + addedChar) <= maxLength ? addedChar : '\0';
        };
        // The default slogan is looked up again on each Awake, replacing the value set by the
        // static initialiser.
        content = GameGlobal.GetLang("来不及解释了，快上车，你懂的！");
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // arr[0] becomes TeamInfo, used as the title and message prefix; arr[1] names the button
        // entry.
        string[] arr = ((string)UItype.Data).Split(',');
        TeamInfo = arr[0];
        title2.text = TeamInfo;
        TeamButtonData data = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByName(arr[1]);
        if (data != null)
        {
            // SendLimit 0 shows both buttons, 1 only the guild button, 2 only the team button;
            // other values just log, and a missing entry leaves both buttons as they were.
            switch (data.SendLimit)
            {
                case 0:
                    btn_SendGuild.gameObject.SetActive(true);
                    btn_SendWorld.gameObject.SetActive(true);
                    break;
                case 1:
                    btn_SendGuild.gameObject.SetActive(true);
                    btn_SendWorld.gameObject.SetActive(false);
                    break;
                case 2:
                    btn_SendGuild.gameObject.SetActive(false);
                    btn_SendWorld.gameObject.SetActive(true);
                    break;
                default:
                    NKDebugTool.LogError("Config Value Is Error");
                    break;
            }
        }

        // The field is cleared on every entry, so an unsent message does not carry over.
        input.text = string.Empty;
    }

    /// <summary>
    /// 输入框改变
    /// </summary>
    /// <param name="s"></param>
    private void OnValueChange(string s)
    {
        int maxLength = 60;
        // Remaining count by byte-length measure. Example: text measuring 20 leaves 40.
        int surplus = maxLength - LanguagesManager.JudeNameLengthByBytes(s);
        count.text = string.Format(GameGlobal.GetLang("内容最多{0}个字符，还剩{1}个字符"), maxLength, GlobalMethod.ChangeStrColor(surplus, "ff0000"));
    }

    #region // 发送消息

    private static long l_teamCallTime = 0;
    /// <summary>
    /// 发送信息工会
    /// </summary>
    private void SendMsgGuild()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        string name = GameGlobal.Data.roleData.RoleName;
        string msg = string.Format(GameGlobal.GetLang("{0}{1}的队伍正在招募："), TeamInfo, name);
        // An empty field sends the default slogan after the recruitment prefix.
        string context = input.text != string.Empty ? input.text : content;

        GlobalMethod.SendMsgGuildInfo(msg + context, UIType.TeamPropagandaView, JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType.TeamCallPlayer);
    }

    private static long l_LeagueCallTime = 0;
    /// <summary>
    /// 发送信息队伍
    /// </summary>
    private void SendMsgTeam()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        string name = GameGlobal.Data.roleData.RoleName;
        string msg = string.Format(GameGlobal.GetLang("{0}{1}的队伍正在招募："), TeamInfo, name);
        string context = input.text != string.Empty ? input.text : content;

        // The button named BtnSendWorld posts to the team channel through SendMsgTeamInfo; both
        // send paths use ChatType.TeamCallPlayer.
        GlobalMethod.SendMsgTeamInfo(msg + context, UIType.TeamPropagandaView, JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType.TeamCallPlayer);
    }

    private static string content = GameGlobal.GetLang("来不及解释了，快上车，你懂的！");

    #endregion
}
