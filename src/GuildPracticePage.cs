/*
 * Runs a Unity UI page where the player picks a skill category tab, then one of their skills in
 * it. It shows that skill's level, progress, description and costs, and sends a single or batch
 * training request. Awake wires the buttons and subscribes to coin changes and to the
 * EVE_RefreshBangHuiSkill event. InitPracticeTopInfo builds the tabs; turning a tab on rebuilds
 * the left list through RefreshLeftSkillPanel, and turning a list item on sets _nowSelectedSkill
 * and redraws the right panel. The training handlers check ConfigGuild's familyBuffers rows
 * against the role data, show a network wait and send a request carrying only the skill id. The
 * reply arrives as the event handled by NotifyPractice, which updates the existing list items in
 * place; most checks read _nowSelectedSkill, so a skill must be selected before either button is
 * used.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRiaServer.Tools;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuildPracticePage : MonoBehaviour
{
    /// <summary>
    /// closePracticePage, of this type, is invoked on every close-button click, so it must be
    /// assigned before the first click.
    /// </summary>
    public delegate void ClosePracticePage();
    private Button btn_closePractice;
    private Button btn_practiceOnce;
    private Button btn_oneKeyPractice;
    /// <summary>
    /// Category type of the tab that is on, read from _skillTabDic, and -1 before any tab is
    /// selected. RefreshLeftSkillPanel and NotifyPractice list only skills whose current-level row
    /// has this BufferType.
    /// </summary>
    private int _nowTabIndex = -1;
    private Text _guildSkillDes;
    private Slider _skillExp;
    private Text _skillExpText;
    private Text _skillNameTxt;
    private Text _skillMaxLvTxt;
    private Text _skillName;
    private Text _skillMaxLv;
    /// <summary>
    /// _need1 and _need2 hold fields 0 and 1 of the selected row's BufferLimit; RefreshCoin parses
    /// the costs back from these labels rather than from the config.
    /// </summary>
    private Text _need1;
    private Text _need2;
    /// <summary>
    /// _own1 and _own2 show the owned amounts, turned red when below the cost in the matching _need
    /// label.
    /// </summary>
    private Text _own1;
    private Text _own2;
    private Text _practiceTxt;
    /// <summary>
    /// Mask over the right panel: shown when the current tab has no items, hidden again at the end
    /// of every RefreshRightSkillInfos.
    /// </summary>
    private GameObject _skillInfoMask;


    /// <summary>
    /// Template list item. Clones are parented beside it and activated, and the template itself
    /// never enters the pool.
    /// </summary>
    private GameObject _practiceItem;
    /// <summary>
    /// Clones for the current tab in build order. NotifyPractice addresses them by position, so its
    /// loop must visit skills in the same order as the last rebuild.
    /// </summary>
    private List<GameObject> _practiceItemPool = new List<GameObject>();
    /// <summary>
    /// Maps each list item's toggle to the FamilyBuffer row it displays; OnSelectGuildSkillItem
    /// reads the new selection from here.
    /// </summary>
    private Dictionary<Toggle, FamilyBuffer> _practiceDic = new Dictionary<Toggle, FamilyBuffer>();
    /// <summary>
    /// Maps each tab toggle to its GuildBuffersType.Type; a non-empty dictionary means the tabs
    /// were already built.
    /// </summary>
    private Dictionary<Toggle, int> _skillTabDic = new Dictionary<Toggle, int>();

    /// <summary>
    /// Config row for the selected skill at the level shown. GetSkillDataByID matches role data by
    /// both its SkillID and its Level.
    /// </summary>
    private FamilyBuffer _nowSelectedSkill;
    private GameObject _skillTabObj;

    public ClosePracticePage closePracticePage;


    /// <summary>
    /// Looks up and wires the child components first, then localises every Text under the page.
    /// </summary>
    void Awake()
    {
        GetGuildPracticePageComponents();
        LanguagesManager.Instance.SetTextsInChildren(base.transform);
    }
    /// <summary>
    /// Each Find path must exist under this transform: Find returns null and the chained
    /// GetComponent or gameObject access then throws.
    /// </summary>
    private void GetGuildPracticePageComponents()
    {
        btn_closePractice = base.transform.Find("btn_closePractice").GetComponent<Button>();
        btn_practiceOnce = base.transform.Find("RightPart/Btn_OnePractice").GetComponent<Button>();
        btn_oneKeyPractice = base.transform.Find("RightPart/Btn_OneKeyPractice").GetComponent<Button>();
        _guildSkillDes = base.transform.Find("RightPart/Describe").GetComponent<Text>();
        _skillExp = base.transform.Find("RightPart/Slider_Exp").GetComponent<Slider>();
        _skillExpText = base.transform.Find("RightPart/Slider_Exp/LevelText").GetComponent<Text>();
        _skillName = base.transform.Find("RightPart/Titel_Text_Bg/AttNameAndLevel").GetComponent<Text>();
        _skillNameTxt = base.transform.Find("RightPart/Titel_Text_Bg/skillNameTxt").GetComponent<Text>();
        _skillMaxLv = base.transform.Find("RightPart/Titel_Text_Bg/AttMaxLevel").GetComponent<Text>();
        _skillMaxLvTxt = base.transform.Find("RightPart/Titel_Text_Bg/skillMaxLvTxt").GetComponent<Text>();
        _practiceTxt = base.transform.Find("Title_Text/Text (1)").GetComponent<Text>();
        _need1 = base.transform.Find("RightPart/Need1/Num").GetComponent<Text>();
        _need2 = base.transform.Find("RightPart/Need2/Num").GetComponent<Text>();
        _own1 = base.transform.Find("RightPart/Own1/Num").GetComponent<Text>();
        _own2 = base.transform.Find("RightPart/Own2/Num").GetComponent<Text>();
        _practiceItem = base.transform.Find("LeftPart/PracticeScroll/Viewport/Content/PracticeItem").gameObject;
        _skillTabObj = base.transform.Find("BtnTopGrid/TabItem").gameObject;
        _skillInfoMask = base.transform.Find("RightPart/Mask").gameObject;

        // Clicking close only invokes the closePracticePage delegate; the page does not hide
        // itself here.
        btn_closePractice.onClick.AddListener(()=>
        {
            this.closePracticePage();
        });
        EventTriggerListener.Get(btn_closePractice.gameObject).onDown = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        // Both training buttons act on _nowSelectedSkill and the role entry matching it.
        btn_practiceOnce.onClick.AddListener(this.SendPracticeOnce);
        btn_oneKeyPractice.onClick.AddListener(this.TrySendOnKeyPractice);

        // The server's reply to a training request arrives as EVE_RefreshBangHuiSkill with a skill
        // id, which NotifyPractice uses to redraw and keep that skill selected.
        MonoEventManager.Subscribe(base.gameObject, LogicEventName.EVE_RefreshBangHuiSkill, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<int>(this.NotifyPractice));
        PlayerInfo.coinChange += RefreshCoin;

    }

    private void OnDestroy()
    {
        // coinChange is a static event, so removing the handler here stops it from being called on
        // a destroyed page.
        PlayerInfo.coinChange -= RefreshCoin;
    }

    /// <summary>
    /// Recolours only the owned amounts, reading costs from the _need labels filled by
    /// RefreshRightSkillInfos. A label that does not parse counts as 0, so the amount stays in the
    /// normal colour. For example, need 500 with BangGong 300 gives
    /// &lt;color=#ed4343&gt;300&lt;/color&gt;.
    /// </summary>
    private void RefreshCoin(int index)
    {
        int need1 = 0;
        int need2 = 0;
        int.TryParse(_need1.text, out need1);
        int.TryParse(_need2.text, out need2);
        long bangGong = PlayerInfo.GetLong(PlayerInfo.Type.BangGong);
        long gold = PlayerInfo.GetLong(PlayerInfo.Type.Money1) + PlayerInfo.GetLong(PlayerInfo.Type.Money2);
        _own1.text = (need1 <= bangGong ? GlobalMethod.ChangeNumColor(bangGong) : string.Format("<color=#ed4343>{0}</color>", bangGong));
        _own2.text = (need2 <= gold ? GlobalMethod.ChangeNumColor(gold) : string.Format("<color=#ed4343>{0}</color>", gold));
    }


    private static EventTriggerListener.VoidDelegate dke;

    /// <summary>
    /// Batch training. Checks run in order: top level, one training's BangGong and coin cost,
    /// building level, role level, then profession. The first failing check shows a hint and stops;
    /// later branches only decide whether to confirm before sending.
    /// </summary>
    private void TrySendOnKeyPractice()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // IsSkillAtTopLevel needs a role entry matching _nowSelectedSkill, as it reads the lookup
        // result directly.
        if (this.IsSkillAtTopLevel())
        {
            HintMsgView.Hint(GameGlobal.GetLang("已满级"));
            return;
        }
        // BufferLimit is '|'-separated: field 0 is the BangGong cost and field 1 the coin cost of
        // one training, field 2 the experience gain per training.
        string[] costFields = _nowSelectedSkill.BufferLimit.Split(new char[]
        {
            '|'
        });
        // trainCount is how many trainings fit before the current level's experience cap, using integer
        // division. For example, with UpperLimit 1000, Exp 250 and a per-training gain of 50, this
        // gives (1000-250)/50 = 15. A gain field of 0 throws DivideByZeroException.
        int trainCount = (_nowSelectedSkill.UpperLimit - GetSkillDataByID().Exp) / int.Parse(_nowSelectedSkill.BufferLimit.Split(new char[]
        {
            '|'
        })[2]);
        // Coins available for paying are Money1 plus YinLiang, the same sum CheckRoleMoney uses.
        long availableCoins = GameGlobal.Data.roleData.Money1 + GameGlobal.Data.roleData.YinLiang;
        int bangGong = GameGlobal.Data.roleData.BangGong;

        int contributionCost = int.Parse(costFields[0]);
        int coinCost = int.Parse(costFields[1]);
        // totalContribution and totalCoins are the full cost of the trainCount trainings. They are int products and can
        // overflow if the per-training cost times trainCount is large.
        int totalContribution = int.Parse(costFields[0]) * trainCount;
        int totalCoins = int.Parse(costFields[1]) * trainCount;
        // These two checks use the cost of a single training, so the batch goes ahead as long as
        // at least one training is affordable.
        if (GameGlobal.Data.roleData.BangGong < contributionCost)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您的战功不足，无法修炼，参与公会刺探、货运可获得大量战功"));
            return;
        }
        if (coinCost > availableCoins)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您的金币不足，无法修炼，可在活动界面参与各类活动获得大量金币"));
            return;
        }
        if (!this.CheckBuildingLevel())
        {
            HintMsgView.Hint(GameGlobal.GetLang("修炼场等级不足，无法修炼，提升修炼场等级可提升修炼技能的等级上限"));
            return;
        }
        if (!this.CheckRoleLevel())
        {
            HintMsgView.Hint(GameGlobal.GetLang("您的等级不足，无法修炼，一条龙产出大量经验，每日不可错过"));
            return;
        }
        // A false result only means the role's Occupation is absent from the next row's
        // LimitProfession while the skill has no level or exp; the player may still continue after
        // confirming.
        if (!this.checkRoleAttr())
        {
            string[] buttonList2 = new string[]
            {
                GameGlobal.GetLang("取消"),
                GameGlobal.GetLang("确定")
            };
            string tips = GameGlobal.GetLang("你的职业不适合选择该项修炼呢！你确定要继续选择该项修炼吗？");
            int[] top = new int[]
            {
                1,
                0
            };
            // Callback index 2, the second button, sends the batch request under a network wait;
            // index 1 does nothing.
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), tips, buttonList2, delegate(int i)
            {
                switch (i)
                {
                case 1:
                    break;
                case 2:
                    HintMsgView.ShowNetWaiting(30f, 1f);
                    GameNetworkManager.SpriteBanghuiYiJianXiuLian(this._nowSelectedSkill.SkillID);
                    break;
                }
            }, "default", false, 0, 3, false, false, top, true);
            return;
        }
        // The whole batch is affordable with the combined coin balance; the next check decides
        // whether Money1 alone covers it.
        if (availableCoins >= totalCoins && bangGong >= totalContribution)
        {
            // When Money1 falls short, a confirm box shows the remainder taken from the other
            // balance. For example, totalCoins 1500 with Money1 1000 shows 500.
            if (GameGlobal.Data.roleData.Money1 < totalCoins)
            {
                string tip = string.Empty;
                string[] buttonList3 = new string[]
                {
                    GameGlobal.GetLang("取消"),
                    GameGlobal.GetLang("确认")
                };
                tip = StringUtil.substitute(GameGlobal.GetLang("本次升级需要消耗{0}战功和{1}金币，绑定金币不足，还需要消耗{2}金币才可升级，是否确认?"), new object[]
                {
                    totalContribution,
                    totalCoins,
                    totalCoins - GameGlobal.Data.roleData.Money1
                });
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), tip, buttonList3, delegate(int i)
                {
                    switch (i)
                    {
                    case 1:
                        break;
                    case 2:
                        GlobalMethod.PlayUISound("ui_5", "ui");
                        HintMsgView.ShowNetWaiting(30f, 1f);
                        GameNetworkManager.SpriteBanghuiYiJianXiuLian(this._nowSelectedSkill.SkillID);
                        break;
                    }
                }, "default", false, 0, 0, true, true, null, false);
            }
            else
            {
                // Money1 alone covers the batch, so the request goes out without a prompt.
                GlobalMethod.PlayUISound("ui_5", "ui");
                HintMsgView.ShowNetWaiting(30f, 1f);
                GameNetworkManager.SpriteBanghuiYiJianXiuLian(this._nowSelectedSkill.SkillID);
            }
        }
        else
        {
            // The player cannot afford the full batch, so the affordable count is computed. It is
            // the smaller of coins per training and contribution per training, capped at trainCount. For
            // example, 700 coins at 100 each gives 7, and 90 contribution at 20 each gives 4, so
            // affordableCount is 4. contributionCost and coinCost must be nonzero here or the division throws.
            long coinTrainCount = availableCoins / coinCost;
            int contributionTrainCount = bangGong / contributionCost;

            long affordableCount = coinTrainCount;
            if (contributionTrainCount < affordableCount) affordableCount = contributionTrainCount;
            if(affordableCount>trainCount) affordableCount = trainCount;

            // batchCoins and batchContribution are used only in the prompt text. The request itself carries only
            // the skill id, so the server decides how many trainings actually happen.
            long batchCoins = affordableCount* coinCost;
            long batchContribution = affordableCount* contributionCost;
            // Same prompt rule for the partial batch: affordableCount 4 and coinCost 100 give
            // batchCoins 400, and Money1 300 makes the box show 100 more.
            if (batchCoins > GameGlobal.Data.roleData.Money1)
            {
                string[] buttonList4 = new string[]
                {
                    GameGlobal.GetLang("取消"),
                    GameGlobal.GetLang("确认")
                };

                string tip2 = StringUtil.substitute(GameGlobal.GetLang("本次修炼需要消耗{0}战功和{1}金币，绑定金币不足，还需要消耗{2}金币，是否确认?"), new object[]
                {
                    batchContribution,
                    batchCoins,
                    batchCoins - GameGlobal.Data.roleData.Money1
                });
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), tip2, buttonList4, delegate(int i)
                {
                    switch (i)
                    {
                    case 1:
                        break;
                    case 2:
                        GlobalMethod.PlayUISound("ui_5", "ui");
                        HintMsgView.ShowNetWaiting(30f, 1f);
                        GameNetworkManager.SpriteBanghuiYiJianXiuLian(this._nowSelectedSkill.SkillID);
                        break;
                    }
                }, "default", false, 0, 0, true, true, null, false);
            }
            else
            {
                // The partial batch fits within Money1, so it is sent without a prompt.
                HintMsgView.ShowNetWaiting(30f, 1f);
                GameNetworkManager.SpriteBanghuiYiJianXiuLian(this._nowSelectedSkill.SkillID);
            }
        }
    }

    /// <summary>
    /// Single training: the same check order as the batch path, with CheckZhanGong and
    /// CheckRoleMoney testing one training's cost. It sends SpriteBangHuiXiuLian with the selected
    /// skill id.
    /// </summary>
    private void SendPracticeOnce()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (this.IsSkillAtTopLevel())
        {
            HintMsgView.Hint(GameGlobal.GetLang("已满级"));
            return;
        }
        if (!this.CheckZhanGong())
        {
            HintMsgView.Hint(GameGlobal.GetLang("您的战功不足，无法修炼，参与公会刺探、货运可获得大量战功"));
            return;
        }
        if (!this.CheckRoleMoney())
        {
            HintMsgView.Hint(GameGlobal.GetLang("您的金币不足，无法修炼，可在活动界面参与各类活动获得大量金币"));
            return;
        }
        if (!this.CheckBuildingLevel())
        {
            HintMsgView.Hint(GameGlobal.GetLang("修炼场等级不足，无法修炼，提升修炼场等级可提升修炼技能的等级上限"));
            return;
        }
        if (!this.CheckRoleLevel())
        {
            HintMsgView.Hint(GameGlobal.GetLang("您的等级不足，无法修炼，一条龙产出大量经验，每日不可错过"));
            return;
        }
        if (!this.checkRoleAttr())
        {
            string[] buttonList = new string[]
            {
                GameGlobal.GetLang("取消"),
                GameGlobal.GetLang("确定")
            };
            string tips = GameGlobal.GetLang("你的职业不适合选择该项修炼呢！你确定要继续选择该项修炼吗？");
            int[] top = new int[]
            {
                1,
                0
            };
            // Index 2 sends the single-training request under a network wait, and index 1 cancels.
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), tips, buttonList, delegate(int i)
            {
                switch (i)
                {
                case 1:
                    break;
                case 2:
                    HintMsgView.ShowNetWaiting(30f, 1f);
                    GameNetworkManager.SpriteBangHuiXiuLian(this._nowSelectedSkill.SkillID);
                    break;
                }
            }, "default", false, 0, 3, false, false, top, true);
            return;
        }
        // NotifyPractice hides this wait when the refresh event arrives.
        HintMsgView.ShowNetWaiting(30f, 1f);
        GameNetworkManager.SpriteBangHuiXiuLian(this._nowSelectedSkill.SkillID);
    }

    /// <summary>
    /// The first call builds one tab per entry of ConfigGuild.guildBuffersType, in the dictionary's
    /// enumeration order, from the _skillTabObj template. Later calls only reselect, turning on the
    /// tab whose type is 1.
    /// </summary>
    public void InitPracticeTopInfo()
    {

        if (this._skillTabDic.Count > 0)
        {
            // Every tab is turned off before the type-1 tab is turned on, so that assignment is a
            // real change. Unity's Toggle raises onValueChanged only on a change, so the list is
            // rebuilt even if that tab was already on.
            foreach (KeyValuePair<Toggle, int> current in this._skillTabDic)
            {
                current.Key.isOn = false;
                if (current.Value == 1)
                {
                    current.Key.isOn = true;
                }
            }
        }
        else
        {
            int createdTabCount = 0;

            foreach (KeyValuePair<int,GuildBuffersType> buffersType in DataTableManager.Get<ConfigGuild>().guildBuffersType)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._skillTabObj);
                gameObject.transform.SetParent(this._skillTabObj.transform.parent);
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localScale = Vector3.one;
                gameObject.SetActive(true);
                Text tabText = gameObject.transform.Find("Text").GetComponent<Text>();
                tabText.text = GameGlobal.GetLang(buffersType.Value.Name);
                tabText.color = Color.white;
                Toggle tabToggle = gameObject.GetComponent<Toggle>();
                // The stored type is what OnSelectGuildSkillTabItem copies into _nowTabIndex for
                // matching against FamilyBuffer.BufferType.
                this._skillTabDic[tabToggle] = buffersType.Value.Type;
                // The listener is attached before isOn is set, so turning the first tab on below
                // already runs OnSelectGuildSkillTabItem and builds the list.
                tabToggle.onValueChanged.AddListener(delegate(bool isOn)
                {
                    this.OnSelectGuildSkillTabItem(isOn, tabToggle);
                });
                // Only the first created tab ends up on, since createdTabCount rises just once.
                tabToggle.isOn = false;
                if (createdTabCount == 0)
                {
                    tabToggle.isOn = true;
                    createdTabCount++;
                }
            }
            this._practiceTxt.text = PlayerInfo.GetStr(PlayerInfo.Type.Xiulian);
        }
    }

    /// <summary>
    /// Plays a sound on every change. Only a tab turning on stores its type in _nowTabIndex and
    /// rebuilds the list; a toggle missing from _skillTabDic makes TryGetValue write 0.
    /// </summary>
    private void OnSelectGuildSkillTabItem(bool isOn, Toggle toggle)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        Text tabText = toggle.gameObject.transform.Find("Text").GetComponent<Text>();
        if (isOn)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            this._skillTabDic.TryGetValue(toggle, out this._nowTabIndex);
            this.RefreshLeftSkillPanel();
        }
    }

    /// <summary>
    /// Hides the network wait and reads the level of the building with BuildingId 2. It then
    /// rewrites the existing pooled items from the updated BHSkillData instead of rebuilding them.
    /// </summary>
    private void NotifyPractice(int skillid)
    {
        HintMsgView.HideNetWaiting();
        int itemIndex = 0;
        int practiceHallLevel = 0;

        foreach (BangHuiBuildingItemData building in PlayerInfo.MyGuildDetailData.Buildings)
        {
            if (building.BuildingId == 2)
            {
                practiceHallLevel = building.BuildingLevel;
                break;
            }
        }

        // The filter matches RefreshLeftSkillPanel's, so the n-th matching skill maps to
        // _practiceItemPool[n]. familyBuffers is indexed directly here, so a skill id or level
        // without a row throws KeyNotFoundException.
        for (int i = 0; i < GameGlobal.Data.roleData.BHSkillData.Count; i++)
        {
            if (DataTableManager.Get<ConfigGuild>().familyBuffers[GameGlobal.Data.roleData.BHSkillData[i].SkillId][GameGlobal.Data.roleData.BHSkillData[i].SkillLevel].BufferType == this._nowTabIndex)
            {
                FamilyBuffer familyBuffer = DataTableManager.Get<ConfigGuild>().familyBuffers[GameGlobal.Data.roleData.BHSkillData[i].SkillId][GameGlobal.Data.roleData.BHSkillData[i].SkillLevel];
                GameObject gameObject = this._practiceItemPool[itemIndex];
                gameObject.transform.Find("Titel").GetComponent<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigBuff>().GetNodeByID(familyBuffer.BufferId[0]).buffName);

                Slider progressSlider = gameObject.transform.Find("Slider").GetComponent<Slider>();
                // The slider is hidden when no building with id 2 was found or its level is 0,
                // since practiceHallLevel then stays 0.
                progressSlider.gameObject.SetActive(!(practiceHallLevel == 0));

                // Progress is Exp over the level's UpperLimit, for example 250 / 1000 gives 0.25;
                // an UpperLimit of 0 shows 0.
                progressSlider.value = (familyBuffer.UpperLimit == 0) ? 0f : (GameGlobal.Data.roleData.BHSkillData[i].Exp / (float)familyBuffer.UpperLimit);

                Text levelText = gameObject.transform.Find("LvText").GetComponent<Text>();
                StringBuilder stringBuilder = new StringBuilder();
                if (practiceHallLevel == 0)
                {
                    stringBuilder.Append(GameGlobal.GetLang("未开启"));
                }
                else
                {
                    stringBuilder.Append("Lv.").Append(familyBuffer.Level);
                }
                levelText.text = stringBuilder.ToString();

                Toggle itemToggle = gameObject.GetComponent<Toggle>();
                // The toggle's row is replaced before it is switched on, so OnSelectGuildSkillItem
                // reads the new level's row.
                this._practiceDic[itemToggle] = familyBuffer;
                // If the item is off, turning it on fires its listener, which selects and redraws.
                // If it is already on, no change event fires, so the selection and right panel are
                // updated here directly.
                if (familyBuffer.SkillID == skillid && !itemToggle.isOn)
                {
                    itemToggle.isOn = true;
                }
                else if (familyBuffer.SkillID == skillid && itemToggle.isOn)
                {
                    this._nowSelectedSkill = familyBuffer;
                    this.RefreshRightSkillInfos();
                }
                itemIndex++;
            }
        }
    }


    /// <summary>
    /// Rebuilds the left list for _nowTabIndex. It destroys the previous clones, then creates one
    /// item per BHSkillData entry whose current-level row has the tab's BufferType.
    /// </summary>
    private void RefreshLeftSkillPanel()
    {
        this._practiceTxt.text = PlayerInfo.GetStr(PlayerInfo.Type.Xiulian);
        int practiceHallLevel = 0;
        using (List<BangHuiBuildingItemData>.Enumerator enumerator = PlayerInfo.MyGuildDetailData.Buildings.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                BangHuiBuildingItemData current = enumerator.Current;
                if (current.BuildingId == 2)
                {
                    practiceHallLevel = current.BuildingLevel;
                    break;
                }
            }
        }
        // Unity defers Destroy to the end of the frame, but the pool is cleared at once so the new
        // clones start at index 0.
        foreach (GameObject spawnedItem in this._practiceItemPool)
        {
            UnityEngine.Object.Destroy(spawnedItem);
        }
        this._practiceItemPool.Clear();
        if (GameGlobal.Data.roleData.BHSkillData != null)
        {
            for (int i = 0; i < GameGlobal.Data.roleData.BHSkillData.Count; i++)
            {
                Dictionary<int, FamilyBuffer> dictionary = null;
                // TryGetValue at both levels avoids throwing when the skill id or level has no
                // row, unlike the direct indexing in NotifyPractice.
                DataTableManager.Get<ConfigGuild>().familyBuffers.TryGetValue(GameGlobal.Data.roleData.BHSkillData[i].SkillId, out dictionary);
                FamilyBuffer familyBuffer = default(FamilyBuffer);
                if (dictionary != null)
                {
                    dictionary.TryGetValue(GameGlobal.Data.roleData.BHSkillData[i].SkillLevel, out familyBuffer);
                }

                if (familyBuffer.BufferType == this._nowTabIndex)
                {
                    FamilyBuffer v = familyBuffer;
                    GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._practiceItem);
                    gameObject.transform.SetParent(this._practiceItem.transform.parent);
                    gameObject.transform.localPosition = Vector3.zero;
                    gameObject.transform.localScale = Vector3.one;
                    gameObject.SetActive(true);
                    NodeBuff nodeBuffer = DataTableManager.Get<ConfigBuff>().GetNodeByID(v.BufferId[0]);
                    gameObject.transform.Find("Titel").GetComponent<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigBuff>().GetNodeByID(v.BufferId[0]).buffName);

                    Slider progressSlider = gameObject.transform.Find("Slider").GetComponent<Slider>();
                    progressSlider.gameObject.SetActive(!(practiceHallLevel == 0));
                    progressSlider.value = (v.UpperLimit == 0) ? 0f : (GameGlobal.Data.roleData.BHSkillData[i].Exp / (float)v.UpperLimit);

                    Text levelText = gameObject.transform.Find("LvText").GetComponent<Text>();
                    StringBuilder stringBuilder = new StringBuilder();

                    if (practiceHallLevel == 0)
                    {
                        stringBuilder.Append(GameGlobal.GetLang("未开启"));
                    }
                    else
                    {
                        stringBuilder = stringBuilder.Append("Lv.").Append(v.Level);
                    }
                    levelText.text = stringBuilder.ToString();

                    Toggle toggle = gameObject.GetComponent<Toggle>();
                    this._practiceDic[toggle] = v;
                    // The listener is attached before the first item is turned on, so that turn-on
                    // immediately selects it and fills the right panel.
                    toggle.onValueChanged.AddListener(delegate(bool isOn)
                    {
                        this.OnSelectGuildSkillItem(isOn, toggle);
                    });
                    // Only the item created while the pool is still empty is switched on.
                    if (this._practiceItemPool.Count < 1)
                    {
                        toggle.isOn = true;
                    }
                    this._practiceItemPool.Add(gameObject);
                }
            }
        }

        // No skill in this tab: the mask covers the right panel, which would otherwise still show
        // the previous selection.
        if (this._practiceItemPool.Count <= 0)    
        {
            HideRightSkillInfo();
        }
    }

    private void HideRightSkillInfo()
    {
        _skillInfoMask.SetActive(true);
    }

    /// <summary>
    /// On a turn-on the selection is read from _practiceDic. The right panel is redrawn either way,
    /// so a turn-off redraws the skill still held in _nowSelectedSkill.
    /// </summary>
    private void OnSelectGuildSkillItem(bool isOn, Toggle toggle)
    {
        if (isOn)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            this._nowSelectedSkill = this._practiceDic[toggle];
        }
        this.RefreshRightSkillInfos();
    }
    /// <summary>
    /// Fills the right panel from _nowSelectedSkill and the role entry found by GetSkillDataByID,
    /// which must exist for the selected id and level.
    /// </summary>
    private void RefreshRightSkillInfos()
    {
        this._practiceTxt.text = PlayerInfo.GetStr(PlayerInfo.Type.Xiulian);
        int practiceHallLevel = 0;
        using (List<BangHuiBuildingItemData>.Enumerator enumerator = PlayerInfo.MyGuildDetailData.Buildings.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                BangHuiBuildingItemData current = enumerator.Current;
                if (current.BuildingId == 2)
                {
                    practiceHallLevel = current.BuildingLevel;
                    break;
                }
            }
        }
        RoleBangHuiSkillItemData skillDataByID = this.GetSkillDataByID();
        NodeBuff nodeBuffer = DataTableManager.Get<ConfigBuff>().GetNodeByID(this._nowSelectedSkill.BufferId[0]);  
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("Lv.").Append(this._nowSelectedSkill.Level);
        string libLukuang_MaxLv = stringBuilder.ToString();
        this._skillNameTxt.text = GameGlobal.GetLang(DataTableManager.Get<ConfigBuff>().GetNodeByID(this._nowSelectedSkill.BufferId[0]).buffName) + ":";
        this._skillName.text = GameGlobal.GetLang(libLukuang_MaxLv);
        int maxLv = this.GetMaxLv();
        // Below max level the bar shows Exp/UpperLimit, for example "250/1000" at 0.25; at max it
        // shows MAX and is full.
        if (maxLv > skillDataByID.SkillLevel)
        {
            StringBuilder stringBuilder2 = new StringBuilder();
            this._skillExpText.text = stringBuilder2.Append(skillDataByID.Exp).Append("/").Append(this._nowSelectedSkill.UpperLimit).ToString();
            this._skillExp.value = (this._nowSelectedSkill.UpperLimit == 0) ? 0f : (skillDataByID.Exp / ((float)this._nowSelectedSkill.UpperLimit));
        }
        else
        {
            this._skillExpText.text = "MAX";
            this._skillExp.value = 1f;
        }

        string skillDesc = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("当前等级:"), "FFF43D") + "\n" + GameGlobal.GetLang(DataTableManager.Get<ConfigBuff>().GetNodeByID(this._nowSelectedSkill.BufferId[0]).tips);
        this._guildSkillDes.text = skillDesc;
        // Below max, the description gains the next level's tips and two conditions, each coloured
        // by setSkillLevelUnlockLevelColor. The building condition is compared with
        // practiceHallLevel and the role condition with the role's level.
        if (skillDataByID.SkillLevel < maxLv)
        {
            skillDesc = string.Concat(new string[]
            {
                skillDesc,
                "\n",
                GlobalMethod.ChangeStrColor(GameGlobal.GetLang("下一级:"), "FFF43D"),
                "\n",
                GameGlobal.GetLang(DataTableManager.Get<ConfigBuff>().GetNodeByID(GetBufferIdBySkillIDandLv(skillDataByID.SkillId, skillDataByID.SkillLevel + 1).BufferId[0]).tips),
                "\n",
                GlobalMethod.ChangeStrColor(GameGlobal.GetLang("升级条件:"), "FFF43D"),
                "\n",
                string.Format(GameGlobal.GetLang("修炼场{0}级"), this.setSkillLevelUnlockLevelColor(skillDataByID, 1, practiceHallLevel)),
                "    ",
                string.Format(GameGlobal.GetLang("角色{0}级"), this.setSkillLevelUnlockLevelColor(skillDataByID, 2, 0))
            });
            this._guildSkillDes.text = skillDesc;
        }
        // One training's costs are written to the _need labels and then parsed back to colour the
        // owned amounts, the same rule RefreshCoin applies on later coin changes.
        string[] costFields = this._nowSelectedSkill.BufferLimit.Split(new char[]
        {
            '|'
        });
        this._need1.text = costFields[0];
        this._need2.text = costFields[1];
        int needContribution = 0;
        int needCoins = 0;
        int.TryParse(this._need1.text, out needContribution);
        int.TryParse(this._need2.text, out needCoins);
        long bangGong = PlayerInfo.GetLong(PlayerInfo.Type.BangGong);
        long gold = PlayerInfo.GetLong(PlayerInfo.Type.Money1) + PlayerInfo.GetLong(PlayerInfo.Type.Money2);

        this._own1.text = (needContribution <= bangGong ? GlobalMethod.ChangeNumColor(bangGong) : string.Format("<color=#ed4343>{0}</color>", bangGong));
        this._own2.text = (needCoins <= gold ? GlobalMethod.ChangeNumColor(gold) : string.Format("<color=#ed4343>{0}</color>", gold));
        // Exactly at max the header says the skill is maxed; otherwise it shows the cap from
        // GetMaxLv.
        if (maxLv == skillDataByID.SkillLevel)
        {
            this._skillMaxLvTxt.text = GameGlobal.GetLang("已满级");
            this._skillMaxLv.text = string.Empty;
        }
        else
        {
            this._skillMaxLvTxt.text = GameGlobal.GetLang("等级上限:");
            StringBuilder stringBuilder3 = new StringBuilder();
            stringBuilder3.Append("Lv.").Append(maxLv);
            this._skillMaxLv.text = stringBuilder3.ToString();
        }
        // The filled panel is revealed by hiding the mask that HideRightSkillInfo shows.
        _skillInfoMask.SetActive(false);
    }

    /// <summary>
    /// Returns the next level's requirement as coloured text. Number 1 compares UnlockLevel with
    /// practicelevel and number 2 compares AvatarLevel with the role's Level; ff3d3d is used when
    /// below, 4fff85 otherwise. Any other number returns an empty string, and a missing next-level
    /// row throws.
    /// </summary>
    private string setSkillLevelUnlockLevelColor(RoleBangHuiSkillItemData skillData, int number, int practicelevel = 0)
    {
        string colorstr = string.Empty;

        if(number == 1)
        {
            int unlocklevel;

            FamilyBuffer skillbBuffer = GetBufferIdBySkillIDandLv(skillData.SkillId, skillData.SkillLevel + 1);
            unlocklevel = skillbBuffer.UnlockLevel;

            colorstr = GlobalMethod.ChangeStrColor(unlocklevel.ToString(),practicelevel < unlocklevel ? "ff3d3d" : "4fff85");
        }

        if (number == 2)
        {
            int unlocklevel = GetBufferIdBySkillIDandLv(skillData.SkillId, skillData.SkillLevel + 1).AvatarLevel;
            colorstr = GlobalMethod.ChangeStrColor(unlocklevel.ToString(), GameGlobal.Data.roleData.Level < unlocklevel ? "ff3d3d" : "4fff85");
        }

        return colorstr;
    }
    
    /// <summary>
    /// Linear search of BHSkillData for the entry with the selected SkillID and Level; returns null
    /// when none matches.
    /// </summary>
    private RoleBangHuiSkillItemData GetSkillDataByID()
    {
        using (List<RoleBangHuiSkillItemData>.Enumerator enumerator = GameGlobal.Data.roleData.BHSkillData.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                RoleBangHuiSkillItemData current = enumerator.Current;
                if (current.SkillId == _nowSelectedSkill.SkillID && current.SkillLevel == _nowSelectedSkill.Level)
                {
                    return current;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The result is set by the last entry the enumerator yields: that entry's Level if above the
    /// selected level, otherwise the selected level. For rows 0 to 5 enumerated in order with level
    /// 2 selected, it returns 5; an empty dictionary gives 0.
    /// </summary>
    private int GetMaxLv()
    {
        int result = 0;
        using (Dictionary<int, FamilyBuffer>.Enumerator enumerator = DataTableManager.Get<ConfigGuild>().familyBuffers[this._nowSelectedSkill.SkillID].GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, FamilyBuffer> current = enumerator.Current;
                FamilyBuffer value = current.Value;
                result = ((value.Level <= this._nowSelectedSkill.Level) ? this._nowSelectedSkill.Level : current.Value.Level);
            }
        }
        return result;
    }

    /// <summary>
    /// Looks up the row for a skill id and level by direct indexing, so a missing id or level
    /// throws KeyNotFoundException. Callers pass SkillLevel + 1 to read the next level's
    /// requirements.
    /// </summary>
    public static FamilyBuffer GetBufferIdBySkillIDandLv(int skillID, int lv)
    {
        return DataTableManager.Get<ConfigGuild>().familyBuffers[skillID][lv];
    }

    /// <summary>
    /// True when BangGong covers field 0 of BufferLimit, the cost of one training.
    /// </summary>
    private bool CheckZhanGong()
    {
        string[] costFields = this._nowSelectedSkill.BufferLimit.Split(new char[]
        {
            '|'
        });
        return GameGlobal.Data.roleData.BangGong >= int.Parse(costFields[0]);
    }

    /// <summary>
    /// Top level means the config has no row for SkillLevel + 1; for example, rows 0 to 10 with
    /// SkillLevel 10 gives true.
    /// </summary>
    private bool IsSkillAtTopLevel()
    {
        RoleBangHuiSkillItemData skillDataByID = this.GetSkillDataByID();
        return !DataTableManager.Get<ConfigGuild>().familyBuffers[skillDataByID.SkillId].ContainsKey(skillDataByID.SkillLevel + 1);
    }

    /// <summary>
    /// Finds the guild building whose BuildingId equals the next level's BuildId. Returns false if
    /// that building is below UnlockLevel or the guild has none.
    /// </summary>
    private bool CheckBuildingLevel()
    {
        RoleBangHuiSkillItemData skillDataByID = this.GetSkillDataByID();
        FamilyBuffer bufferIdBySkillIDandLv = GetBufferIdBySkillIDandLv(skillDataByID.SkillId, skillDataByID.SkillLevel + 1);
        using (List<BangHuiBuildingItemData>.Enumerator enumerator = PlayerInfo.MyGuildDetailData.Buildings.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                BangHuiBuildingItemData current = enumerator.Current;
                if (current.BuildingId == bufferIdBySkillIDandLv.BuildId)
                {
                    if (current.BuildingLevel < bufferIdBySkillIDandLv.UnlockLevel)
                    {
                        return false;
                    }
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The effective role level is Level plus ChangeLifeCount * 100; for example, Level 80 with one
    /// ChangeLifeCount gives 180, which must reach the next level's AvatarLevel.
    /// </summary>
    private bool CheckRoleLevel()
    {
        RoleBangHuiSkillItemData skillDataByID = this.GetSkillDataByID();
        FamilyBuffer bufferIdBySkillIDandLv = GetBufferIdBySkillIDandLv(skillDataByID.SkillId, skillDataByID.SkillLevel + 1);
        return bufferIdBySkillIDandLv.AvatarLevel <= GameGlobal.Data.roleData.Level + GameGlobal.Data.roleData.ChangeLifeCount * 100;
    }

    /// <summary>
    /// Returns true unless the role's Occupation is absent from the next level's '|'-separated
    /// LimitProfession and the skill has neither level nor exp. Every field must parse as an int,
    /// or int.Parse throws; a null role entry returns true before any lookup.
    /// </summary>
    private bool checkRoleAttr()
    {
        RoleBangHuiSkillItemData skillDataByID = this.GetSkillDataByID();
        if (skillDataByID == null)
        {
            return true;
        }
        FamilyBuffer bufferIdBySkillIDandLv = GetBufferIdBySkillIDandLv(skillDataByID.SkillId, skillDataByID.SkillLevel + 1);
        string[] professions = bufferIdBySkillIDandLv.LimitProfession.Split(new char[]
        {
            '|'
        });
        RoleData roleData = GameGlobal.Data.roleData;
        if (roleData == null)
        {
            return true;
        }
        bool isProfessionAllowed = false;
        int occupation = roleData.Occupation;
        for (int i = 0; i < professions.Length; i++)
        {
            if (int.Parse(professions[i]) == occupation)
            {
                isProfessionAllowed = true;
                break;
            }
        }
        if (!isProfessionAllowed && skillDataByID.SkillLevel <= 0 && skillDataByID.Exp <= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// One training's coin cost, field 1, must not exceed Money1 plus YinLiang; BangGong is checked
    /// separately by CheckZhanGong.
    /// </summary>
    private bool CheckRoleMoney()
    {
        string[] costFields = this._nowSelectedSkill.BufferLimit.Split(new char[]
        {
            '|'
        });
        int coinCost = int.Parse(costFields[1]);
        long availableCoins = GameGlobal.Data.roleData.Money1 + GameGlobal.Data.roleData.YinLiang;
        if (coinCost > availableCoins)
        {
            return false;
        }
        return true;
    }
}
