/*
 * Opens the PK settings in one of two page modes, carried by PKProtectContext. One page edits the
 * team, faction and green-name protection toggles plus a protection level; the other shows the
 * role's name-color state. OnEnter shows the matching child of PageMode and fills it from the
 * role's pkData. The int properties convert between 0/1 values and the toggles. Enter reads them
 * back, sends them through GameNetworkManager and closes the view. While the view is active, the
 * EVE_RefreshPkProtect event re-applies incoming PKData through the same properties.
 */
using System;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class PKProtectContext : BaseContext
{
    /// <summary>
    /// Stores the page mode in ViewType.Data; OnEnter casts it back to PkInfoPageMode, so the data
    /// must hold that enum.
    /// </summary>
    public PKProtectContext(PkInfoPageMode mode) : base(UIType.PKProtectView)
    {
        ViewType.Data = mode;
    }
}

/// <summary>
/// 屏蔽保护选项
/// </summary>
public class PKProtectView : BaseView
{
    #region 控制器组件
    [HideInInspector]
    public int TeamProtect
    {
        // Reading always samples the toggle, so ChangeClick sends what is on screen; the cached
        // field just mirrors it.
        get
        {
            teamProtect = team.isOn ? 1 : 0;
            return teamProtect;
        }
        set
        {
            // Looks up the toggle on demand if Awake has not cached it yet; only 1 turns it on,
            // any other value turns it off.
            teamProtect = value;
            if (null == team)
            {
                team = transform.Find("PageMode/PKSetting/MainPage/PKProtectItem/Toggle").GetComponent<Toggle>();
            }
            team.isOn = (value == 1) ? true : false;
        }
    }

    [HideInInspector]
    public int FactionProtect
    {
        get
        {
            factionProtect = faction.isOn ? 1 : 0;
            return factionProtect;
        }
        set
        {
            factionProtect = value;
            if (null == faction)
            {
                faction = transform.Find("PageMode/PKSetting/MainPage/PKProtectItem (1)/Toggle").GetComponent<Toggle>();
            }
            faction.isOn = (value == 1) ? true : false;
        }
    }

    [HideInInspector]
    public int GreenName
    {
        get
        {
            greenName = green.isOn ? 1 : 0;
            return greenName;
        }
        set
        {
            greenName = value;
            if (null == green)
            {
                green = transform.Find("PageMode/PKSetting/MainPage/PKProtectItem (2)/Toggle").GetComponent<Toggle>();
            }
            green.isOn = (value == 1) ? true : false;
        }
    }

    [HideInInspector]
    public int LevelProtect
    {
        get
        {
            // Zero means not yet loaded: the first read loads the saved level from the role's
            // pkData if a role exists, otherwise it returns 0.
            if (levelProtect == 0 && GameGlobal.IsRoleExist())
            {
                levelProtect = GameGlobal.Data.roleData.pkData.LevelProtect;
            }
            return levelProtect;
        }
        set
        {
            // Unlike the toggle setters, this writes to level without a lookup, so Awake must
            // already have run.
            levelProtect = value;
            level.text = value.ToString();
        }
    }

    public int NameState
    {
        set
        {
            nameState = value;
            if (txt_infoTile == null)
            {
                txt_infoTile = transform.Find("PageMode/PKInfo/Title").GetComponent<Text>();
            }
            // Value is used as an index into nameStates, so it must be 0 to 5 or indexing throws;
            // each entry is passed through GetLang before display.
            txt_infoTile.text = GameGlobal.GetLang(nameStates[value]);
        }
    }

    private int teamProtect = 0;
    private int factionProtect = 0;
    private int greenName = 0;
    private int levelProtect = 0;
    private Text txt_infoTile;
    private int nameState;
    private readonly string[] nameStates = new string[]
    {
        "您现在处于<color=#259815FF>深绿名</color>状态，击败您的玩家会增加3倍PK值",
        "您现在处于<color=#1DF26D>绿名</color>状态，击败您的玩家会增加2倍PK值",
        "您现在处于<color=#34C3FF>蓝名</color>状态，击败您的玩家会增加PK值",
        "您现在处于<color=#B74CEF>紫名</color>状态，击败您的玩家会增加PK值",
        "您现在处于<color=#ED4343>红名</color>状态，击败您的玩家不会增加PK值",
        "您现在处于<color=#7A6F59>灰名</color>状态，击败您的玩家不会增加PK值"
    };
    #endregion


    /// <summary>
    /// 页面模式
    /// </summary>
    private Transform pageMode;
    /// <summary>
    /// 同队选择
    /// </summary>
    private Toggle team;
    /// <summary>
    /// 同帮派选择
    /// </summary>
    private Toggle faction;
    /// <summary>
    /// 绿名选择
    /// </summary>
    private Toggle green;
    private Text level;
    /// <summary>
    /// 输入键盘
    /// </summary>
    private Button btn_input;
    /// <summary>
    /// 确认
    /// </summary>
    private Button btn_ensure;
    /// <summary>
    /// 关闭
    /// </summary>
    private Button btn_close;
    /// <summary>
    /// 等级保护界面;
    /// </summary>
    private NumberKeyboardUI keyBoard;
    /// <summary>
    /// Parent under which the number keyboard is created the first time it is needed.
    /// </summary>
    private Transform keyPanle;
    /// <summary>
    /// pk信息;
    /// </summary>
    private Transform pkinfo;

    void Awake()
    {
        pageMode = transform.Find("PageMode");
        level = transform.Find("PageMode/PKSetting/Level").GetComponent<Text>();
        btn_input = level.GetComponent<Button>();
        btn_ensure = transform.Find("PageMode/PKSetting/Enter").GetComponent<Button>();
        btn_close = transform.Find("Btn_Close").GetComponent<Button>();

        keyPanle = transform.Find("PageMode/PKSetting/NumPanle");
        pkinfo = transform.Find("PageMode/PKInfo/Scroll View/Viewport/Content");

        //复用的PKProtect布局的组件
        team = transform.Find("PageMode/PKSetting/MainPage/PKProtectItem/Toggle").GetComponent<Toggle>();
        faction = transform.Find("PageMode/PKSetting/MainPage/PKProtectItem (1)/Toggle").GetComponent<Toggle>();
        green = transform.Find("PageMode/PKSetting/MainPage/PKProtectItem (2)/Toggle").GetComponent<Toggle>();

        // Localizes the Text children found under this view.
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    public override void StartEx()
    {
        base.StartEx();
        // Subscribed against this gameObject in the UI group; Refresh ignores events while the
        // view is inactive.
        MonoEventManager.Subscribe<PKData>(gameObject, LogicEventName.EVE_RefreshPkProtect, LogicEventName.GROUP_UI, Refresh);
            btn_input.onClick.AddListener(CallBackNumPage);
            btn_ensure.onClick.AddListener(ChangeClick);

            EventTriggerListener.Get(btn_ensure.gameObject).onDown = (GameObject o) =>
            {
                GlobalMethod.PlayUISound("ui_8", "ui");
            };
            btn_close.onClick.AddListener(() =>
            {
                UISystem.Pop(UIType.PKProtectView);
            });
            EventTriggerListener.Get(btn_close.gameObject).onDown = (GameObject o) =>
            {
                GlobalMethod.PlayUISound("ui_8", "ui");
            };

            team.onValueChanged.AddListener((bool ison) =>
            {
                GlobalMethod.PlayUISound("ui_10", "ui");
          });

            faction.onValueChanged.AddListener((bool ison) =>
            {
                GlobalMethod.PlayUISound("ui_10", "ui");
            });

            green.onValueChanged.AddListener((bool ison) =>
            {
                GlobalMethod.PlayUISound("ui_10", "ui");
            });
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // The context's data must be a PkInfoPageMode; any other mode matches no case and leaves
        // the pages as they were.
        PkInfoPageMode mode = (PkInfoPageMode)context.ViewType.Data;
        //重置等级页面变量
        levelProtect = 0;
        switch (mode)
        {
            case PkInfoPageMode.PkSetting:
                SetPageState("PKSetting");
                SetPkSettingData();
                break;
            case PkInfoPageMode.PkInfo:
                SetPageState("PKInfo");
                SetPkInfo();
                break;
        }
    }
    private void Refresh(PKData pkData)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Pushes server values through the setters so the toggles and the level text follow them.
        TeamProtect = pkData.TeamProtect;
        FactionProtect = pkData.FactionProtect;
        GreenName = pkData.GreenNameProtect;
        LevelProtect = pkData.LevelProtect;
    }
    /// <summary>
    /// 设置页面状态
    /// </summary>
    /// <param name="childName">要显示的子页面名称</param>
    private void SetPageState(string childName)
    {
        // Shows only the PageMode child whose name equals childName; if no name matches, every
        // page is hidden.
        foreach (Transform item in pageMode)
        {
            if (childName == item.name)
            {
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }
    //设置pk界面数据
    private void SetPkSettingData()
    {
        if (GameGlobal.IsRoleExist())
        {
            PKData data = GameGlobal.Data.roleData.pkData;
            TeamProtect = data.TeamProtect;
            GreenName = data.GreenNameProtect;
            FactionProtect = data.FactionProtect;
            LevelProtect = data.LevelProtect;
        }
    }
    //设置pk信息数据
    private void SetPkInfo()
    {
        if (GameGlobal.IsRoleExist())
        {
            // Puts the info content back at x = 5 each time the info page opens.
            pkinfo.localPosition = new UnityEngine.Vector3(5f, 0, 0);
            NameState = GameGlobal.Data.roleData.pkData.NameColor;
        }
    }
    private void CallBackNumPage()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");

        // The keyboard is created once and reused on later clicks.
        if (keyBoard == null)
        {
            keyBoard = UIUtility.AddNumberKeyboard(keyPanle);
        }
        // Opens the keyboard bounded by PKModeManager's minimum and maximum level, starting from
        // the current LevelProtect; the chosen number goes through SetValueChange.
        keyBoard.OpenKeyboardByDefaultNum(PKModeManager.Instance.PKMinLevel, PKModeManager.Instance.PKMaxLevel,
            LevelProtect, (i) => { SetValueChange(i); }, level);
    }

    private void SetValueChange(int protectLevel)
    {
        // Clamps into the manager's range. With bounds 30..100, an input of 10 becomes 30 and 150
        // becomes 100; the setter then shows the result.
        if (protectLevel < PKModeManager.Instance.PKMinLevel)
        {
            protectLevel = PKModeManager.Instance.PKMinLevel;
        }
        else if (protectLevel > PKModeManager.Instance.PKMaxLevel)
        {
            protectLevel = PKModeManager.Instance.PKMaxLevel;
        }
        LevelProtect = protectLevel;
    }

    private void ChangeClick()
    {
        // Sends the four current values, refreshes the attack icon and closes the view, without
        // waiting for a reply.
        GameNetworkManager.SpritePkModeChange(TeamProtect, FactionProtect, GreenName, LevelProtect);
        GlobalMethod.RefreshAttackIcon();
        UISystem.Pop(UIType.PKProtectView);
    }
}
