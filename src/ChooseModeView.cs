/*
 * Screen where the player picks a PK combat mode. Awake binds each mode button from fixed child
 * paths, fills the button labels from modeName through the language table, and wires clicks to
 * handlers. Each of the five combat-mode handlers plays a sound and passes a GPKModes value to
 * SetModeInfo. SetModeInfo checks the player's level and the scene before sending the change
 * through GameNetworkManager, and it always closes the view. The protection and info buttons
 * instead close this view and push a PKProtectContext on the matching page.
 */
using TeldeRia.Common.Enum;
using System;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChooseModeView : BaseView
{
    private Button btn_close;

    #region 模式按钮
    private Button mode_peace;//和平模式
    private Button mode_team;//组队模式
    private Button mode_faction;//工会模式
    private Button mode_whole;//全体模式
    private Button mode_kind;//善恶模式
    private Button mode_pkProtect;//和平保护模式
    private Button mode_pkInfo;//PK说明
    #endregion

    #region 模式名称
    /// <summary>
    /// initialText looks these names up through ModeInfoIndex casts, so the order here must match
    /// that enum's values. Each string is a key passed to GetLang.
    /// </summary>
    public static string[] modeName = new string[]
    {
        "和平模式",
        //组队模式
        "组队模式",
        //公会模式
        "公会模式",
        //全体模式
        "全体模式",
        //善恶模式
        "善恶模式",
        //PK保护
        "PK保护模式",
        //PK说明
        "PK说明"
    };
    #endregion

    private void Awake()
    {
        // Each Find path must exist in the prefab, because a missing child makes the GetComponent
        // call run on a null transform.
        btn_close = transform.Find("close").GetComponent<Button>();
        mode_peace = transform.Find("Scroll View/Viewport/Content/Mode_Peace").GetComponent<Button>();
        mode_team = transform.Find("Scroll View/Viewport/Content/Mode_Team").GetComponent<Button>();
        mode_faction = transform.Find("Scroll View/Viewport/Content/Mode_Faction").GetComponent<Button>();
        mode_whole = transform.Find("Scroll View/Viewport/Content/Mode_Whole").GetComponent<Button>();
        mode_kind = transform.Find("Scroll View/Viewport/Content/Mode_Kind").GetComponent<Button>();
        mode_pkProtect = transform.Find("Scroll View/Viewport/Content/Mode_PKProtect").GetComponent<Button>();
        mode_pkInfo = transform.Find("Scroll View/Viewport/Content/Mode_PkInfo").GetComponent<Button>();

        // Close plays the dialog sound and pops the view without changing the mode.
        btn_close.onClick.AddListener(()=> {
            GlobalMethod.PlayUISound("tankuang", "ui");
            UISystem.Pop(UIType.ChooseModeView);
        });
        mode_peace.onClick.AddListener(() => {
            ClickModePeace();
        });
        mode_team.onClick.AddListener(() => {
            ClickModeTeam();
        });
        mode_faction.onClick.AddListener(() => {
            ClickModeFaction();
        });
        mode_whole.onClick.AddListener(() => {
            ClickModeWhole();
        });
        mode_kind.onClick.AddListener(() => {
            ClickModeKind();
        });
        mode_pkProtect.onClick.AddListener(() =>
        {
            ClickModePkProtect();
        });
        mode_pkInfo.onClick.AddListener(() =>
        {
            ClickModePkInfo();
        });

        initialText();

        LanguagesManager.Instance.SetTextsInChildren(transform);//多语言
    }

    private void initialText()
    {
        // Each button's child named dec shows its mode name, translated by GetLang.
        mode_peace.transform.Find("dec").GetComponent<Text>().text = TeldeRia.Common.Data.GameGlobal.GetLang(modeName[(int)ModeInfoIndex.index_peace]);
        mode_team.transform.Find("dec").GetComponent<Text>().text = TeldeRia.Common.Data.GameGlobal.GetLang(modeName[(int)ModeInfoIndex.index_team]);
        mode_faction.transform.Find("dec").GetComponent<Text>().text = TeldeRia.Common.Data.GameGlobal.GetLang(modeName[(int)ModeInfoIndex.index_faction]);
        mode_whole.transform.Find("dec").GetComponent<Text>().text = TeldeRia.Common.Data.GameGlobal.GetLang(modeName[(int)ModeInfoIndex.index_whole]);
        mode_kind.transform.Find("dec").GetComponent<Text>().text = TeldeRia.Common.Data.GameGlobal.GetLang(modeName[(int)ModeInfoIndex.index_kind]);
        mode_pkProtect.transform.Find("dec").GetComponent<Text>().text = TeldeRia.Common.Data.GameGlobal.GetLang(modeName[(int)ModeInfoIndex.index_pk_protect]);
        mode_pkInfo.transform.Find("dec").GetComponent<Text>().text = TeldeRia.Common.Data.GameGlobal.GetLang(modeName[(int)ModeInfoIndex.index_pkInfo]);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }

    #region Button点击事件

    private void SetModeInfo(int index,GPKModes mode)
    {
        // The level must be strictly above PKMinLevel. With PKMinLevel 30, level 30 is refused and
        // the hint reports 31 as the required level.
        if (TeldeRia.Common.Data.GameGlobal.Data.roleData.Level > PKModeManager.Instance.PKMinLevel)
        {
			//仙域战场ui修改战斗模式提示
			if (TeldeRia.Common.Data.GameGlobal.GetMapSceneUIClass() == TeldeRia.Common.Enum.SceneUIClasses.AncientBattle)
			{
				HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("仙域战场修改战斗模式无效，只能攻击敌对阵营"));
				UISystem.Pop(UIFramework.UIType.ChooseModeView);
				return;
			}
            // The mode is sent as the integer value of the GPKModes enum.
            GameNetworkManager.SpriteChangePkMode((int)mode);
        }
        else
        {
            HintMsgView.Hint(string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("{0}级以下无法主动攻击其他玩家"), PKModeManager.Instance.PKMinLevel+1));
        }
        // This line is reached after both the send and the level hint, so the view closes either
        // way.
        UISystem.Pop(UIFramework.UIType.ChooseModeView);
    }
    private void ClickModePeace()
    {
        GlobalMethod.PlayUISound("tankuang", "ui");
        SetModeInfo((int)ModeInfoIndex.index_peace, GPKModes.Peace);
    }
    private void ClickModeTeam()
    {
        GlobalMethod.PlayUISound("tankuang", "ui");
        SetModeInfo((int)ModeInfoIndex.index_team, GPKModes.Team);
    }
    private void ClickModeFaction()
    {
        GlobalMethod.PlayUISound("tankuang", "ui");
        SetModeInfo((int)ModeInfoIndex.index_faction, GPKModes.Faction);
    }
    private void ClickModeWhole()
    {
        GlobalMethod.PlayUISound("tankuang", "ui");
        SetModeInfo((int)ModeInfoIndex.index_whole, GPKModes.Whole);
    }
    private void ClickModeKind()
    {
        GlobalMethod.PlayUISound("tankuang", "ui");
        SetModeInfo((int)ModeInfoIndex.index_kind, GPKModes.Kind);
    }
    private void ClickModePkProtect()
    {
        // These two buttons skip SetModeInfo entirely. They pop this view first and then push a
        // PKProtectContext whose page mode picks the settings page or the explanation page.
        GlobalMethod.PlayUISound("ui_5", "ui");
        UISystem.Pop(UIFramework.UIType.ChooseModeView);
		UISystem.Push(new PKProtectContext(PkInfoPageMode.PkSetting));
    }
    private void ClickModePkInfo()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        UISystem.Pop(UIFramework.UIType.ChooseModeView);
        UISystem.Push(new PKProtectContext(PkInfoPageMode.PkInfo));
    }
    #endregion
}
