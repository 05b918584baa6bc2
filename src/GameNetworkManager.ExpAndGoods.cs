/*
 * Handles the server's replies and updates for experience, HP/MP restores, received goods and item
 * use, plus the quick exam answer request and response handlers. The handlers read either
 * positional strings from NetworkEventArgs.fields or a typed protoObj. They write the result into
 * GameGlobal.Data or WorldSystem character objects, then announce the change through
 * LogicEvnetSystem events and direct UI refresh calls. Updates for the local role also drive
 * hints, chat lines, guides, tasks and SDK reporting, while updates for other roles only touch
 * their stored data. UseGoodsResult can lead, for item 3000001, to SendNeedAnswerAgainBy3000001,
 * which uses JudgeJingHunCanUse and, on confirmation, Request_QuickExamAnswer.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using UIFramework;
using UIFramework.Core;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using JalraNia.TeldeRiaEngine;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRiaServer.Tools;
using StringUtil = TeldeRiaServer.Tools.StringUtil;
using Object = UnityEngine.Object;

    public partial class GameNetworkManager : Singleton<GameNetworkManager>, TeldeRia.Client.Kernel.IGameNetworkManager
    {
        /// <summary>
        /// Applies an experience update whose fields are, in order: role id, absolute experience,
        /// level, change amount, ChangeLifeCount, reason code, a system id, an experience percent
        /// and the part of the gain credited through addExpByToucheGoldlist.
        /// </summary>
        private static void ExpChange(NetworkEventArgs e)
        {
            // With no local role data loaded, the whole update is dropped, including updates aimed
            // at other roles.
            if (GameGlobal.Data.roleData == null)
                return;

            int roleId                 = Convert.ToInt32(e.fields[0]);
            long exp                   = long.Parse(e.fields[1]);
            int level                  = Convert.ToInt32(e.fields[2]);
            long changeExp             = Convert.ToInt64(e.fields[3]);
            int changeLifeCount        = Convert.ToInt32(e.fields[4]);
            int reason                 = int.Parse(e.fields[5]);
            int systemId               = int.Parse(e.fields[6]);
            double nExpPercent         = Convert.ToDouble(e.fields[7]);
            long addExpByToucheGoldlist = long.Parse(e.fields[8]);

            // An update for another role only adjusts that role's cached RoleData and returns
            // before any hint, UI or event work below.
            if (GameGlobal.Data.RoleID != roleId)
            {
                RoleInfo role = WorldSystem.Instance.GetRoleInfo(roleId);
                // Roles unknown to WorldSystem, or known without RoleData, are ignored.
                if (role == null)
                    return;

                if (role.RoleData == null)
                    return;

                // Reasons 1 and 3 add changeExp and reason 2 subtracts it, but the next assignment
                // replaces Experience with the server's absolute value, so the stored figure
                // always ends as fields[1].
                if (reason == 1 || reason == 3)
                    role.RoleData.Experience += changeExp;

                if (reason == 2)
                    role.RoleData.Experience -= changeExp;

                role.RoleData.Experience = exp;

                // Level only moves up here; a lower or equal level from the server leaves Level
                // and ChangeLifeCount untouched.
                if (level > role.RoleData.Level)
                {
                    role.RoleData.Level = level;
                    role.RoleData.ChangeLifeCount = changeLifeCount;
                }

                return;
            }

            // For the local role, only reasons 1 and 2 produce messages; any other reason goes
            // straight to the absolute overwrite and the level check.
            if (reason == 1)
            {
                if (changeExp > 0)
                {
                    // The profiler sample opened here is closed at the end of this block, so both
                    // calls happen only on the changeExp > 0 path.
                    NDKSporeMgr.Instance.ProfierBeginSample("AddBattleChatMessage");
                    string hintDesc = string.Format(GameGlobal.GetLang("您获得{0}经验"), changeExp);

                    // When part of the gain came through addExpByToucheGoldlist (e.g. 200 of
                    // 1000), the chat text switches to the breakdown form and a popup hint is also
                    // shown; the plain gain text goes only to battle chat.
                    if (addExpByToucheGoldlist > 0)
                    {
                        hintDesc = string.Format(GameGlobal.GetLang("您获得的{0}点经验中，{1}点为迎头经验"), changeExp, addExpByToucheGoldlist);
                        HintMsgView.Hint(hintDesc);
                    }

                    GameChatLogic.AddBattleChatMessage(hintDesc);

                    string expObj = nExpPercent != 1
                       ? string.Format("+{0}", changeExp)
                       : "+" + changeExp.ToString();

                    // The floating +N text needs the role's scene object; if the role or its
                    // GameObj is missing, the text is skipped but the experience is still applied.
                    var r = WorldSystem.Instance.GetRoleInfo(roleId);
                    if (r != null && r.GameObj != null)
                    {
                        GlobalMethod.AddExpText(r.GameObj, expObj, nExpPercent);
                    }

                    GameGlobal.Data.roleData.Experience += changeExp;
                    NDKSporeMgr.Instance.ProfierEndSample(null);
                }
            }
            else if (reason == 2)
            {
                // A deduction is reported both in battle chat and as a popup hint.
                GameChatLogic.AddBattleChatMessage(string.Format(GameGlobal.GetLang("您被扣除{0}经验"), changeExp));
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("扣除{0}经验"), changeExp));
                GameGlobal.Data.roleData.Experience -= changeExp;
            }

            // The server's absolute experience always replaces the incremental adjustments made
            // above.
            GameGlobal.Data.roleData.Experience = exp;

            // Captured before Level is overwritten, so the task reordering below can test whether
            // a MinLevel threshold was crossed.
            int oldlevel = GameGlobal.Data.roleData.Level;

            if (level > GameGlobal.Data.roleData.Level)
            {
                // Called while roleData still holds the old level, so it receives both ends of the
                // range gained in this single update.
                DataTableManager.Get<ConfigSystemOpen>().GetNewIconOnLevelUp(GameGlobal.Data.roleData.Level,level);

                int oldlv = GameGlobal.Data.roleData.Level;
                GameGlobal.Data.roleData.Level = level;
                GameGlobal.Data.roleData.ChangeLifeCount = changeLifeCount;

                // Any level-up that ends at 70 or higher opens the five-star view with argument 2,
                // not only the one that crosses 70.
                if (level >= 70)
                {
                    OpenFiveStarView(2, 0);
                }

                // User data capture, the level event and the red point refresh run after Level is
                // written, so they read the new value.
                UserDataCapture.Instance.ParseAllData(UserDataCapture.CaptureAction.LevelChange);

                LogicEvnetSystem.Publish(LogicEventName.ROLE_LEVEL_CHANGE, LogicEventName.GROUP_UI, level);
                GlobalMethod.CheckRoleInfoRedPoint();
                // Reports the level-up to the platform SDK with the session role id and name, the
                // new level, and this manager's ServerId and ServerName.
                NKBaseSDK.RoleLevelup(GameGlobal.Data.CurrentSession.RoleID.ToString(), GameGlobal.Data.CurrentSession.RoleName.ToString(), TeldeRia.Common.Data.GameGlobal.Data.roleData.Level.ToString(), ServerId.ToString(), ServerName, string.Empty, 0);

                //用户自己升级弹特效,多日环境,诸天角色切换界面不容许弹UP
                if (!UISystem.IsUIOpen(UIType.RoleSelector))
                {
                    LogicEvnetSystem.Publish(LogicEventName.EVE_ShowEffect, LogicEventName.GROUP_UI, EffectType.LevelUp, 1.3f);
                }

                LogicEvnetSystem.Publish("SelfLevelChanged", "RoleData");
                LogicEvnetSystem.Publish("showLevelUp", "mainui");

                // Guide conditions compare a combined level; for Level 45 with ChangeLifeCount 2
                // the value is 45 + 2 * 100 = 245.
                int numLv = GameGlobal.Data.roleData.Level + GameGlobal.Data.roleData.ChangeLifeCount * 100;
                GuideManager.ConditionChanged(GuideCondition.levelBeyond, numLv);

                    // Finds the first cached task whose DoingTaskID is -1 and moves it to the
                    // front of tempAllTasks when this level-up crosses the next main task's
                    // MinLevel. For example, oldlevel 29 → level 31 with MinLevel 30 moves it,
                    // while oldlevel 30 does not.
                    if (TaskManager.tempAllTasks != null)
                    {
                        TaskData tmp = null;
                        for (int j = 0; j < TaskManager.tempAllTasks.Count; j++)
                        {
                            if (TaskManager.tempAllTasks[j].DoingTaskID == -1)
                            {
                                tmp = TaskManager.tempAllTasks[j];
                                break;
                            }
                        }
                        if (tmp != null && TaskManager.shared.NextMainTaskNode != null && oldlevel < TaskManager.shared.NextMainTaskNode.MinLevel && level >= TaskManager.shared.NextMainTaskNode.MinLevel)
                        {
                            TaskManager.tempAllTasks.Remove(tmp);
                            TaskManager.tempAllTasks.Insert(0, tmp);
                        }
                    }

                // The side box refresh needs its shared instance, while the task state refresh and
                // activity tips below run unconditionally.
                if (MainUI_SideBox.shared != null)
                {
                    MainUI_SideBox.shared.RefreshTask(false);
                }

                TaskManager.shared.RefreshAllTaskState(true);

                GameActivityTipsManager.RefreshAllTips();

                // The guild answer notice check runs only when the configured value parses as an
                // integer; TryParse then supplies lvneed, replacing the initial 20.
                string lvside = DataTableManager.Get<ConfigSystemParams>().Dict["ZhanMengcomeinNeed"].Value;
                int lvneed = 20;
                if (int.TryParse(lvside, out lvneed))
                {
                    // Fires only when this update crosses the threshold, e.g. oldlv 19 to level 21
                    // with lvneed 20, and only during the advance or start notice stages.
                    if (oldlv < lvneed && level >= lvneed)
                    {
                        if (MainUI_ChatBox.guildAnswerNoticeType == GuildAnswerNoticeType.AdvanceNoticeStage || MainUI_ChatBox.guildAnswerNoticeType == GuildAnswerNoticeType.StartNoticeStage)
                        {
                            LogicEvnetSystem.Publish("GuildAnswerNotice", "ChatChannel", (int)MainUI_ChatBox.guildAnswerNoticeType);
                        }
                    }
                }

                GlobalMethod.RefreshDrugOrEquipPopup();

                GameGlobal.AddEffectToRole(GameSystem.Instance.PlayerSelf,72,7,false,true,true,"EffectSingle",false);
            }

            // These refreshes and events run after every local-role update, whether or not a
            // message was shown or the level changed.
            PlayerInfo.RefreshExp();

            LogicEvnetSystem.Publish(LogicEventName.PUSHCaiFuBoss, LogicEventName.GROUP_UI);
            GlobalMethod.RefreshAttackIcon();

            LogicEvnetSystem.Publish(LogicEventName.EVE_ExpChange, LogicEventName.GROUP_UI);
            LogicEvnetSystem.Publish("SelfExpChanged", "RoleData");
        }

        /// <summary>
        /// Applies a life/magic update for any character, carried as SpriteRelifeData in protoObj;
        /// a payload of another type fails AssertException with the command id and the handler
        /// returns.
        /// </summary>
        private static void R_Relife(NetworkEventArgs e)
        {
            SpriteRelifeData relifeData = e.protoObj as SpriteRelifeData;
            if (!GameGlobal.AssertException(null != relifeData
                , StringUtil.substitute(GameGlobal.GetLang("命令解析错误: 命令: {0}"), e.CmdID)))
            {
                return;
            }

            float hurtV = 0.0f;

            // Characters not present in WorldSystem are ignored entirely, including the monster
            // and other-role caches below.
            NKCharacterInfo role = WorldSystem.Instance.GetCharacterById(relifeData.roleID);
            if (role != null)
            {
                // hurtV is the new life minus the current Hp, taken before Hp is overwritten; it
                // is positive for healing, e.g. lifeV 800 over Hp 500 gives 300.
                hurtV = (float) (relifeData.lifeV - role.Hp);
                
                if (role.Id == WorldSystem.Instance.PlayerSelfId)
                {
                    // Only a rise in the local player's HP produces a floating number; with the
                    // 800/500 example, a restore of 300 is published to the damage UI.
                    if ((int) relifeData.lifeV > role.Hp)
                    {
                        int restoreShp = (int) relifeData.lifeV - role.Hp;
                        LogicEvnetSystem.Publish(LogicEventName.EVE_DamageUI, LogicEventName.GROUP_UI,
                            role.GameObj, -1, restoreShp.ToString(), true);
                    }
                }

                // For roles tracked in OtherRoles, their stored max values are reused and only
                // current life and magic come from the packet.
                if (GameGlobal.Data.OtherRoles.ContainsKey(relifeData.roleID))
                {
                    RoleData roleData = GameGlobal.Data.OtherRoles[relifeData.roleID];

                    ServerUpdateRoleData(relifeData.roleID, roleData.MaxLifeV,
                                            roleData.MaxMagicV, (int) relifeData.lifeV, (int) relifeData.magicV);
                }

                // Hp is written after hurtV and restoreShp were derived from the old value; moving
                // this earlier would make both zero.
                role.Hp = (int) relifeData.lifeV;

                //更新怪物的最大Hp
                if (GameGlobal.Data.SystemMonsters.ContainsKey(role.Id))
                {
                    // The cached monster entry receives the current life here; its MaxLifeV is set
                    // below only when the packet carries one.
                    GameGlobal.Data.SystemMonsters[role.Id].LifeV = relifeData.lifeV;
                }

                // A MaxlifeV of zero or less means no max change, so HpMAX and the monster cache
                // keep their previous values.
                if (relifeData.MaxlifeV > 0)
                {
                    if (GameGlobal.Data.SystemMonsters.ContainsKey(role.Id))
                    {
                        GameGlobal.Data.SystemMonsters[role.Id].MaxLifeV = relifeData.MaxlifeV;
                    }
                    role.HpMAX = (int) relifeData.MaxlifeV;
                }

                role.Energy = (int) relifeData.magicV;

                // When the character casts to a role, its RoleData mirrors the new life and magic
                // as well.
                if (role.CastRoleInfo() != null)
                {
                    role.CastRoleInfo().RoleData.LifeV = (int) relifeData.lifeV;
                    role.CastRoleInfo().RoleData.MagicV = (int) relifeData.magicV;
                }

                // Monster HP events go out only for non-local characters that cast to NpcInfo; the
                // boss event additionally needs m_monsterNode.
                if (relifeData.roleID != GameGlobal.Data.RoleID)
                {
                    NpcInfo npcInfo = role.CastNpcInfo();
                    if (npcInfo != null)
                    {
                        LogicEvnetSystem.Publish(LogicEventName.EvE_MonsetrHPChange, LogicEventName.GROUP_UI,
                                                    relifeData.roleID);
                        // hurtV from before the overwrite feeds the monster blood bar display.
                        LogicEvnetSystem.Publish(LogicEventType.Eve_ShowHurtMonsterBlood, npcInfo, false, hurtV);
                    }

                    if (npcInfo != null && npcInfo.m_monsterNode!=null)
                    {
                        LogicEvnetSystem.Publish(LogicEventName.EvE_BossHPChange, LogicEventName.GROUP_UI,
                                                role.Id);
                    }
                }

                // The local player's HP bar and then its MP bar are refreshed, each followed by
                // its RoleData event.
                if (relifeData.roleID == GameGlobal.Data.RoleID)
                {
                    //当服务器下发HP/MP更新的时候刷新主界面的hp/mp UI
                    PlayerInfo.RefreshHPMP(1);
                    LogicEvnetSystem.Publish("SelfHpChanged", "RoleData");

                    PlayerInfo.RefreshHPMP(2);
                    LogicEvnetSystem.Publish("SelfMpChanged", "RoleData");
                }
            }
        }

        /// <summary>
        /// Processes a list of AddGoodsData from protoObj; a missing local role or a null, empty or
        /// differently typed list ends it early.
        /// </summary>
        private static void AddGoodsCallBack(NetworkEventArgs e)
        {
            RoleData role = GameGlobal.Data.roleData;
            if (role == null)
                return;

            List<TeldeRia.Common.Data.AddGoodsData> data = e.protoObj as List<TeldeRia.Common.Data.AddGoodsData>;
            if (data == null || data.Count == 0)
            {
                return;
            }
            bool booksCouldTransfer = false;
            int curTimer = GameUtility.GetTimer();
            for (int i = 0; i < data.Count; i++)
            {
                TeldeRia.Common.Data.AddGoodsData addGoodsData = data[i];

                long id = addGoodsData.id;

                // Only entries for the local role with a non-negative id and site 0 become bag
                // items; the guide, ride-guide and five-star checks further down run for every
                // entry.
                if (GameGlobal.Data.roleData.RoleID == addGoodsData.roleID)
                {
                    if (id >= 0 && addGoodsData.site == 0)
                    {
                        bool bNewGoods = false;
                        if (GlobalMethod.GetGoodsDataByID(addGoodsData.goodsID) == null)
                        {
                            bNewGoods = true;
                        }
                        // Copies the packet fields into a fresh GoodsData; Using is reset to 0 and
                        // Starttime is the same fixed date for every added item.
                        GoodsData goodsData = new GoodsData();
                        goodsData.Id = id;
                        goodsData.GoodsID = addGoodsData.goodsID;
                        goodsData.Using = 0;
                        goodsData.Forge_level = addGoodsData.forgeLevel;
                        goodsData.Starttime = GameGlobal.DateTimeTicks("1900-01-01 12:00:00");
                        goodsData.Endtime = addGoodsData.newEndTime;
                        goodsData.Site = addGoodsData.site;
                        goodsData.Quality = addGoodsData.quality;
                        goodsData.Props = addGoodsData.Props;
                        goodsData.GCount = addGoodsData.goodsNum;
                        goodsData.Binding = addGoodsData.binding;
                        goodsData.Jewellist = addGoodsData.jewellist;
                        goodsData.AddPropIndex = addGoodsData.addPropIndex;
                        goodsData.BornIndex = addGoodsData.bornIndex;
                        goodsData.Lucky = addGoodsData.lucky;
                        goodsData.Strong = addGoodsData.strong;
                        goodsData.ExcellenceInfo = addGoodsData.ExcellenceProperty;
                        goodsData.AppendPropLev = addGoodsData.nAppendPropLev;
                        goodsData.ChangeLifeLevForEquip = addGoodsData.ChangeLifeLevForEquip;//装备装备类型对应的转生等级条件
                        goodsData.BagIndex = addGoodsData.bagIndex;
                        goodsData.WashProps = addGoodsData.washProps;
                        goodsData.MapAttribute = addGoodsData.MapAttribute;
                        goodsData.EpicPro = addGoodsData.EpicPro;
                        goodsData.integrals = addGoodsData.integrals;
                        goodsData.newBaseProperty = addGoodsData.newBaseProperty;
                        goodsData.actualNum = addGoodsData.actualNum;
                        goodsData.cdStart = addGoodsData.cdStart;
                        goodsData.cdLeft = addGoodsData.cdLeft;
                        goodsData.ForgeProps = addGoodsData.ForgeProps;
                        goodsData.gainTime = addGoodsData.gainTime;
                        goodsData.dressBeginTime = addGoodsData.dressBeginTime;
                        goodsData.dressEndTime = addGoodsData.dressEndTime;
                        goodsData.dressLeftTime = addGoodsData.dressLeftTime;
                        goodsData.beglongLeaderName = addGoodsData.beglongLeaderName;
                        goodsData.beglongLeaderRoleId = addGoodsData.beglongLeaderRoleId;
                        goodsData.HoleStates = addGoodsData.HoleStates;

                        goodsData.availableTime = addGoodsData.availableTime;
                        goodsData.petEggInfo = addGoodsData.petEggInfo;
                        goodsData.ShanHeTuVal = addGoodsData.ShanHeTuVal;

                        goodsData.jail_role_id = addGoodsData.jail_role_id;
                        goodsData.jail_goods_id = addGoodsData.jail_goods_id;
                        goodsData.jail_end_time = addGoodsData.jail_end_time;
                        goodsData.jail_role_name = addGoodsData.jail_role_name;
                        goodsData.jail_param = addGoodsData.jail_param;
                        goodsData.FabaoIndex = addGoodsData.FabaoIndex;
                        goodsData.FabaoProperty = addGoodsData.FabaoProperty;

                        goodsData.jail_goods_dbid = addGoodsData.jail_goods_dbid;

                        GoodNode goodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);

                        // newHint > 0 asks for a popup naming the item in its configured colour
                        // together with the count received.
                        if (addGoodsData.newHint > 0)
                        {
                            string goodsName = string.Format("<color=#{0}>{1}</color>", goodsNode.GoodsColor, GameGlobal.GetLang(goodsNode.Title));
                            // For config ID 113, the coloured title is then used as a format
                            // pattern filled with actualNum in units of ten thousand; 250000 gives
                            // 25 followed by the localized 万.
                            if (goodsNode.ID == 113)
                            {
                                goodsName = string.Format("<color=#{0}>{1}</color>", goodsNode.GoodsColor, GameGlobal.GetLang(goodsNode.Title));
                                long silvers = goodsData.actualNum / 10000;
                                goodsName = string.Format(goodsName, silvers.ToString() + GameGlobal.GetLang("万"));
                            }

                            string strHint = string.Format(GameGlobal.GetLang("您获得{0}x{1}"), goodsName, goodsData.GCount);
                            HintMsgView.Hint(strHint);
                        }
                        // An oldSite of 3 adds the item without allowing automatic equip; an
                        // oldSite of 2 also publishes AddCaijiAwardAnimation with the config node.
                        bool bAllowEquip = true;
                        if (addGoodsData.oldSite == 3)
                        {
                            bAllowEquip = false;
                        }
                        if (addGoodsData.oldSite == 2)
                        {
                            LogicEvnetSystem.Publish(LogicEventType.AddCaijiAwardAnimation, goodsNode);
                        }
                        // The item enters the bag first, so listeners of the following events
                        // already see it in the bag.
                        GlobalMethod.AddGoodsData(goodsData, bAllowEquip);

                        LogicEvnetSystem.Publish("GoodsDataChanged", "GoodsData", goodsData.GoodsID);

                        LogicEvnetSystem.Publish(LogicEventType.EVE_AddGoodsGROUP_UI, goodsData);
                        LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshInlayGem, LogicEventName.GROUP_UI);
                        LogicEvnetSystem.Publish(LogicEventName.EVE_MainPetSkillBookUp, LogicEventName.GROUP_UI);
                        LogicEvnetSystem.Publish(LogicEventName.EVE_PetSkillBookUp, LogicEventName.GROUP_UI);

                        // Items that also appear in the clothes config additionally announce a new
                        // dress.
                        if (DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByGoodsID(goodsData.GoodsID) != null)
                        {
                            LogicEvnetSystem.Publish(LogicEventName.EVE_AddNewDress, LogicEventName.GROUP_UI);
                        }
                    }
                }

                GuideManager.ConditionChanged(GuideCondition.GetItem, addGoodsData.goodsID);

                // Any of these goods ids in the batch sets a flag, so the ride guide check runs
                // once after the loop instead of once per entry.
                if (addGoodsData.goodsID == 30001111
                || addGoodsData.goodsID == 30001112
                || addGoodsData.goodsID == 30001113
                || addGoodsData.goodsID == 30001114
                || addGoodsData.goodsID == 30001004
                || addGoodsData.goodsID == 30001001)
                {
                    booksCouldTransfer = true;
                }

                GoodNode curGoodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(addGoodsData.goodsID);
                if (curGoodsNode != null)
                {
                    // Items whose config category is in this set and whose QualityID is 5 open the
                    // five-star view with argument 3 and the goods id, once per matching entry.
                    if (curGoodsNode.Categoriy == 0 ||
                        curGoodsNode.Categoriy == 1 ||
                        curGoodsNode.Categoriy == 2 ||
                        curGoodsNode.Categoriy == 4 ||
                        curGoodsNode.Categoriy == 5 ||
                        curGoodsNode.Categoriy == 6 ||
                        curGoodsNode.Categoriy == 11 ||
                        curGoodsNode.Categoriy == 23 ||
                        curGoodsNode.Categoriy == 24)
                    {
                        if (curGoodsNode.QualityID == 5)
                        {
                            OpenFiveStarView(3, curGoodsNode.ID);
                        }
                    }
                }
            }
            // The tips panel is refreshed once per batch, and only while it is open.
            if (UISystem.IsUIOpen(UIType.TipsView))
            {
                LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshTips, LogicEventName.GROUP_UI);
            }
            if (booksCouldTransfer)
            {
                UIManager.Instance.guideManager.CheckRideGuide();
            }
        }

        //更新战力返回
        public static void R_ZhanliChange(NetworkEventArgs e)
        {
            // Only logs receipt; nothing from the event is read.
            LogSystem.Info("CMD->R_ZhanliChange");
        }

        //使用物品统一返回
        private static void UseGoodsResult(NetworkEventArgs e)
        {
            // Handles the item-use reply; the fields are result, bag db id, remaining count, the
            // limit-decrement flag and, for item 4500023, a guid in fields[4]. Replies arriving
            // outside active play are ignored.
            LogSystem.Info("CMD->UseGoodsResult");
            if (!GameGlobal.Data.PlayGame)
                return;

            GoodsData goodsData = null;
            int result = Convert.ToInt32(e.fields[0]);
            long goodId = Convert.ToInt64(e.fields[1]);
            int count = Convert.ToInt32(e.fields[2]);
            int limitCountDecr = Convert.ToInt32(e.fields[3]);//如果是限制使用的物品 是否自动减少已使用的个数
            // A non-negative result updates the used item; if the db id is not found in the bag,
            // only the HP/MP refresh at the end runs.
            if (result >= 0)
            {
                goodsData = GameGlobal.GetGoodsDataByDbID(goodId);
                if (goodsData != null)
                {
                    // A remaining count below 1 removes the item from the bag, yet the steps below
                    // still run with the same GoodsData object.
                    if (count < 1)
                    {
                        GameGlobal.RemoveGoodsData(goodsData);
                    }
                    if (limitCountDecr == 1)
                    {
                        // The used amount is the old count minus the new one, so GCount 5 with
                        // count 3 records 2 against the limit; this must run before GCount is
                        // overwritten.
                        GlobalMethod.DisposeLimitGoodCount(goodsData.GoodsID, goodsData.GCount - count);
                    }
                    goodsData.GCount = count;
                    GlobalMethod.AddGoodsCoolDown(goodsData.GoodsID);

                    LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_UI, goodsData);

                    LogicEvnetSystem.Publish("GoodsDataChanged", "GoodsData", goodsData.GoodsID);

                    GoodNode goodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);

                    // Pet skill books skip the world goods effect update.
                    if (goodsNode != null && !GlobalMethod.IsPetSkillBook(goodsNode.Categoriy))
                    {
                        WorldSystem.Instance.updateGoodsEffect(goodsData.GoodsID);
                    }
                
                    GoodNode cofData = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);
                    LogicEvnetSystem.Publish(LogicEventName.EVE_PetSkillBookUp, LogicEventName.GROUP_UI);
                    LogicEvnetSystem.Publish(LogicEventName.EVE_MainPetSkillBookUp, LogicEventName.GROUP_UI);
                
                    // Use sounds play only for effectType 2 with a configured sound; everything
                    // after the first dot is dropped, so "heal.wav" plays as "heal".
                    if (cofData.Sound != string.Empty && cofData.effectType == 2)
                    {
                        string soundName = cofData.Sound.Split('.')[0];
                        GlobalMethod.PlayUISound(soundName, "effect");
                    }

                    // Item 4500023 forwards the guid from fields[4] as a magic crystal reply on
                    // the EVE_HuntingSoul channel.
                    if (goodsData.GoodsID == 4500023)
                    {
                        string guid = e.fields[4];
                        LogicEvnetSystem.Publish(LogicEventName.EVE_MagicCrystalReply, LogicEventName.EVE_HuntingSoul, guid);
                    }

                    // Categories 885 to 888 each have their own voucher hint text; the range check
                    // matches the four switch cases, so a text is always chosen.
                    if (goodsNode.Categoriy >= 885 && goodsNode.Categoriy <= 888)
                    {
                        string messboxdesc = string.Empty;
                        switch (goodsNode.Categoriy)
                        {
                            case 885:
                                messboxdesc = GameGlobal.GetLang("使用成功，获得了5元兑换券");
                                break;
                            case 886:
                                messboxdesc = GameGlobal.GetLang("使用成功，获得了10元兑换券");
                                break;
                            case 887:
                                messboxdesc = GameGlobal.GetLang("使用成功，获得了20元兑换券");
                                break;
                            case 888:
                                messboxdesc = GameGlobal.GetLang("使用成功，获得了30元兑换券");
                                break;
                        }
                        HintMsgView.Hint(messboxdesc);
                    }

                    // A successful use of item 3000001 may offer another quick exam answer through
                    // SendNeedAnswerAgainBy3000001.
                    if (result >= 0 && goodsData != null && goodsData.GoodsID == 3000001)
                    {
                        SendNeedAnswerAgainBy3000001(goodsData.GoodsID);
                    }

                    LogicEvnetSystem.Publish(LogicEventType.EVE_USEGOODSRESULT, result, goodsData.GoodsID);
                    LogicEvnetSystem.Publish("refreshRoleBackState", "mainui");

                    if (UISystem.IsUIOpen(UIType.TipsView))
                    {
                        LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshTips, LogicEventName.GROUP_UI);
                    }

                    // The side box task list refreshes only when JuageTaskGoods accepts the item's
                    // config node.
                    if (goodsNode != null && GlobalMethod.JuageTaskGoods(goodsNode, true))
                    {
                        if (null != MainUI_SideBox.shared)
                        {
                            MainUI_SideBox.shared.RefreshTask(false);
                        }
                    }
                }
            }
            else
            {
                // Results -301, -302 and -303 fill HP, MP or both to their maxima in roleData; any
                // other negative value is logged as an error.
                string messbox = string.Empty;
                switch (result)
                {
                    case 0:
                        messbox = "使用成功";
                        if (UISystem.IsUIOpen(UIType.TipsView))
                        {
                            UISystem.Pop(UIType.TipsView);
                        }
                        break;
                    case -301:
                        GameGlobal.Data.roleData.LifeV = GameGlobal.Data.roleData.MaxLifeV;
                        break;
                    case -302:
                        GameGlobal.Data.roleData.MagicV = GameGlobal.Data.roleData.MaxMagicV;
                        break;
                    case -303:
                        GameGlobal.Data.roleData.LifeV = GameGlobal.Data.roleData.MaxLifeV;
                        GameGlobal.Data.roleData.MagicV = GameGlobal.Data.roleData.MaxMagicV;
                        break;
                    default:
                        NKDebugTool.LogErrorFormat("ERR: {0}", result);
                        break;
                }
                HintMsgView.Hint(GameGlobal.GetLang(messbox));
            }

            //使用物品时候刷新主界面的hp/mp UI
            PlayerInfo.RefreshHPMP(1);
            LogicEvnetSystem.Publish("SelfHpChanged", "RoleData");

            PlayerInfo.RefreshHPMP(2);
            LogicEvnetSystem.Publish("SelfMpChanged", "RoleData");
        }

        /// <summary>
        /// Offers another quick exam answer after item 3000001 was used, unless its limit record
        /// already shows 3 or more uses.
        /// </summary>
        private static void SendNeedAnswerAgainBy3000001(int goodid)
        {
            bool isCanbuy = false;
            bool isJinghuiCanuse = false;
            string strTip1 = string.Empty;
            string strTip2 = string.Empty;
            GoodsLimitData curBookData = GlobalMethod.GetGoodsLimitCount(3000001); //判断是否超过限制
            if (curBookData != null && curBookData.UsedNum >= 3)
            {
                return;
            }
            // With none of item 3000001 left in the bag, the offer depends on affording the mall
            // price from the Money4 balance. Price is used unless it is -1, in which case
            // OrigPrice applies; e.g. Price -1 and OrigPrice 50 needs 50.
            int GoldBude = GameGlobal.GetTotalGoodsCountByID(3000001); //临时求和那些佛莲
            int JinhuiCount = GameGlobal.GetTotalGoodsCountByID(1119); //临时求和所有精魂
            if (GoldBude == 0)
            {
                int Diamond = PlayerInfo.GetInt(PlayerInfo.Type.Money4);
                NodeMall shopnode = DataTableManager.Get<ConfigMall>().GetGoodByID(1, 3000001);
                int CostPrice = shopnode.Price != -1 ? shopnode.Price : shopnode.OrigPrice;
                if (Diamond >= CostPrice)
                {
                    strTip1 = string.Format(GameGlobal.GetLang("是否直接消耗{0}钻石"), CostPrice);
                    isCanbuy = true;
                }
                isJinghuiCanuse = JudgeJingHunCanUse(curBookData, ref strTip2);
            }
            else
            {
                // With item 3000001 still in the bag, the item cost is always counted as
                // available.
                isCanbuy = true;
                strTip1 = GameGlobal.GetLang("是否直接消耗玉菩提");
                isJinghuiCanuse = JudgeJingHunCanUse(curBookData, ref strTip2);
            }

            // The dialog appears only when both the item cost and JudgeJingHunCanUse succeed; a
            // null limit record makes the latter false, so no dialog is shown.
            if (isCanbuy)
            {
                if (isJinghuiCanuse)
                {
                    string[] btns = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
                    string msg = string.Empty;
                    // strTip2 is written only when JudgeJingHunCanUse names an extra cost; when it
                    // is left unchanged, the one-cost message form is used.
                    if (strTip2 == string.Empty)
                        msg = StringUtil.substitute(GameGlobal.GetLang("{0},继续进行答题"), strTip1);
                    else
                        msg = StringUtil.substitute(GameGlobal.GetLang("{0}和{1},继续进行答题"), strTip1, strTip2);

                    // The dialog opens after a 2-second DOTween interval; msg and btns are
                    // captured by the callbacks.
                    var sq = DOTween.Sequence();
                    sq.AppendInterval(2.0f);
                    sq.AppendCallback(() =>
                    {
                        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), msg, btns, (i) =>
                        {
                            // Index 1 closes without action; index 2 sends
                            // Request_QuickExamAnswer.
                            switch (i)
                            {
                                case 1:
                                {
                                    break;
                                }
                                case 2:
                                {
                                    Request_QuickExamAnswer();
                                    break;
                                }
                            }
                        });
                    });
                }
            }
        }

        /// <summary>
        /// Decides whether another attempt is allowed from the limit record's UsedNum and
        /// DayAddUseNum, writing the extra cost's text into strDesc when one is needed. A null
        /// record, or any UsedNum other than 1 or 2, returns false.
        /// </summary>
        private static bool JudgeJingHunCanUse(GoodsLimitData Data, ref string strDesc)
        {
            GoodsLimitData curBookData = Data;
            if (curBookData == null)
                return false;
            int JinhuiCount = GameGlobal.GetTotalGoodsCountByID(1119); //临时求和所有精魂
            // For UsedNum 1 the extra cost applies while DayAddUseNum is 0 or less, and for
            // UsedNum 2 while it is 1 or less. Above that threshold the method returns true
            // without touching strDesc, e.g. UsedNum 2 with DayAddUseNum 2.
            switch (curBookData.UsedNum)
            {
                case 1:
                {
                    if (curBookData.DayAddUseNum <= 0)
                    {
                        // With no goods 1119 in the bag, the fallback is exchange item 30001,
                        // whose price the AncientIntegral balance must meet; otherwise the break
                        // leads to false.
                        if (JinhuiCount == 0)
                        {
                            int ancientScore = PlayerInfo.GetInt(PlayerInfo.Type.AncientIntegral);
                            AncientBattleExChangeItem curExChangeItem = AncientBattleManager.Instance.ExChangeItemsDic[30001];
                            if (ancientScore >= curExChangeItem.price)
                            {
                                strDesc = string.Format(GameGlobal.GetLang("{0}仙域积分"), curExChangeItem.price);
                                return true;
                            }
                        }
                        else
                        {
                            // Holding any goods 1119 is enough, and strDesc gets the fixed item
                            // label.
                            strDesc = GameGlobal.GetLang("金佛莲");
                            return true;
                        }
                    }
                    else
                        return true;
                    break;
                }

                case 2:
                {
                    if (curBookData.DayAddUseNum <= 1)
                    {
                        if (JinhuiCount == 0)
                        {
                            int ancientScore = PlayerInfo.GetInt(PlayerInfo.Type.AncientIntegral);
                            AncientBattleExChangeItem curExChangeItem = AncientBattleManager.Instance.ExChangeItemsDic[30001];
                            if (ancientScore >= curExChangeItem.price)
                            {
                                strDesc = string.Format(GameGlobal.GetLang("{0}仙域积分"), curExChangeItem.price);
                                return true;
                            }
                        }
                        else
                        {
                            // Same outcome as the UsedNum 1 branch; only the DayAddUseNum
                            // threshold differs.
                            strDesc = GameGlobal.GetLang("金佛莲");
                            return true;
                        }
                    }
                    else
                        return true;
                    break;
                }
            }
            return false;
        }

        public static void Notify_lapa_exp(NetworkEventArgs e)
        {
            LaPaExpData laPaExpData = e.protoObj as LaPaExpData;
            // Pushes the exp display view with whatever LaPaExpData arrived in protoObj.
            UISystem.Push(new LabaShowExpContext(laPaExpData));
        }

        public static void Response_QuickExamAnswer(NetworkEventArgs obj)
        {
            // When the guide UI is not in a safe state, the reply is discarded without touching
            // AnswerItemView.
            if (!GuideManager.IsGuideUISafe()) return;
            int bHas = Convert.ToInt32(obj.fields[0]);
            // Question id and type go into static AnswerItemView fields before the view is pushed;
            // they are stored even when bHas is not 1.
            AnswerItemView.question_id = Convert.ToInt32(obj.fields[1]);
            AnswerItemView.type = Convert.ToInt32(obj.fields[2]);
            int AnswerEndTime = Convert.ToInt32(obj.fields[3]);
            // Only an availability flag of exactly 1 opens the answer view, which receives the end
            // time from fields[3].
            if (bHas == 1)
            {
                UISystem.Push(new AnswerItemContext(AnswerEndTime));
            }
        }

        public static void Request_QuickExamAnswer()
        {
            // Sends the local role id as the only text field of CMD_SPR_QUICK_EXAM_ANSWER, with
            // the packet built from tcpClient's out-packet pool.
            string tmpstr = string.Format("{0}", GameGlobal.Data.roleData.RoleID);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, tmpstr, (int)TCPServerCmds.CMD_SPR_QUICK_EXAM_ANSWER));
        }
    }
