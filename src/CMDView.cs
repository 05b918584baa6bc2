/*
 * Drives an in-game command panel. A dropdown picks one of fourteen preset commands, and the type
 * setter relabels and prefills a pool of input fields for it. The send button formats those fields
 * into a text line sent through GameNetworkManager.SendChat, or creates a role directly. A second
 * section sends a raw numeric command id with optional content through GameNetworkManager.SendCMD.
 * Awake must run before Start, because Start and the setter use the child references Awake looks
 * up by path; the panel starts hidden, and F8 toggles it only inside the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class CMDView : MonoBehaviour
{
    Transform panel;
    Dropdown dropDown;
    Button sendButton;
    Transform inputs;
    Toggle agentToggle;
    Toggle testToggle; //测试角色属性面板，用于监控角色属性

    GameObject testPage;

    enum Type
    {
        AddItem,
        Money1,
        Money2,
        Money3,
        Money4,
        AddExp,
        AddLevel,
        MainTask,
        AddShituzhi,
        AddIntegral,
        ChangeMap,
        YTL,
        ADDMONENG,
        CREATEROLE
    }

    /// <summary>
    /// Backing field for type; OnSend reads it through type, so its switch matches the fields the
    /// setter laid out.
    /// </summary>
    Type mType;

    bool isOpen;

    /// <summary>
    /// Command prefix written by the type setter and placed first in every formatted line;
    /// CREATEROLE does not assign it, and OnSend returns before using it in that case.
    /// </summary>
    string cmd = string.Empty;

    Button BtnSend;
    InputField inputCmdID;
    InputField inputCMDContent;
    Toggle ToggleIsWithRoleID;
    Toggle ToggleWithouContent;

    /// <summary>
    /// Filled on the first type assignment with the InputField of every child of inputs, in
    /// hierarchy order; position i is the field that the setter and OnSend both treat as argument
    /// i.
    /// </summary>
    System.Collections.Generic.List<InputField> inputList = new System.Collections.Generic.List<InputField>();

    /// <summary>
    /// Static, so it is shared by every CMDView; OnSend fills it from PlayerInfo the first time it
    /// is empty and keeps that name for all later sends.
    /// </summary>
    public static string roleName = string.Empty;

    Type type
    {
        get
        {
            return mType;
        }
        set
        {
            mType = value;
            // The Count check makes the child scan run only once. The AddItem case writes indices
            // 0 to 6, so Inputs needs at least seven children with an InputField or that
            // assignment throws.
            if (inputList.Count == 0)
            {
                foreach (Transform trans in inputs)
                {
                    inputList.Add(trans.GetComponent<InputField>());
                }
            }

            switch (value)
            {
                case Type.AddItem:
                    cmd = "-addid";
                    // Seven titles make seven fields visible; the defaults below become the
                    // argument values OnSend reads unless the user edits them.
                    RefreshInputInfo(new string[] {"物品ID", "数量(1~99)", "绑定(0/1)", "级别(0~10)" ,
                        "追加", "幸运", "卓越"});
                    inputList[0].text = "50014";
                    inputList[1].text = "1";
                    inputList[2].text = "0";
                    inputList[3].text = "0";
                    inputList[4].text = "0";
                    inputList[5].text = "0";
                    inputList[6].text = "0";
                    break;
                case Type.Money1:
                    cmd = "-addyl";
                    RefreshInputInfo(new string[] { "数量" });
                    inputList[0].text = "100000";
                    break;
                case Type.Money2:
                    cmd = "-addmoney";
                    RefreshInputInfo(new string[] { "数量" });
                    inputList[0].text = "100000";
                    break;
                case Type.Money3:
                    cmd = "-addgold";
                    RefreshInputInfo(new string[] { "数量" });
                    inputList[0].text = "100000";
                    break;
                case Type.Money4:
                    cmd = "-adddj";
                    RefreshInputInfo(new string[] { "数量" });
                    inputList[0].text = "100000";
                    break;
                case Type.AddExp:
                    cmd = "-addexp";
                    RefreshInputInfo(new string[] { "数量" });
                    inputList[0].text = "100000";
                    break;
                case Type.AddLevel:
                    cmd = "-setlev";
                    RefreshInputInfo(new string[] { "等级", "转生次数" });
                    inputList[0].text = "100";
                    inputList[1].text = "0";
                    break;
                case Type.MainTask:
                    cmd = "-setmaintask";
                    RefreshInputInfo(new string[] {"任务ID" });
                    inputList[0].text = "1000";
                    break;
                case Type.AddShituzhi:
                    cmd = "-shituzhi";
                    RefreshInputInfo(new string[] {"数量" });
                    inputList[0].text = "100000";
                    break;
                case Type.AddIntegral:
                    cmd = "-jingjichangjifen";
                    RefreshInputInfo(new string[] {"数量" });
                    inputList[0].text = "100000";
                    break;
                case Type.ChangeMap:
                    cmd = "-moveto";
                    RefreshInputInfo(new string[] { "地图ID", "X坐标", "Y坐标" });
                    inputList[0].text = "100000";
                    inputList[1].text = "0";
                    inputList[2].text = "0";
                    break;
                case Type.YTL:
                    cmd = "-finishtask";
                    // An empty title array hides every field, since RefreshInputInfo shows only
                    // the first titles.Length entries.
                    RefreshInputInfo(new string[] { });
                    break;
                case Type.ADDMONENG:
                    cmd = "-addmoneng";
                    // Only the label is set here; the field keeps whatever text it held for the
                    // previous command.
                    RefreshInputInfo(new string[] { "修为数量" });
                    
                    break;
                case Type.CREATEROLE:
                    // No prefix is assigned because OnSend sends this case through
                    // GameNetworkManager.CreateRole rather than as a text command.
                    RefreshInputInfo(new string[] { "角色性别（0/1）", "角色id（0/1）", "名字" });
                    inputList[0].text = "1";
                    inputList[1].text = "3";
                    inputList[2].text = "role000";
                    
                    break;
                default:
                    break;
            }
        }
    }

    public bool IsOpen
    {
        get { return isOpen; }
        set
        {
            isOpen = value;
            // Only the CMD child is switched, so this component's own object stays active and
            // Update keeps polling the toggle key while the panel is hidden.
            panel.gameObject.SetActive(value);
        }
    }

    void Awake()
    {
      
        // Every lookup below uses a fixed hierarchy path; a renamed or missing child makes Find
        // return null and the GetComponent call after it throw.
        panel = transform.Find("CMD");

        dropDown = panel.Find("Dropdown").GetComponent<Dropdown>();

        sendButton = panel.Find("Button").GetComponent<Button>();

        inputs = panel.Find("Inputs");

        agentToggle = panel.Find("AgentTitleToggle/Toggle").GetComponent<Toggle>();

        testToggle = panel.Find("TestValueToggle/Toggle").GetComponent<Toggle>();

        testPage = transform.Find("CMD/Page/TestValue").gameObject;

        BtnSend = transform.Find("CMD/CMDContent/BtnSend").GetComponent<Button>();

        inputCmdID = transform.Find("CMD/CMDContent/InputFieldCMDID").GetComponent<InputField>();

        inputCMDContent = transform.Find("CMD/CMDContent/InputFieldCMDContent").GetComponent<InputField>();

        ToggleIsWithRoleID = transform.Find("CMD/CMDContent/ToggleIsWithRoleID").GetComponent<Toggle>();

        ToggleWithouContent = transform.Find("CMD/CMDContent/ToggleWithouContent").GetComponent<Toggle>();

        BtnSend.onClick.AddListener(()=>
        {
            // Both checks always run, so each invalid field gets its own PlayButtonUp call. The id
            // must parse as an int, and empty content is accepted only when ToggleWithouContent is
            // on.
            int cmdId = -1;
            bool isCanSend = true;
            if (!int.TryParse(inputCmdID.text, out cmdId))
            {
                GlobalMethod.PlayButtonUp(inputCmdID.transform);
                isCanSend = false;
            }
            if (string.IsNullOrEmpty(inputCMDContent.text) && !ToggleWithouContent.isOn)
            {
                GlobalMethod.PlayButtonUp(inputCMDContent.transform);
                isCanSend = false;
            }
            if(isCanSend)
            {
                GameNetworkManager.SendCMD(cmdId, inputCMDContent.text, ToggleIsWithRoleID.isOn, ToggleWithouContent.isOn);
            }
        });
    }

    // Use this for initialization
    void Start()
    {
        IsOpen = false;

        // Options are added in the same order as the Type enum, because the change listener casts
        // the selected index straight to Type.
        dropDown.ClearOptions();

        dropDown.AddOptions(GetOptionsName());

        dropDown.onValueChanged.AddListener((index) =>
        {
            type = (Type)index;
        });

        dropDown.transform.Find("Title").GetComponent<Text>().text = "命令类型";

        sendButton.onClick.AddListener(() =>
        {
            OnSend();
        });

        agentToggle.isOn = false;

        agentToggle.onValueChanged.AddListener((b) =>
        {
            OnAgentTest(b);
        });

        testToggle.isOn = false;

        testToggle.onValueChanged.AddListener(OnValueTest);

        // Assigning AddItem last runs the setter once, filling inputList and labelling the fields
        // before any dropdown change has fired.
        type = Type.AddItem;
    }

    // Update is called once per frame
    void Update()
    {
        // The Application.isEditor test keeps F8 from opening the panel in a player build.
        if (Input.GetKeyDown(KeyCode.F8) && Application.isEditor)
        {
            IsOpen = !IsOpen;
        }
    }

    /// <summary>
    /// Shows field i titled titles[i] for each title, hides every field past titles.Length, and
    /// ignores titles beyond the field count; each field needs a child named Title holding a Text.
    /// </summary>
    public void RefreshInputInfo(string[] titles)
    {
        for (int i = 0; i < inputList.Count; ++i)
        {
            if (i < titles.Length)
            {
                inputList[i].gameObject.SetActive(true);
                inputList[i].transform.Find("Title").GetComponent<Text>().text = titles[i];
            }
            else
            {
                inputList[i].gameObject.SetActive(false);
            }
        }
    }

    void OnAgentTest(bool b)
    {
        // Reaches the Agent component through WorldSystem's PlayerSelf, so a spawned local player
        // carrying that component must exist.
        TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<TeldeRia.Client.GameObjects.Agent>().AgentBool = b;

    }

    void OnValueTest(bool b)
    {
        testPage.gameObject.SetActive(b);
    }

    void OnSend()
    {
        if (roleName == string.Empty)
        {
            roleName = PlayerInfo.GetStr(PlayerInfo.Type.Name);
        }

        string content = string.Empty;

        // With the AddItem defaults and a cached name of Hero, content becomes "-addid Hero 50014
        // 1 0 0 0 0 0".
        switch (type)
        {
            case Type.AddItem:

                content = string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}", cmd, roleName, inputList[0].text, inputList[1].text,
                    inputList[2].text, inputList[3].text, inputList[4].text, inputList[5].text, inputList[6].text);
                break;
            case Type.Money1:
            case Type.Money2:
            case Type.Money3:
            case Type.Money4:
            case Type.AddExp:
            case Type.MainTask:
            case Type.AddShituzhi:
            case Type.AddIntegral:
                // These commands take the role name and one value, for example "-addexp Hero
                // 100000".
                content = string.Format("{0} {1} {2}", cmd, roleName, inputList[0].text);
                break;
            case Type.AddLevel:
                content = string.Format("{0} {1} {2} {3}", cmd, roleName, inputList[0].text, inputList[1].text);
                break;
            case Type.ChangeMap:
                // Unlike the other commands, the map move leaves out the role name and sends only
                // prefix, map id and the two coordinates.
                content = string.Format("{0} {1} {2} {3}", cmd, inputList[0].text, inputList[1].text, inputList[2].text);
                break;
            case Type.YTL:
                content = string.Format("{0} {1}", cmd, roleName);
                break;
            case Type.ADDMONENG:
                content = string.Format("{0} {1}", cmd, inputList[0].text);
                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("修为生效需要退回选角界面重新登陆"));
                break;
            case Type.CREATEROLE:
                // int.Parse throws on non-numeric sex or id text. The trimmed name gets "$NK"
                // appended, and the return skips the SendChat call below.
                GameNetworkManager.CreateRole(int.Parse(inputList[0].text), int.Parse(inputList[1].text),
                TeldeRia.Util.StringUtils.StringTrim(inputList[2].text) + "$" + "NK", TeldeRia.Common.Data.GameGlobal.Data.GameServerID, string.Empty, -1);
                return;
            default:
                break;
        }

        // Every text command goes out as a chat message from the formatted local role name, with 1
        // as the first argument.
        GameNetworkManager.SendChat(1, TeldeRia.Common.Data.GameGlobal.FormatRoleName(TeldeRia.Common.Data.GameGlobal.Data.roleData), string.Empty, content, JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType.TextOrSymbol, 0, 0);
    }

    /// <summary>
    /// Option positions double as Type values. Adding a command needs an enum member, a setter
    /// case, an OnSend case and a name here, all at the same position.
    /// </summary>
    System.Collections.Generic.List<string> GetOptionsName()
    {
        System.Collections.Generic.List<string> ret = new System.Collections.Generic.List<string>();

        ret.Add("加道具");
        ret.Add("加货币 1");
        ret.Add("加货币 2");
        ret.Add("加货币 3");
        ret.Add("加货币 4");
        ret.Add("加经验");
        ret.Add("加等级");
        ret.Add("主线任务跳过");
        ret.Add("加师徒值");
        ret.Add("加职业挑战积分");
        ret.Add("地图跳转");
        ret.Add("恶魔试炼任务完成(必须在副本里)");
        ret.Add("增加修为");
        ret.Add("创建角色");

        return ret;
    }
}
