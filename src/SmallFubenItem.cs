/*
 * A detail panel for one dungeon entry with two tiers, normal and hero, chosen by a pair of
 * toggles. ShowFubenInfo stores the entry and switches the normal toggle on. That fires setCommon,
 * which puts that tier's data in curData and fills the texts through show. The fight button runs
 * clickGoToFight, which checks team size, leadership, the daily counter and whether members are on
 * the same map, builds a confirmation text, and then enters through gotoCopyCommon or
 * applyEnterCopy. hide clears the texts and toggles and then invokes HideCallBack.
 */
using System;
using DG.Tweening;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Enum;

public class SmallFubenItem : MonoBehaviour
{
    private Button _goFight;
    private Text _fight;

    private Text _bossTitle;
    /// <summary>
    /// Stays empty unless Start finds activity 2; clickGoToFight may later overwrite it, and the
    /// new value lasts for the rest of this component's life.
    /// </summary>
    private string _titleName = string.Empty;
    private CanvasGroup _cg;
    private Text _battleValue;
    private Text _curBattelValue;
    private Text _bossDec;
    /// <summary>
    /// Set only by ShowFubenInfo; while it is null, the toggle handlers do nothing.
    /// </summary>
    private FubenItem curFuben;

    /// <summary>
    /// Read once in Awake. For a normal-tier entry, a confirmation is asked when the player's level
    /// minus FuBenEnterInto is below this value. Example: with a value of 10, a level 60 player and
    /// entry level 55 gives 5 &lt; 10, so the dialog is shown; at level 70 it gives 15, so entry is
    /// immediate.
    /// </summary>
    private int _lairLevel;

    private ToggleGroup _tg;
    private Toggle _com;
    private Toggle _hero;
    /// <summary>
    /// The selected tier's data, written by setCommon or setHero and read by show, clickGoToFight
    /// and the dialog callbacks.
    /// </summary>
    private DailyFuBenData curData;

    public UnityAction HideCallBack;
    public GameObject objBg; 

    void Awake()
    {
        _goFight = transform.Find("Fight").GetComponent<Button>();
        _fight = transform.Find("Fight/Text").GetComponent<Text>();
        _bossTitle = transform.Find("BossTitle").GetComponent<Text>();
        _battleValue = transform.Find("BattleValue02").GetComponent<Text>();
        _curBattelValue = transform.Find("CurBattleValue").GetComponent<Text>();
        _bossDec = transform.Find("BossDec").GetComponent<Text>();

        _tg = transform.Find("group_toggle").GetComponent<ToggleGroup>();
        _com = transform.Find("group_toggle/toggle_common").GetComponent<Toggle>();
        _hero = transform.Find("group_toggle/toggle_hero").GetComponent<Toggle>();

        _cg = this.transform.GetComponent<CanvasGroup>();
        // int.Parse throws a FormatException if the configured value is not an integer.
        _lairLevel = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["Lairlevel_value"].Value);
        _goFight.onClick.AddListener(clickGoToFight);
        _com.onValueChanged.AddListener(setCommon);
        _hero.onValueChanged.AddListener(setHero);
    }

    private void Start()
    {
        // The table's dict may be null, so it is checked before the key lookup.
        if (DataTableManager.Get<ConfigActivity>().dict != null && DataTableManager.Get<ConfigActivity>().dict.ContainsKey(2))
        {
            _titleName = DataTableManager.Get<ConfigActivity>().dict[2].Name;
        }
    }

    public void ShowFubenInfo(FubenItem curFuben)
    {
        // A null entry hides the panel, which also fires HideCallBack.
        if (curFuben == null)
        {
            hide();
            return;
        }
        this.curFuben = curFuben;
        this.gameObject.SetActive(true);
        // Switch-off is disabled so one tier stays selected while the panel is visible.
        _tg.allowSwitchOff = false;
        // Setting isOn fires setCommon, which loads the normal data and fills the texts. hide, which
        // the view also calls as it opens, clears both tiers, so the toggle is off here.
        _com.isOn = true;

        playAnimation();
    }

    private void show()
    {
        // A TabID of 1 gets the normal label; any other value gets the hero label.
        string fubenType = curData.TabID == 1 ? GameGlobal.GetLang("普通副本") : GameGlobal.GetLang("英雄副本");

        // Both the main-task progress and the level must be met. When they are not, the fight
        // button is hidden, but its text is still set to the red locked label.
        bool unlocked = GameGlobal.Data.roleData.CompletedMainTaskID >= curData.QuestNeed &&
            GameGlobal.GetUnionLevel(-1, -1) >= curData.FuBenEnterInto;

        string fightText = unlocked ? GameGlobal.GetLang("挑战") : GlobalMethod.ChangeStrColor(GameGlobal.GetLang("未解锁"), "f77676");

        _goFight.gameObject.SetActive(unlocked);
        _bossTitle.text = string.Format("{0}·{1}", GameGlobal.GetLang(curData.BossName), fubenType);
        var curBattleValue = PlayerInfo.GetAllFightingPoint();
        _curBattelValue.text = string.Format("<color=#9EBAEFFF>{0}:</color> {1}", GameGlobal.GetLang("当前战斗力"), curBattleValue);

        string recomText;
        // The recommended power is shown in red only when it exceeds the player's power. Example:
        // 12000 against 10000 is red, while 10000 against 10000 is not.
        if (curData.ZhanLi > curBattleValue)
        {
            recomText = string.Format("<color=#9EBAEFFF>{0}:</color> <color=#f77676>{1}</color>", GameGlobal.GetLang("推荐战斗力"), curData.ZhanLi);

        }
        else
        {
            recomText = string.Format("<color=#9EBAEFFF>{0}:</color> {1}", GameGlobal.GetLang("推荐战斗力"), curData.ZhanLi);
        }

        _battleValue.text = recomText;

        // The fully transparent period acts as an invisible spacer after each label.
        _bossDec.text = string.Format("<color=#9EBAEFFF>{0}:</color><color=#00000000>.</color>{1}<color=#71d3aa>【{2}】</color>{3}\n<color=#9EBAEFFF>{4}:</color><color=#00000000>.</color>{5}",
            GameGlobal.GetLang("开启条件"), GameGlobal.GetLang("完成"), GameGlobal.GetLang(curData.TaskName), GameGlobal.GetLang("任务开启"), GameGlobal.GetLang("关卡描述"), GameGlobal.GetLang(curData.FuBenDes));
        _fight.text = fightText;
    }

    private void playAnimation()
    {
        // The panel starts transparent and squeezed to 0.2 width, then both alpha and scale are
        // tweened to 1 over 0.25 seconds, so it opens sideways while fading in.
        _cg.alpha = 0;
        this.transform.localScale = new Vector3(0.2f, 1, 1);
        _cg.DOFade(1, 0.25f);
        this.transform.DOScaleX(1, 0.25f);
    }

    public void hide()
    {
        objBg.SetActive(false);
        this.gameObject.SetActive(false);
        _bossTitle.text = string.Empty;
        _battleValue.text = string.Empty;
        _curBattelValue.text = string.Empty;
        _bossDec.text = string.Empty;
        _fight.text = string.Empty;

        // Switch-off is enabled before both toggles are cleared. This lets the next ShowFubenInfo
        // turn the normal toggle on as a real change, which fires setCommon.
        _tg.allowSwitchOff = true;
        _com.isOn = false;
        _hero.isOn = false;

        if (HideCallBack != null)
        {
            HideCallBack();
        }
    }

    private void setCommon(bool isOn)
    {
        // Off events are ignored, so only the toggle being turned on loads data.
        if (isOn && curFuben != null)
        {
            curData = curFuben.fbData_com;
            show();
        }
    }

    private void setHero(bool isOn)
    {
        if (isOn && curFuben != null)
        {
            curData = curFuben.fbData_hero;
            show();
        }
    }

    private void clickGoToFight()
    {
        GlobalMethod.PlayUISound("ui_11", "ui");

        DailyFuBenData dailyData = curData;
        string[] buttonNameArray = new string[] {
            GameGlobal.GetLang("取消"), 
            GameGlobal.GetLang("确定")};
        string errorString = GameGlobal.GetLang("队员[{0}]和队长不在同一场景~请召唤队员跟随");

        // Auto-fight is cancelled before any check, even one that later aborts.
        if (GlobalMethod.IsAutoFighting())
        {
            WorldSystem.Instance.CancelAutoFight();
        }

        string text = string.Empty;
        // Team rules apply only when more than one player is needed. Example: with NeedPlayerNum 3
        // and two members, the matching prompt is shown and the method returns.
        if (dailyData.NeedPlayerNum > 1)
        {
            if (GameGlobal.Data.CurrentTeamData == null || GameGlobal.Data.CurrentTeamData.TeamRoles.Count < dailyData.NeedPlayerNum)
            {
                text = string.Format(GameGlobal.GetLang("该副本需要至少{0}人组队，是否打开匹配组队界面"), dailyData.NeedPlayerNum);
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang(text), buttonNameArray, (index) =>
                {
                    // Index 1 is the first button (cancel) and 2 is the second (confirm), matching
                    // buttonNameArray.
                    switch (index)
                    {
                        case 1:
                            break;
                        case 2:
                            UISystem.Pop(UIType.DailyFuBenView);
                            // The renamed title is kept in _titleName, so later clicks see the new
                            // value and this branch no longer matches.
                            if (_titleName == "荒古禁地" && (curData.TabID == 2))
                            {
                                _titleName = GameGlobal.GetLang("精英荒古禁地");
                            }
                            UISystem.Push(new TeamUIContext(3, _titleName, curData.FuBenEnterInto));
                            break;
                    }
                });
                return;
            }
            else
            {
                // Only the team leader may start a multi-player entry; anyone else gets a hint.
                if (GameGlobal.Data.CurrentTeamData.LeaderRoleID != GameGlobal.Data.roleData.RoleID)
                {
                    text = GameGlobal.GetLang("您不是队长，无法组织进入副本");
                }

                if (!string.IsNullOrEmpty(text))
                {
                    HintMsgView.Hint(text);
                    return;
                }
            }
        }

        // When this counter is zero or below, only a hint is shown; entry still goes ahead.
        if (GameGlobal.Data.roleData.RoleCommonUseIntPamams[33] <= 0)
        {
            text = GameGlobal.GetLang("当日荒古禁地次数已经用完，完成副本后不会获得任何奖励");
            HintMsgView.Hint(GameGlobal.GetLang(text));
        }

        // TabIDs other than 1 and 2 leave the tier label empty.
        string fubenString = string.Empty;
        if (dailyData.TabID == 1)
        {
            fubenString = string.Format("<color=#71d3aa>" + GameGlobal.GetLang("普通") + "</color>");
        }
        else if (dailyData.TabID == 2)
        {
            fubenString = string.Format("<color=#b47bf4>" + GameGlobal.GetLang("精英") + "</color>");
        }

        // The placeholders are filled as {0} entry level, {1} copy name, {2} solo or team word,
        // {3} coloured tier label.
        text = GameGlobal.GetLang("您选择挑战{0}级【{1}】{3}禁地，荒古禁地略有难度，是否确认{2}前往？");

        bool isSingle = false;
        //组队
        if (GameGlobal.Data.CurrentTeamData != null && GameGlobal.Data.CurrentTeamData.TeamRoles.Count > 1)
        {
            var leaderData = GameGlobal.Data.CurrentTeamData.TeamRoles.Find(x => x.RoleID == GameGlobal.Data.CurrentTeamData.LeaderRoleID);
            for (int i = 0; i < GameGlobal.Data.CurrentTeamData.TeamRoles.Count; i++)
            {
                TeamMemberData memberdata = GameGlobal.Data.CurrentTeamData.TeamRoles[i];
                if (leaderData.RoleID != memberdata.RoleID && leaderData.MapCode != memberdata.MapCode)
                {
                    HintMsgView.Hint(string.Format(errorString, memberdata.RoleName));
                    return;
                }
            }
            text = string.Format(text, dailyData.FuBenEnterInto, GameGlobal.GetLang(dailyData.CopyName), GameGlobal.GetLang("组队"), fubenString);
        }
        else
        {
            isSingle = true;
            text = string.Format(text, dailyData.FuBenEnterInto, GameGlobal.GetLang(dailyData.CopyName), GameGlobal.GetLang("独自"), fubenString);
        }

        // Only tab 1 goes through gotoCopyCommon and the level-margin confirmation; other tabs
        // request entry directly, whether solo or in a team.
        if (dailyData.TabID == 1)
        {
            if (GameGlobal.GetUnionLevel(-1, -1) - dailyData.FuBenEnterInto < _lairLevel)
            {
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang(text), buttonNameArray,
                (index) =>
                {
                    switch (index)
                    {
                        case 1:
                            break;
                        case 2:
                            gotoCopyCommon(isSingle, curData.ID);
                            break;
                    }
                });
            }
            else
            {
                gotoCopyCommon(isSingle, curData.ID);
            }
        }
        else
        {
            applyEnterCopy(curData.ID);
        }
        // The panel hides as soon as any dialog opens. Dialog callbacks still work because hide
        // does not clear curData.
        hide();
    }
    private void gotoCopyCommon(bool isSingle, int fbId)
    {
        // A solo run changes map on the client after closing the dungeon views. A team run sends
        // the server request through applyEnterCopy instead.
        if (isSingle)
        {
            SceneUIClasses sceneclass = GameGlobal.GetMapSceneUIClass(-1);
            // In the WorldBoss scene, the player is offered to leave instead of entering.
            if (sceneclass == SceneUIClasses.WorldBoss)
            {
                string[] cancelSceneStr = new string[] {
                    GameGlobal.GetLang("取消"),
                    GameGlobal.GetLang("确定")};
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("当前场景无法进行该操作，是否离开青铜仙殿"), cancelSceneStr, (i) =>
                {
                    switch (i)
                    {
                        case 1:
                            break;
                        case 2:
                            // Leaving is allowed only when the follow state is 0; otherwise a hint
                            // explains why it cannot be done.
                            if (TeamManager.GetMyFollowState() == 0)
                            {
                                GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                            }
                            else
                            {
                                HintMsgView.Hint(GameGlobal.GetLang("在组队跟随状态下不能这样做"));
                            }
                            break;
                    }
                }, "fuben", false, 30);
                return;
            }

            UISystem.Pop(UIType.DailyFuBenView);
            // The SevenTargetView is closed too when open, so no view is left over after the map
            // change.
            if (UISystem.IsUIOpen(UIType.SevenTargetView))
            {
                UISystem.Pop(UIType.SevenTargetView);
            }

            ChangeMapMgr.Share.ChangeMapJoinCopy(fbId);
        }
        else
        {
            applyEnterCopy(fbId);
        }
    }

    /// <summary>
    /// Refuses entry from the WorldBoss scene (offering to leave) and from inside a NormalCopy;
    /// otherwise it sends the enter request for copyId.
    /// </summary>
    private void applyEnterCopy(int copyId)
    {
        SceneUIClasses sceneclass = GameGlobal.GetMapSceneUIClass(-1);
        if (sceneclass == SceneUIClasses.WorldBoss)
        {
            string[] cancelSceneStr = new string[] {
                GameGlobal.GetLang("取消"),
                GameGlobal.GetLang("确定")};
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("当前场景无法进行该操作，是否离开青铜仙殿"), cancelSceneStr, (i) =>
            {
                switch (i)
                {
                    case 1:
                        break;
                    case 2:
                        if (TeamManager.GetMyFollowState() == 0)
                        {
                            GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                        }
                        else
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("在组队跟随状态下不能这样做"));
                        }
                        break;
                }
            }, "fuben", false, 30);
            return;
        }

        if (sceneclass == SceneUIClasses.NormalCopy)
        {
            HintMsgView.Hint(GameGlobal.GetLang("请先退出当前荒古禁地再进行操作"));
            return;
        }
        GameNetworkManager.RequireToEnterCopy(copyId);
    }
}
