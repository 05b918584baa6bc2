/*
 * Shows the recruitment pop-up for the current team-work target. On enable it fills the target's
 * name and level range from config and shows the world and guild buttons unless SendLimit rules
 * one out. Input is capped at 60 units as measured by LanguagesManager, with a live counter, and
 * either send button posts a prefixed message to that chat before closing the panel and its
 * parent.
 */
using TeldeRiaBaseLogic = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using JalraNia.TeldeRiaEngine;
using UnityEngine;
using UnityEngine.UI;

public class TeamWorkRecruit : MonoBehaviour
{
    private Button BtnClose;
    private Text TxtDescribe;
    private Text TxtCount;
    private Button BtnWorld;
    private Button BtnGuild;
    private InputField input;

    /// <summary>
    /// Limit in the units returned by JudeNameLengthByBytes, used by both the input filter and the
    /// counter.
    /// </summary>
    private int maxLength = 60;

    /// <summary>
    /// Fallback message sent when the input is empty.
    /// </summary>
    string strContent = GameGlobal.GetLang("来不及解释了，快上车，你懂的！");

    void Awake()
    {
        BtnClose = transform.Find("BtnClose").GetComponent<Button>();
        TxtDescribe = transform.Find("TxtDescribe").GetComponent<Text>();
        TxtCount = transform.Find("TxtCount").GetComponent<Text>();
        BtnWorld = transform.Find("BtnWorld").GetComponent<Button>();
        BtnGuild = transform.Find("BtnGuild").GetComponent<Button>();

        input = transform.Find("InputField").GetComponent<InputField>();
        // Zero turns off InputField's own character limit, so the byte-based onValidateInput
        // filter is the only cap.
        input.characterLimit = 0;
        TxtCount.text = string.Format(GameGlobal.GetLang("内容最多{0}个字符，还剩{1}个字符"), maxLength, GlobalMethod.ChangeStrColor(maxLength, "ff0000"));
    }

    public void OnEnable()
    {
        TeamworkData infoData = TeamWorkManager.GetTeamWorkInfo();
        // Without team info the panel keeps whatever text and button states it showed last.
        if (infoData == null)
        {
            return;
        }
        TeamButtonData data = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByTypeId(infoData.TeamWorkTarget);
        if (data != null)
        {
            TxtDescribe.text = GameGlobal.GetLang(string.Format("{0} {1}级-{2}级", data.Name, data.MinLevel, data.MaxLevel));
            // SendLimit 2 hides the guild button and 1 hides the world button; any other value
            // shows both.
            BtnGuild.gameObject.SetActive(!(data.SendLimit == 2));
            BtnWorld.gameObject.SetActive(!(data.SendLimit == 1));
        }
        // After the first enable, clearing the text fires onValueChanged, which resets the counter
        // to the full limit.
        input.text = string.Empty;
    }

    void Start()
    {
        BtnClose.onClick.AddListener(OnBtnCloseHandle);
        BtnWorld.onClick.AddListener(OnBtnWorldHandle);
        BtnGuild.onClick.AddListener(OnBtnGuildHandle);

        input.onValueChanged.AddListener(OnValueChange);
        input.onValidateInput += delegate (string text, int charIndex, char addedChar)
        {
            // Returning '\0' rejects the typed character, so a key that would push the measured
            // length past 60 is dropped.
            return LanguagesManager.JudeNameLengthByBytes(text + addedChar) <= maxLength ? addedChar : '\0';
        };
    }

    void OnValueChange(string s)
    {
        // Remaining units, e.g. text measuring 24 leaves 36, shown in red.
        int length = maxLength - LanguagesManager.JudeNameLengthByBytes(s);
        TxtCount.text = string.Format(GameGlobal.GetLang("内容最多{0}个字符，还剩{1}个字符"), maxLength, GlobalMethod.ChangeStrColor(length, "ff0000"));
    }

    private void OnBtnCloseHandle()
    {
        GlobalMethod.PlayUISound("ui_8");
        transform.gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(false);
    }

    private void OnBtnWorldHandle()
    {
        GlobalMethod.PlayUISound("ui_5");

        string pre = string.Format(GameGlobal.GetLang("{0}{1}的团队正在招募："), TxtDescribe.text, GameGlobal.Data.roleData.RoleName);
        // Both send buttons share this rule: an empty input sends strContent after the team
        // description and the player's name.
        string content = input.text != string.Empty ? input.text : strContent;
        GlobalMethod.SendMsgTeamInfo(pre + content, null,
             TeldeRiaBaseLogic.ChatType.TeamWorkCallPlayer);

        OnBtnCloseHandle();
    }

    private void OnBtnGuildHandle()
    {
        GlobalMethod.PlayUISound("ui_5");

        string pre = string.Format(GameGlobal.GetLang("{0}{1}的团队正在招募："), TxtDescribe.text, GameGlobal.Data.roleData.RoleName);
        string content = input.text != string.Empty ? input.text : strContent;
        GlobalMethod.SendMsgGuildInfo(pre + content, null,
            TeldeRiaBaseLogic.ChatType.TeamWorkCallPlayer);

        OnBtnCloseHandle();
    }
}
