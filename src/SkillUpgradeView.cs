/*
 * Shows a skill's current level beside its next one and lets the player spend experience and gold
 * to upgrade it. Everything works from a list whose item 0 is the current level and item 1, when
 * present, the next level. RefreshData fills the texts from that list and rebinds the upgrade
 * button; it runs on entry and again whenever the "RefreshSkillUpgradePanel" event carries a new
 * list. Server money messages and the experience event write the role's money and recolor the
 * owned amounts. The static region turns the experience spent across the role's skills into a
 * cultivation value, using a table that LoadMagickaConfig builds from the cultivation config.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using System;
using DG.Tweening;
using System.Collections.Generic;
using TeldeRia.Common.EvnetSystem;
using UIFramework;
using TeldeRia.Network.EventSystem;
using TeldeRia.Common;

public class SkillUpgradeView : BaseView
{
    Text txt_skill_name,old_skill_desc, new_skill_desc,
    spent_exp, spent_gold, own_exp, own_gold,txt_max_lv,txt_otherFill;

    Image img_spent_gold, img_own_gold;

    /// <summary>
    /// Channels are given on a 0–255 scale and divided into Unity's 0–1 range; red marks an amount
    /// the role cannot afford.
    /// </summary>
    Color yellow = new Color(242/255.0f,221/255.0f,189/255.0f,1);
    Color red = new Color(237/255.0f, 67/255.0f, 67 / 255.0f,1);

    Transform lay_desc;

    Text txt_leftMoneng, txt_rightMoneng;
    Transform trans_rightMoneng;

    Button btn_upgrade;
    Text txt_upgrade;

    /// <summary>
    /// Item 0 is the current level and item 1, if any, the next; the button listener and the
    /// handlers read this field at call time, so they use the list last set by RefreshData.
    /// </summary>
    List<SkillModel> list;

    bool btnIsEnable;


    void Awake()
    {
        // Each listener is tied to this GameObject; the two server messages carry new Money1 and
        // YinLiang values, and the subscribed event passes a fresh level list to RefreshData.
        MonoEventManager.AddServerMsgListener(this.gameObject, (int)TCPServerCmds.CMD_SPR_MONEYCHANGE, Respose_Money1Change);
        MonoEventManager.AddServerMsgListener(this.gameObject, (int)TCPServerCmds.CMD_SPR_USERYINLIANGCHANGE, Respose_Money2Change);
        MonoEventManager.Subscribe<List<SkillModel>>(this.gameObject, "RefreshSkillUpgradePanel", "Skill", RefreshData);

        MonoEventManager.Subscribe(this.gameObject, LogicEventName.EVE_ExpChange, LogicEventName.GROUP_UI, UpdateMyExp);

        transform.Find("bg/btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            //播放界面关闭按钮音效
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.SkillUpgradeView);
        });

        txt_leftMoneng = transform.Find("group_middle/group_desc/left_item/txt_moneng/moneng").GetComponent<Text>();
        txt_rightMoneng = transform.Find("group_middle/group_desc/right_item/txt_moneng/moneng").GetComponent<Text>();
        trans_rightMoneng = transform.Find("group_middle/group_desc/right_item/txt_moneng");

        txt_skill_name = transform.Find("bg/lab_title").GetComponent<Text>();
        old_skill_desc = transform.Find("group_middle/group_desc/left_item/txt_content").GetComponent<Text>();
        new_skill_desc = transform.Find("group_middle/group_desc/right_item/txt_content").GetComponent<Text>();

        lay_desc = transform.Find("group_middle/lay_desc");
        spent_exp = lay_desc.Find("spent_item1/txt_num").GetComponent<Text>();
        spent_gold = lay_desc.Find("spent_item3/txt_num").GetComponent<Text>();
        img_spent_gold = lay_desc.Find("spent_item3/txt_num/Image").GetComponent<Image>();

        own_exp = lay_desc.Find("spent_item2/txt_num").GetComponent<Text>();
        own_gold = lay_desc.Find("spent_item4/txt_num").GetComponent<Text>();
        img_own_gold = lay_desc.Find("spent_item4/txt_num/Image").GetComponent<Image>();

        txt_otherFill = transform.Find("txt_OtherFill").GetComponent<Text>();


        txt_max_lv = transform.Find("group_middle/txt_max_lv").GetComponent<Text>();

        btn_upgrade = transform.Find("btn_upgrade").GetComponent<Button>();
        txt_upgrade = transform.Find("btn_upgrade/Text").GetComponent<Text>();

        // Hidden until RefreshData finds Money1 short of the cost while YinLiang exceeds it.
        txt_otherFill.gameObject.SetActive(false);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // The list comes from SkillUpgradeContext's Data; a context built without a list gives
        // null, and RefreshData answers null by popping the view.
        List<SkillModel> skill_list = this.UItype.Data as List<SkillModel>;
        RefreshData(skill_list);       
    }

    public override void StartEx()
    {
        base.StartEx();
        // The cultivation table is static, so it is loaded only while empty and then shared by
        // every instance.
        if (_MagickaConfigList.Count <= 0)
        {
            LoadMagickaConfig();
        }
    }

    #region 设置技能信息
    void RefreshData(List<SkillModel> skill_list)
    {
        list = skill_list;

        if (list != null && list.Count > 0)
        {
            // At the table's top level the title shows "Lvmax"; any bonus from Skill_add_level is
            // appended, e.g. level 5 with bonus 2 gives "Name  Lv5+2".
            if (list[0].SkillLevel == SkillView.GetMaxLevelSkill(list[0].ResID))
            {
                txt_upgrade.text = GameGlobal.GetLang("等级已满");
                if (list[0].Skill_add_level > 0)
                {
                    txt_skill_name.text = string.Format("{0}  Lvmax+{1}", GameGlobal.GetLang(list[0].ShowName), list[0].Skill_add_level);
                }
                else
                {
                    txt_skill_name.text = string.Format("{0}  Lvmax", GameGlobal.GetLang(list[0].ShowName));
                }
            }
            else
            {
                txt_upgrade.text = GameGlobal.GetLang("升级技能");
                if (list[0].Skill_add_level > 0)
                {
                    txt_skill_name.text = string.Format("{0}  Lv{1}+{2}",  GameGlobal.GetLang(list[0].ShowName), list[0].SkillLevel, list[0].Skill_add_level);
                }
                else
                {
                    txt_skill_name.text = string.Format("{0}  Lv{1}", GameGlobal.GetLang(list[0].ShowName), list[0].SkillLevel);
                }
            }
            old_skill_desc.text = GameGlobal.GetLang(list[0].ShowDescription);

            // Available experience is Experience plus RoleProperExp and available money is Money1
            // plus YinLiang, the same sums CheckItem tests.
            long need_exp =  GameGlobal.Data.roleData.Experience+ GameGlobal.Data.roleData.RoleProperExp;
            own_exp.text = GlobalMethod.ChangeNumColor(need_exp);
            long need_money = GameGlobal.Data.roleData.Money1 + GameGlobal.Data.roleData.YinLiang;

            // A one-item list means no next level, so the costs show 0 and the cost block is
            // swapped for the max-level label.
            if (list.Count == 1)
            {
                spent_exp.text = GlobalMethod.ChangeNumColor(0L);
                spent_gold.text = GlobalMethod.ChangeNumColor(0L);
                
                new_skill_desc.text = GameGlobal.GetLang("技能已到最高等级");
                txt_max_lv.gameObject.SetActive(true);
                lay_desc.gameObject.SetActive(false);
                EnableButton(false);
            }
            else if (list.Count > 1)
            {
                long need_exp1 = list[1].LevelUpEXP;
                int need_money1 = list[1].LevelUpGold;
                // A negative table cost is shown as 0.
                spent_exp.text = need_exp1 >= 0 ? GlobalMethod.ChangeNumColor(need_exp1) : GlobalMethod.ChangeNumColor(0L);
                spent_gold.text = need_money1 >= 0 ? GlobalMethod.ChangeNumColor(need_money1) : GlobalMethod.ChangeNumColor(0L);

                // The gold cost is parsed back from the text just written to spent_gold.
                long gold = GlobalMethod.StrToLong(spent_gold.text);
                // YinLiang's amount and icon replace Money1's only when Money1 is below the cost
                // and not positive: Money1 0 against cost 500 shows YinLiang, while Money1 100
                // against cost 500 still shows Money1.
                string goodIcon = (GameGlobal.Data.roleData.Money1 < gold && GameGlobal.Data.roleData.Money1 <= 0) ? "Icon_jinbi" : "Icon_baiidng";

                own_gold.text = GameGlobal.Data.roleData.Money1 < gold && GameGlobal.Data.roleData.Money1 <= 0 ? GlobalMethod.ChangeNumColor(GameGlobal.Data.roleData.YinLiang):GlobalMethod.ChangeNumColor(GameGlobal.Data.roleData.Money1);
                spriteLoaderExt.LoadSprite(img_spent_gold, "common", goodIcon);
                spriteLoaderExt.LoadSprite(img_own_gold, "common", goodIcon);

                // The top-up note appears when Money1 alone is short but YinLiang alone exceeds
                // the cost.
                if (GameGlobal.Data.roleData.Money1 < gold && GameGlobal.Data.roleData.YinLiang > gold)
                {
                    txt_otherFill.gameObject.SetActive(true);
                    txt_otherFill.text = GameGlobal.GetLang("不足的部分将从金币补足");

                }
                else
                {
                    txt_otherFill.gameObject.SetActive(false);
                }
                
                txt_leftMoneng.text = PlayerInfo.GetStr(PlayerInfo.Type.Xiuwei);
                // Previews cultivation as if this skill were one level higher. GetAllExp bumps
                // this ResID by a level, CalculInnerBeauty maps the total to a value times 10000,
                // and dividing by 10000 gives the fixed-point figure.
                txt_rightMoneng.text = string.Format("{0:F}", CalculInnerBeauty(GetAllExp(list[1].ResID)) / 10000.0f);

                // Owned experience turns red when the next level needs more than the role has.
                own_exp.text = need_exp1 <= need_exp ? GlobalMethod.ChangeNumColor(need_exp) : GlobalMethod.ChangeStrColor((int)need_exp, "ff0000");
                if (need_money1 > need_money)
                {
                    own_gold.color = red;
                }

                // Effective level adds 100 per ChangeLifeCount: level 50 with a count of 2 gives
                // 250, which is compared with ActivateLevel.
                int level = GameGlobal.Data.roleData.Level + 100 * GameGlobal.Data.roleData.ChangeLifeCount;

                if (list[0].Skill_add_level > 0)
                {
                    SkillLogicData skill;
                    // With a bonus level, the next description comes from the row at the next
                    // level's SkillId plus the bonus, e.g. SkillId 1003 with bonus 2 reads row
                    // 1005; a missing row leaves the previous text.
                    if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(list[1].SkillId + list[0].Skill_add_level, out skill))
                    {
                        new_skill_desc.text = GameGlobal.GetLang(skill.ShowDescription);
                    }
                }
                else
                {
                    new_skill_desc.text = GameGlobal.GetLang(list[1].ShowDescription);
                }

                
                string tip = string.Empty;
                // Types 0 and 1 are gated by effective level and a prerequisite skill; type 2 is
                // gated by cultivation. The gate value decides the layout: above 0 shows the
                // costs, below 0 shows the max-level label, and exactly 0 shows neither.
                switch (list[1].SkillType)
                {
                    case 0:
                    case 1:
                        {
                            int activeLevel = list[1].ActivateLevel;

                            if (level < activeLevel)
                            {
                                // The requirement is red when the level falls short and plain when
                                // it is met; no requirement line is added when it is 0 or less.
                                tip = "\n\n" + string.Format("<color=#ED4343>{0}:{1}</color>", GameGlobal.GetLang("需求等级"), activeLevel);
                            }
                            else if (activeLevel > 0)
                            {
                                tip = "\n\n" + string.Format("{0}:{1}", GameGlobal.GetLang("需求等级"), activeLevel);
                            }

                            EnableButton(list[1].ActivateLevel > 0);

                            txt_max_lv.gameObject.SetActive(list[1].ActivateLevel < 0);
                            lay_desc.gameObject.SetActive(list[1].ActivateLevel > 0);

                            SkillLogicData left_skill;
                            // The prerequisite comes from LiftSkillId and is skipped when it is
                            // this same skill (same ResID).
                            if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(list[1].LiftSkillId, out left_skill) && list[1].ResID != left_skill.ResID)
                            {
                                int index = GameGlobal.Data.roleData.SkillDataList.FindIndex(x => { return x.SkillID == left_skill.ResID; });
                                // Adds a red line naming the prerequisite when the role lacks it
                                // (index -1) or holds it below the required level.
                                if (index == -1 || GameGlobal.Data.roleData.SkillDataList[index].SkillLevel < left_skill.SkillLevel)
                                {
                                    int level_left = left_skill.SkillLevel;
                                    string name = left_skill.ShowName;
                                    tip += "\n" + "<color=#ED4343>" + string.Format(GameGlobal.GetLang("需要{0}{1}级"), GameGlobal.GetLang(name), level_left) + "</color>";
                                }
                            }


                           
                        }
                        break;
                    case 2:
                        {
                            // innerBeauty is stored times 10000, so 35000 becomes 3.5 before the
                            // comparison with UnlockMGR.
                            float beaugty = GameGlobal.Data.roleData.innerBeauty / 10000.0f;
                            if (beaugty < list[1].UnlockMGR)
                            {
                                tip = "\n\n" + string.Format(GameGlobal.GetLang("<color=#ED4343>需要修为达到{0},才可升级</color>"), list[1].UnlockMGR);
                            }

                            EnableButton(list[1].UnlockMGR > 0);
                            txt_max_lv.gameObject.SetActive(list[1].UnlockMGR < 0);
                            lay_desc.gameObject.SetActive(list[1].UnlockMGR > 0);
                        }
                        break;
                }
                // Any requirement lines are appended after the next level's description.
                new_skill_desc.text += tip;
            }
            // RefreshData runs again on every refresh event, so old listeners are removed first;
            // otherwise one click would fire several times.
            btn_upgrade.onClick.RemoveAllListeners();
            btn_upgrade.onClick.AddListener(() =>
            {
                if (list.Count > 1)
                {
                    // CheckItem returns empty when the upgrade may proceed, otherwise the message
                    // to hint.
                    string info = CheckItem(list[1]);

                    long exp =  list[1].LevelUpEXP;
                    int gold = list[1].LevelUpGold;


                    if (string.IsNullOrEmpty(info))
                    {
                        // The server request uses the DbID of the role's learned skill; an
                        // unlearned skill gives 0 and nothing is sent.
                        int dbid = GetSkillDBid(list[0].ResID);
                        if (dbid > 0)
                        {

                            // Asks for confirmation when Money1 is positive but below the cost and
                            // the combined money covers it: cost 500 with Money1 200 and YinLiang
                            // 1000 asks to spend 300 more.
                            if(gold < GameGlobal.Data.roleData.Money1 + GameGlobal.Data.roleData.YinLiang && GameGlobal.Data.roleData.Money1 > 0&&gold>GameGlobal.Data.roleData.Money1)
                            {
                               
                                string[] btnOp = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
                                string content = string.Empty;
                                content = string.Format(GameGlobal.GetLang("本次升级需要消耗{0}经验和{1}金币,绑定金币不足,还需要消耗{2}金币才可升级，是否确认?"), exp, gold, (gold - GameGlobal.Data.roleData.Money1));

                                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), content, btnOp,
                                    (i) =>
                                    {
                                        // Only choice 2 sends the request; choice 1 does nothing.
                                        switch (i)
                                        {
                                            case 1:
                                                break;
                                            case 2:
                                                {
                                                    GameNetworkManager.SendSkillLevelUp(dbid);
                                                }
                                                break;
                                        }
                                    });
                            }
                            else
                            {
                                GameNetworkManager.SendSkillLevelUp(dbid);
                            }
                        }
                    }
                    else
                    {                        
                        HintMsgView.Hint(GameGlobal.GetLang(info));
                    }
                    //播放技能升级按钮
                    GlobalMethod.PlayUISound("ui_5", "ui");
                }
            });
        }
        else
        {
            // With no levels to show, the view is popped.
            UISystem.Pop(null, true);
        }
    }



    /// <summary>
    /// Tests experience, money, effective level and cultivation, then the top-level markers, in
    /// that order, and returns the first failure's localized message. It returns empty when every
    /// test passes or the model is null. Experience and money failures also turn the owned amount
    /// red.
    /// </summary>
    string CheckItem(SkillModel model)
    {
        if (model == null)
            return string.Empty;
        long curExpNum = GameGlobal.Data.roleData.Experience + GameGlobal.Data.roleData.RoleProperExp;
        long curMoneyNum =  GameGlobal.Data.roleData.Money1 + GameGlobal.Data.roleData.YinLiang;
        float curMagicNum = GameGlobal.Data.roleData.innerBeauty / 10000.0f;

        long needExp = model.LevelUpEXP;
        int needMony = model.LevelUpGold;
        int needMagic = model.UnlockMGR;

        if (needExp > curExpNum)
        {
            own_exp.color = red;
            return GameGlobal.GetLang("经验不足无法升级");
        }
        if (needMony > curMoneyNum)
        {
            own_gold.color  = red;
            return GameGlobal.GetLang("金币不足无法升级");
        }

        int level = GameGlobal.Data.roleData.Level + 100 * GameGlobal.Data.roleData.ChangeLifeCount;
        int needLevel = model.ActivateLevel;
        if (level < needLevel)
        {
            return GameGlobal.GetLang("等级不足无法升级");
        }
        if (curMagicNum < needMagic)
        {
            return GameGlobal.GetLang("修为不足无法升级");
        }
        // Type 2 marks its top level with a negative UnlockMGR; other types use a negative
        // ActivateLevel.
        if (model.SkillType == 2)
        {
            if (model.UnlockMGR < 0)
            {
                return GameGlobal.GetLang("铭文已升到最高等级");
            }

        }
        else
        {
            if (needLevel < 0)
            {
                return GameGlobal.GetLang("技能已升到最高等级");
            }
        }
        return string.Empty;
    }

    #endregion

    void EnableButton(bool isEnable)
    {
        btnIsEnable = isEnable;
    }

    /// <summary>
    /// Returns the DbID of the role's skill with this ResID, or 0 when the role has not learned it.
    /// </summary>
    public static  int GetSkillDBid(int resid)
    {
        int id = 0;
        List<SkillData> skillList = GameGlobal.Data.roleData.SkillDataList;
        int index = skillList.FindIndex(o => o.SkillID == resid);
        if (index > -1)
            id = skillList[index].DbID;
        return id;
    }

    #region 人物数值变化
    /// <summary>
    /// Recolors owned experience against the next level's cost; does nothing without a role or
    /// without a next level.
    /// </summary>
    void UpdateMyExp()
    {
        if (!GameGlobal.IsRoleExist())
            return;

        long experience = GameGlobal.Data.roleData.Experience + GameGlobal.Data.roleData.RoleProperExp;
        if (list != null && list.Count > 1 && list[1] != null)
        {
            SkillModel model = list[1];
            if (model != null)
            {
                long need_exp = model.LevelUpEXP;
                if (own_exp != null)
                {
                    own_exp.text = need_exp <= experience ? GlobalMethod.ChangeNumColor(experience) : GlobalMethod.ChangeStrColor((int)experience, "ff0000");
                }
            }
        }
    }

    /// <summary>
    /// Fields are the role id, then the new Money1. Only the own role's value is stored, after
    /// which own_gold shows Money1 plus YinLiang, red when it falls short of the next level's gold.
    /// </summary>
    public void Respose_Money1Change(NetworkEventArgs e)
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }

        // Both fields go through Parse, which throws on malformed text.
        int roleID = int.Parse(e.fields[0]);
        long money1 = long.Parse(e.fields[1]);

		if (roleID == GameGlobal.Data.roleData.RoleID)
		{
            long oldMoney = GameGlobal.Data.roleData.Money1;
			GameGlobal.Data.roleData.Money1 = money1;
            long allMoney = GameGlobal.Data.roleData.Money1 + GameGlobal.Data.roleData.YinLiang;
            if (list != null && list.Count > 1 && list[1] != null)
            {
                int need_money = list[1].LevelUpGold;
                if (own_gold != null)
                {
                    own_gold.text = need_money <= allMoney ? GlobalMethod.ChangeNumColor(allMoney) : GlobalMethod.ChangeStrColor((int)allMoney, "ff0000");
                }
            }
        }
    }

    /// <summary>
    /// Same flow as Respose_Money1Change, but the second field is stored as YinLiang.
    /// </summary>
    public void Respose_Money2Change(NetworkEventArgs e)
    {
        if (!GameGlobal.IsRoleExist())
        {
            return;
        }

        int roleID = int.Parse(e.fields[0]);

        if (roleID == GameGlobal.Data.roleData.RoleID)
        {
            long Money2 = long.Parse(e.fields[1]);
            long oldMoney = GameGlobal.Data.roleData.YinLiang;
            GameGlobal.Data.roleData.YinLiang = Money2;

            long allMoney = GameGlobal.Data.roleData.Money1 + GameGlobal.Data.roleData.YinLiang;
            if (list != null && list.Count > 1 && list[1] != null)
            {
                int need_money = list[1].LevelUpGold;
                if (own_gold != null)
                {
                    own_gold.text = need_money <= allMoney ? GlobalMethod.ChangeNumColor(allMoney) : GlobalMethod.ChangeStrColor((int)allMoney, "ff0000");
                }
            }
        }


    }
    #endregion
    #region 内力相关
    /// <summary>
    /// Shared cultivation steps, each holding the cumulative experience up to the previous level
    /// and up to its own.
    /// </summary>
    public static List<MagickaConfig> _MagickaConfigList = new List<MagickaConfig>();

    /// <summary>
    /// Sums GetSkillUpCostExp over every skill the role holds at its current level, except that the
    /// skill matching resId counts one level higher. For example, skills at levels 3 and 5, with
    /// resId matching the first, add the costs for levels 4 and 5.
    /// </summary>
    private static long GetAllExp(int resId)
    {
        long totalExp = 0;

        int level = 0;
        for (int i = 0; i < GameGlobal.Data.roleData.SkillDataList.Count; i++)
        {
            SkillData skillData = GameGlobal.Data.roleData.SkillDataList[i];
            level = skillData.SkillLevel;
            if (resId == skillData.SkillID)
            {
                level++;
            }
            totalExp += GetSkillUpCostExp(skillData.SkillID, level);
        }

        return totalExp;
    }

    /// <summary>
    /// Row ids are skillID*1000+level, so skill 12 at level 3 is row 12003. The result is that
    /// row's LevelUpEXP plus the LevelUpEXP of the rows for levels 0 through level-1 of the row's
    /// ResID, skipping rows whose Occupation is -1. A missing top row gives 0.
    /// </summary>
    public static long GetSkillUpCostExp(int skillID, int level)
    {
        long costExp = 0;
        SkillLogicData logicData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(skillID * 1000 + level);
        if (logicData != null)
        {
            costExp += logicData.LevelUpEXP;

            for (int i = 0; i < level; i++)
            {
                SkillLogicData upData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(logicData.ResID * 1000 + i);
                if (upData != null && upData.Occupation != -1)
                {
                    costExp += upData.LevelUpEXP;
                }
            }
        }
        return costExp;
    }


    /// <summary>
    /// Walks the steps in order. An exact match on a step's cumulative experience gives that level
    /// times 10000; otherwise the first step exceeding subExp interpolates from the level before.
    /// For example, previous 100, this 300, above level 1 and subExp 200 gives 10000 +
    /// (100/200)*10000 = 15000, i.e. 1.5. Steps with zero total or zero span are skipped, the
    /// result is capped at the role's Level times 10000, and subExp of 0 or less gives 0.
    /// </summary>
    public  static int CalculInnerBeauty(long subExp)
    {
        int innerBeauty = 0;
        if (subExp > 0)
        {
            for (int i = 0; i < _MagickaConfigList.Count; i++)
            {
                MagickaConfig config = _MagickaConfigList[i];
                if (config.needExp == 0 || config.needExp - config.aboveNeedExp == 0)
                    continue;

                if (subExp == config.needExp)
                {
                    innerBeauty = config.magickaLevel * 10000;
                    break;
                }
                if (subExp < config.needExp)
                {
                    innerBeauty = config.aboveLevel * 10000;
                    innerBeauty += (int)(((subExp - config.aboveNeedExp) / (double)(config.needExp - config.aboveNeedExp)) * 10000);
                    break;
                }
            }
            innerBeauty = Math.Min(GameGlobal.Data.roleData.Level * 10000, innerBeauty);
        }
        return innerBeauty;
    }

    /// <summary>
    /// Builds steps from the dictionary's values in enumeration order with a running sum of
    /// node.Value: values 100 then 200 give spans 0→100 and 100→300, each above the prior node's
    /// level. It appends without clearing, which is why StartEx calls it only when the list is
    /// empty.
    /// </summary>
    public static void LoadMagickaConfig()
    {
        int level = 0;
        long prevSumExp = 0;
        long sumExp = 0;
        long nodeExp = 0;
        foreach (CultivationUpNode node in DataTableManager.Get<ConfigCultivationUp>().CultivationUpXmlNodeDict.Values)
        {
            sumExp += node.Value;
            nodeExp = node.Value;

            MagickaConfig item = new MagickaConfig
            {
                magickaLevel = node.level,
                aboveLevel = level,
                aboveNeedExp = prevSumExp,
                needExp = sumExp
            };
            // Keeps prevSumExp equal to sumExp at the end of each pass, so the next step starts
            // where this one ended.
            prevSumExp += nodeExp;
            level = item.magickaLevel;
            _MagickaConfigList.Add(item);
        }
    }
    #endregion
}


/// <summary>
/// One cultivation step: the level reached, the level before it, and the cumulative experience at
/// each.
/// </summary>
public class MagickaConfig
{
    public int magickaLevel;
    public int aboveLevel;
    public long aboveNeedExp;
    public long needExp;
}
