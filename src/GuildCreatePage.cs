/*
 * Runs the guild creation page: it shows the entry requirements, trims the typed name to the
 * allowed length and validates it before sending a create request. Requirements come from the
 * ZhanMengNeed system parameter, split on '|' and read as level, gold cost and token goods ID.
 * RefreshCreatePage must be called to fill the condition texts. The openGuildListFromCreate
 * callback must be assigned before the close or other-guild buttons are used, since both invoke
 * it.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GuildCreatePage : MonoBehaviour
{
    public delegate void OpenGuildListFromCreate();

    private Button btn_closeCreatePage;
    private Button btn_createGuild;
    private Button btn_otherGuild;

    private Text _Condition1;
    private Text _Condition2;
    private Text _Condition3;
    private Text _Condition4;
    private Text _Condition5;

    private Toggle _autoAgree;
    private InputField _guildNameInput;
    public OpenGuildListFromCreate openGuildListFromCreate;

    private bool inited = false;
    /// <summary>
    /// Maximum name length as measured by JudeNameLengthByBytes; it is shared by the edit-end trim
    /// and the create check.
    /// </summary>
    private int length = 14;
    void Awake()
    {
        GetCreatePageComponents();
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    private void GetCreatePageComponents()
    {
        // Closing hides this page and then hands control back through the callback.
        transform.Find("btn_closeCreat").GetComponent<Button>().onClick.AddListener(() => { this.gameObject.SetActive(false); openGuildListFromCreate(); });
        EventTriggerListener.Get(transform.Find("btn_closeCreat").GetComponent<Button>().gameObject).onDown = (g) => { GlobalMethod.PlayUISound("ui_8", "ui"); };
        btn_createGuild = transform.Find("Btn_CreateGuild").GetComponent<Button>();
        btn_otherGuild = transform.Find("Btn_OtherGuild").GetComponent<Button>();
        _Condition1 = transform.Find("Conditions/Condition_1/Condition_Text").GetComponent<Text>();
        _Condition2 = transform.Find("Conditions/Condition_2/Condition_Text").GetComponent<Text>();
        _Condition3 = transform.Find("Conditions/Condition_3/Condition_Text").GetComponent<Text>();
        _Condition4 = transform.Find("Conditions/Condition_4/Condition_Text").GetComponent<Text>();
        _Condition5 = transform.Find("Conditions/Condition_5/Condition_Text").GetComponent<Text>();
        _autoAgree = transform.Find("AutoAgree").GetComponent<Toggle>();
        _guildNameInput = transform.Find("GuildNameInputField").GetComponent<InputField>();

        _guildNameInput.onEndEdit.AddListener(CheckInputLength);
        btn_createGuild.onClick.AddListener(SendCreateGuild);
        btn_otherGuild.onClick.AddListener(() => { 
            GlobalMethod.PlayUISound("ui_5", "ui");
            openGuildListFromCreate(); 
        });
    }
    /// <summary>
    /// 输入工会名字检测
    /// </summary>
    private void CheckInputLength(string s)
    {
        string old = s;
        // Drops characters from the end until the measured length fits. For example, a name
        // measuring 16 loses trailing characters until it measures 14 or less; the field and hint
        // are updated only if something was removed.
        while (LanguagesManager.JudeNameLengthByBytes(s) > length)
        {
            s = s.Substring(0, s.Length - 1);
        }
        if (old != s)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("公会名称不得超过{0}个字符"), length));
            _guildNameInput.text = s;
        }
    }
    /// <summary>
    /// 检查工会输入数据
    /// </summary>
    private void SendCreateGuild()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        int strLength = LanguagesManager.JudeNameLengthByBytes(_guildNameInput.text);
        int min = 4;
        int max = 14;

        // The 4 to 14 range is checked on the raw text, before CheckGuildInfo strips characters.
        if (strLength > max || strLength < min)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("公会名字长度在{0}~{1}个字或字符"), min, max));
        }
        else
        {
            if (CheckGuildInfo())
            {
                string guildName = _guildNameInput.text;
                string guildNotice = string.Empty;
                int isAgree;
                // The flag sent is the inverse of the toggle: auto-agree on sends 0 and off sends
                // 1.
                if (_autoAgree.isOn)
                {
                    isAgree = 0;
                }
                else
                {
                    isAgree = 1;
                }
                // The notice is always sent empty.
                GameNetworkManager.SpriteCreateBangHui(guildName, guildNotice, isAgree);
            }
        }
    }
    /// <summary>
    /// 判断公会输入有效
    /// </summary>
    /// <returns></returns>
    private bool CheckGuildInfo()
    {
        // The cleaned name is written back into the field, so the player sees which characters
        // were removed and the request uses the same text.
        _guildNameInput.text = _guildNameInput.text.Trim();
        _guildNameInput.text = GlobalMethod.StringReplaceAll(_guildNameInput.text, "'", string.Empty);
        _guildNameInput.text = GlobalMethod.StringReplaceAll(_guildNameInput.text, "|", string.Empty);
        _guildNameInput.text = GlobalMethod.StringReplaceAll(_guildNameInput.text, "$", string.Empty);
        _guildNameInput.text = GlobalMethod.StringReplaceAll(_guildNameInput.text, ":", string.Empty);
        _guildNameInput.text = GlobalMethod.StringReplaceAll(_guildNameInput.text, "：", string.Empty);

        if (string.IsNullOrEmpty(_guildNameInput.text))
        {
            HintMsgView.Hint(GameGlobal.GetLang("请输入公会名字"));
            return false;
        }
        if (LanguagesManager.JudeNameLengthByBytes(_guildNameInput.text) > length)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("公会名称不得超过{0}个字符"), length));
            return false;
        }
        string temp = GameGlobal.GetSystemParamByName("ZhanMengNeed");
        // The first '|'-separated field is the required level.
        string[] tempStr = temp.Split(new char[1] { '|' });
        RoleData rd = GameGlobal.Data.CurrentSession.roleData;
        // Each ChangeLifeCount counts as 100 levels; for example, level 80 with 1 change gives
        // 180, which is compared with the requirement.
        if (rd.Level + rd.ChangeLifeCount * 100 < int.Parse(tempStr[0]))
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("需要{0}级才能创建公会"), tempStr[0]));
            return false;
        }
        return true;
    }
    /// <summary>
    /// 刷新显示
    /// </summary>
    public void RefreshCreatePage()
    {
        _autoAgree.isOn = false;
        string temp = GameGlobal.GetSystemParamByName("ZhanMengNeed");
        string[] tempStr = temp.Split(new char[1] { '|' });

        // Each requirement is drawn red when the player falls short and white otherwise. The gold
        // check compares against Money2, and the level check against Level alone.
        string moneyStr = int.Parse(tempStr[1]) > PlayerInfo.GetLong(PlayerInfo.Type.Money2) ? string.Format("<color=#ed4343ff>{0}</color>", tempStr[1]) : string.Format("<color=#FFFFFFFF>{0}</color>", tempStr[1]);
        string moneyFormat = GameGlobal.GetLang("需要<color=#FFFFFF>{0}</color>金币");
        _Condition1.GetComponent<Text>().text = string.Format(moneyFormat, moneyStr);

        string lvStr = int.Parse(tempStr[0]) > GameGlobal.Data.roleData.Level ? string.Format("<color=#ed4343ff>{0}</color>", tempStr[0]) : string.Format("<color=#FFFFFFFF>{0}</color>", tempStr[0]);
        string levelFormat = GameGlobal.GetLang("确认自己的等级在<color=#FFFFFF>【{0}级】</color>以上");
        _Condition2.GetComponent<Text>().text = string.Format(levelFormat, lvStr);

        _Condition3.GetComponent<Text>().text = GameGlobal.GetLang("输入一个喜欢的公会名称");
        string tokenFormat = GameGlobal.GetLang("需求公会信物【{0}】");
        _Condition4.GetComponent<Text>().text = string.Format(tokenFormat, GlobalMethod.GetGoodsNameByID(int.Parse(tempStr[2])));
        _Condition5.GetComponent<Text>().text = GameGlobal.GetLang("点击创建公会按钮");

        // The emblem effect is refreshed half a second after the first refresh; inited then stops
        // later refreshes from starting it again.
        if (!inited)
        {
            StartCoroutine("ShowGuildIcon");
        }
    }

    IEnumerator ShowGuildIcon()
    {
        yield return new WaitForSeconds(0.5f);
        // Looked up by name, so the page needs a child named Effect_gonghuihuizhang_1 with a
        // UIEffectOrder component.
        transform.Find("Effect_gonghuihuizhang_1").GetComponent<UIEffectOrder>().Refresh();
        inited = true;
    }


}
