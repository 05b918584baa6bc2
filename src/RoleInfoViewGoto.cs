/*
 * Shows a popup with a localized description and one jump button for each id in a
 * NodeFightingView's GotoType list. OnEnter clones the hidden "ButtonCell" template under "Btns"
 * once per id. Each button calls BtnCallBack, which clears the popup and checks through
 * SystemOpenManager that the target system is unlocked. It then either pushes that system's view
 * or shows an unlock hint built by SetSystemOpenHint, and finally pops this popup. Awake, the Mask
 * close and every jump all destroy the cloned buttons, so buttons from an earlier entry never
 * build up.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

public class RoleInfoViewGotoContext : UIFramework.BaseContext { 
    public RoleInfoViewGotoContext(object Data) : base(UIFramework.UIType.RoleInfoViewGoto) { 
        // The payload may be null; the view's OnEnter returns early on null data and otherwise
        // casts it to NodeFightingView.
        ViewType.Data = Data;
    }
}

public class RoleInfoViewGoto : UIFramework.BaseView
{
    public Button closeBtn;          //!<--关闭窗口按钮
    /// <summary>
    /// Hidden except while a payload is being shown; it holds the Text that OnEnter fills.
    /// </summary>
    private GameObject descGameobjet;      //!<--描述内容
    /// <summary>
    /// Container for the cloned buttons; it is emptied in Awake, on Mask close and before any jump.
    /// </summary>
    private Transform parent;             //!<--parent

    /// <summary>
    /// 跳转按钮类型
    /// </summary>
    private enum GotoType
    {
        /// <summary>
        /// These are the ids carried in data.GotoType, cast from int in BtnCallBack and
        /// GetBtnNameByType.
        /// </summary>
        Xilian = 1,         //!<--跳转道词条洗练
        Jiaoyihang = 2,     //!<--跳转到交易行
        Qianghua = 3,       //!<--跳转到强化
        Fumo = 4,           //!<--跳转到附魔
        Guide = 5,          //!<--跳转到公会修炼
        Wing = 6,           //!<--跳转到羽翼
        Skill = 7,          //!<--跳转到技能升级
        Activity = 8,       //!<--跳转到活动
        InlayGem = 9,
        FabaoLianHua = 10,
        PetTrain = 11,
    }

    public void Awake()
    {
        closeBtn = transform.Find("Mask").GetComponent<Button>();
        // Hides the description and destroys the buttons before popping, so the next OnEnter
        // starts from an empty container.
        closeBtn.onClick.AddListener(delegate
        {
            descGameobjet.SetActive(false);
            UIUtility.DestroyAllChild(parent);
            UISystem.Pop();

        });
        // Press sound on onDown; the close itself happens on click.
        EventTriggerListener.Get(closeBtn.gameObject).onDown = delegate
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        //!<--初始化
        descGameobjet = transform.Find("Desc").gameObject;
        // Starts hidden and empty so nothing shows before OnEnter gets data.
        descGameobjet.SetActive(false);
        parent = transform.Find("Btns").transform;
        UIUtility.DestroyAllChild(parent);
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        // With no data, the description stays hidden and no buttons are made.
        if (UItype.Data == null)
        {
            return;
        }
        descGameobjet.SetActive(true);
        // Any other payload type throws InvalidCastException here.
        NodeFightingView data = (NodeFightingView)UItype.Data;
        // Literal backslash-n sequences in the localized text are turned into real line breaks.
        descGameobjet.GetComponent<Text>().text = GameGlobal.GetLang(data.Desc).Replace("\\n", "\n");

        bool isBool = false;
        // Type 9 marks the entry so that the trade-house jump opens with mode -104 instead of
        // -103.
        if (data != null && data.Type == 9)
        {
            isBool = true;
        }

        // Makes one button per id, in list order; a repeated id gives a repeated button, and an
        // empty list gives none.
        foreach (int type in data.GotoType)
        {
            // The template stays inactive in the prefab; only its clones are switched on.
            GameObject btncell = transform.Find("ButtonCell").gameObject;
            if (btncell == null)
            {
                continue;
            }
            GameObject itemobj = GameObject.Instantiate(btncell);
            if (itemobj == null)
            {
                continue;
            }
            itemobj.gameObject.SetActive(true);
            // Scale and position are reset after reparenting so each clone sits at unit scale
            // under Btns, whatever its world transform was.
            itemobj.transform.SetParent(parent);
            itemobj.transform.localScale = Vector3.one;
            itemobj.transform.localPosition = Vector3.zero;
            itemobj.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(GetBtnNameByType(type));
            // The foreach variable is new on each pass (C# 5 and later), so each button keeps its
            // own id and the isBool value from this entry.
            itemobj.GetComponent<Button>().onClick.AddListener(delegate
            {
                GlobalMethod.PlayUISound("ui_4", "ui");
                BtnCallBack(type, isBool);
            });
        }
    }

    private void BtnCallBack(int type, bool isBool = false)
    {
        // Casting any int is allowed; an id with no case, such as 6 or 12, matches nothing and
        // only closes the popup.
        GotoType gotoType = (GotoType)type;
        // Cleared before the switch, so the popup is emptied even when the jump is refused.
        descGameobjet.SetActive(false);
        UIUtility.DestroyAllChild(parent);
        switch (gotoType)
        {
            case GotoType.Xilian:
                //!<--跳转道词条洗练
                if (!SystemOpenManager.Instance.IsOpen(101))
                {
                    // When the system is locked, a hint is shown instead and the flow still
                    // reaches the Pop below.
                    SetSystemOpenHint(101);
                    break;
                }
                UISystem.Push(new SmithyContext(smithyType.reproduce, 0));

                break;
            case GotoType.Jiaoyihang:
                //!<--跳转到交易行
                if (!SystemOpenManager.Instance.IsOpen(114))
                {
                    SetSystemOpenHint(114);
                    break;
                }
                // The market index and trade-bank mode are set before the push, so the trade house
                // opens on the player gold shop in buy mode.
                GameGlobal.Data.LANVAREX_macketIndex = 1;
                GlobalMethod.SetTradeBankMode(false, 0, "0_0_0_0", -1);
                int mode = -103;
                if (isBool)
                {
                    mode = -104;
                }
                UISystem.Push(new JiaoYiSuoContext(mode, JiaoyisuoType.JinbiPlayerShop, JiaoyisuoType.Buy));

                break;
            case GotoType.Qianghua:
                //!<--跳转到强化
                if (!SystemOpenManager.Instance.IsOpen(101))
                {
                    SetSystemOpenHint(101);
                    break;
                }
                UISystem.Push(new SmithyContext(smithyType.strengthen, 1));

                break;
            case GotoType.Fumo:
                //!<--跳转到附魔
                if (!SystemOpenManager.Instance.IsOpen(101))
                {
                    SetSystemOpenHint(101);
                    break;
                }
                UISystem.Push(new SmithyContext(smithyType.strengthen, 2));

                break;
            case GotoType.Guide:
                //!<--跳转到公会修炼
                if (!SystemOpenManager.Instance.IsOpen(104))
                {
                    SetSystemOpenHint(104);
                    break;
                }
                UISystem.Push(new GuildContext("other"));

                break;
            case GotoType.Skill:
                //!<--跳转到技能升级
                if (!SystemOpenManager.Instance.IsOpen(102))
                {
                    SetSystemOpenHint(102);
                    break;
                }
                UISystem.Push(new SkillContext());

                break;
            case GotoType.Activity:
                //!<--跳转到活动
                if (!SystemOpenManager.Instance.IsOpen(218))
                {
                    SetSystemOpenHint(218);
                    break;
                }
                UISystem.Push(new ActivityScheduleContext());

                break;
            case GotoType.InlayGem:
                if (!SystemOpenManager.Instance.IsOpen(101))
                {
                    SetSystemOpenHint(101);
                    break;
                }
                UISystem.Push(new SmithyContext(smithyType.InlayGem, 0));

                break;
            case GotoType.FabaoLianHua:
                if (!SystemOpenManager.Instance.IsOpen(226))
                {
                    SetSystemOpenHint(226);
                    break;
                }
                // Clears the selected item (-1) so the refine view does not open on an earlier
                // selection.
                MagicWeaponManager.Instance.CurrentSelectItemDbId = -1L;
                UISystem.Push(new MagicWeaponContext(MagicWeaponViewState.Cast, MagicWeaponViewSubState.LianHua));
                break;
            case GotoType.PetTrain:
                if (!SystemOpenManager.Instance.IsOpen(103))
                {
                    SetSystemOpenHint(103);
                    break;
                }
                UISystem.Push(new PetContext(PetState.Train));
                break;
        }
        // Runs after every case, including locked and unmatched ids, so the popup always closes.
        // The new view, if any, has already been pushed by then.
        UISystem.Pop(UIFramework.UIType.RoleInfoViewGoto);
    }

    /// <summary>
    /// Shows nothing when the system has no unlock data. A NeedTaskId of 0 means the level hint is
    /// used.
    /// </summary>
    private void SetSystemOpenHint(int systemId)
    {
        SystemUnlockDataItem unlockData = SystemOpenManager.Instance.GetSystemDataById(systemId);
        if (unlockData == null)
        {
            return;
        }

        string hint = string.Empty;
        if (unlockData.NeedTaskId == 0)
        {
            hint = string.Format(GameGlobal.GetLang("角色{0}级开启该功能"), unlockData.NeedLevel);
        }
        else
        {
            // If the task is not found, hint stays empty and no message is shown.
            TaskNode taskXml = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(unlockData.NeedTaskId);
            if (taskXml != null)
            {
                hint = string.Format(GameGlobal.GetLang("完成任务<color=#4FFF85FF>{0}</color>开启该功能"), GameGlobal.GetLang(taskXml.Title));
            }
        }
        if (!string.IsNullOrEmpty(hint))
        {
            HintMsgView.Hint(hint);
        }
    }

    /// <summary>
    /// An unknown id leaves name empty, and the empty string is passed to GetLang. OnEnter passes
    /// the returned text through GetLang again.
    /// </summary>
    private string GetBtnNameByType(int type)
    {
        string name = string.Empty;
        GotoType gotoType = (GotoType)type;
        switch (gotoType)
        {
            case GotoType.Xilian:
                name = "词条洗练";
                break;
            case GotoType.Jiaoyihang:
                name = "交易行";
                break;
            case GotoType.Qianghua:
                name = "装备强化";
                break;
            case GotoType.Fumo:
                name = "装备附魔";
                break;
            case GotoType.Guide:
                name = "公会修炼";
                break;
            case GotoType.Wing:
                name = "羽翼";
                break;
            case GotoType.Skill:
                name = "技能升级";
                break;
            case GotoType.Activity:
                name = "一条龙";
                break;
            case GotoType.InlayGem:
                name = "镶嵌宝石";
                break;
            case GotoType.FabaoLianHua:
                name = "法宝炼化";
                break;
            case GotoType.PetTrain:
                name = "宠物培养";
                break;
        }
        name = GameGlobal.GetLang(name);
        return name;
    }
}
