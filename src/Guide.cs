/*
 * Routes guide requests from a selected-item event to game screens or actions. For normal guide
 * messages, e.ID is a function type: some types push a screen context, a few send a network
 * request, and most fall through to a bare break and do nothing. For find-NPC messages, the World
 * Boss scene blocks path-finding behind a confirm dialog. Elsewhere, CanFindRoad either handles
 * the type itself and returns false, or returns true so the caller auto-paths to the NPC whose ID
 * is e.ID.
 */
using System;



using TeldeRia.Common;



using UnityEngine;

using TeldeRia.Common.Enum;

using TeldeRia.Common.Data;


using TeldeRia.Network.EventSystem;
using UIFramework;

public class Guide


{
    private static Action<int> dgn;


    /// <summary>

    /// 寻路

    /// </summary>

    /// <param name="id"></param>

    /// <returns></returns>

    public static void ProcessGuideRequest(DPSelectedItemEventArgs e)

    {

        // Only the normal and find-NPC message types are handled; any other IDType does nothing.
        if (e.IDType == (int)DPMsg.GuideMsgType.GuideMsgType_Normal)

        {

            switch (e.ID)

            {
                // These grouped labels share the single break below, so they do nothing here.
                case (int)AutoFindFuncType.AFFT_FRIEND:
                case (int)AutoFindFuncType.AFFT_CREATEGROUP:
                case (int)AutoFindFuncType.AFFT_GROUPPERSONDUNGEON:
                case (int)AutoFindFuncType.AFFT_GROUPASKHELP:

                case (int)AutoFindFuncType.AFFT_DUANXIACOME:
                case (int)AutoFindFuncType.AFFT_DUZHEMODE:

                case (int)AutoFindFuncType.AFFT_BETWEENPRESLEAGUE:

                case (int)AutoFindFuncType.AFFT_KNIGHTSCREATE: // 创建圣殿
                case (int)AutoFindFuncType.AFFT_KNIGHTSJOININ:  // 加入圣殿
                case (int)AutoFindFuncType.AFFT_CHANGEKNIGHT:   //转职--成为圣骑士

                    break;

                #region 寻路到竞技场

                case (int)AutoFindFuncType.AFFT_ARENA:  //竞技场

                    // Opens the arena with ArenaPageEnum.None and -1 passed in its call info.
                    UISystem.Push(new ArenaContext(new ArenaCallInfo(ArenaPageEnum.None, -1)));  // 跳到竞技场

                    break;

                #endregion

                case (int)AutoFindFuncType.AFFT_GOSCORE: // 送积分
                case (int)AutoFindFuncType.AFFT_FIGHTINFO: //切磋信息

                    break;

                #region 寻路到日常副本

                case (int)AutoFindFuncType.AFFT_DAILYINST:
                    {

                        // Opens the daily dungeon screen.
                        UISystem.Push(new DailyFuBenContext());
                        break;

                    }

                #endregion

                case (int)AutoFindFuncType.AFFT_GUILDINSTANCE:
                case (int)AutoFindFuncType.AFFT_TOWNENNEMY:
                case (int)AutoFindFuncType.AFFT_WORLDENNEMY:

                case (int)AutoFindFuncType.AFFT_RECHARGE:

                case (int)AutoFindFuncType.AFFT_CHAT:
                case (int)AutoFindFuncType.AFFT_TASKCARD:
                case (int)AutoFindFuncType.AFFT_GET_EQUIP:
                case (int)AutoFindFuncType.AFFT_PET_MERGE:

                    break;

                #region 寻路到玉菩提

                case (int)AutoFindFuncType.AFFT_YUPUTI:
                    {
                        // Item counts and remaining uses are looked up by item ID; the branches
                        // below choose first by the two use flags and then by the counts.
                        int yuputinum = GameGlobal.GetTotalGoodsCountByID(1119); //获取玉菩提的数量
                        int jinfoliang = GameGlobal.GetTotalGoodsCountByID(3000001);  //金佛莲

                        bool canUseYuputi = GlobalMethod.HaveUseCount(1119);  //是否还能使用玉菩提
                        bool canUseJinfoliang = GlobalMethod.HaveUseCount(3000001);  //是否能使用金佛莲

                        // When the item checked by canUseYuputi is used up and the one checked by
                        // canUseJinfoliang is usable, the player sees the latter's tips or the
                        // diamond shop, and the other branch is skipped.
                        if (!canUseYuputi && canUseJinfoliang)
                        {
                            if (jinfoliang > 0)
                            {
                                GoodsData itemdata = GlobalMethod.GetGoodsDataByID(3000001);
                                UISystem.Push(new PackContext(new TipsContext(new TipsData(itemdata, TipsSender.Pack)), PackState.Pack));   //打开tips 对话框  
                            }
                            else
                            {
                                UISystem.Push(new ShopRechargeContext(ShopTabType.diamond, 10006));
                            }
                            // This hint is shown whenever the first branch runs, whether or not
                            // the pack or shop screen opened.
                            HintMsgView.Hint(GameGlobal.GetLang("今日玉菩提使用次数已用完，可使用金佛莲增加使用次数上限"));  
                        }

                        else if (canUseYuputi)
                        {
                            // Reached whenever the first item is still usable, whatever the
                            // second's state. Holding it opens its tips in the pack; otherwise its
                            // shop page opens. When neither item is usable, no screen opens and no
                            // hint is shown.
                            if (yuputinum > 0)
                            {
                                GoodsData itemdata = GlobalMethod.GetGoodsDataByID(1119);
                                UISystem.Push(new PackContext(new TipsContext(new TipsData(itemdata, TipsSender.Pack)), PackState.Pack));   //打开tips 对话框   
                            }
                            else
                            {
                                UISystem.Push(new AncientBattleShopContext(30001));
                            }
                        }

                        break;
                    }
                #endregion

                case (int)AutoFindFuncType.AFFT_DAYSCHARGE:
                case (int)AutoFindFuncType.AFFT_DEMONCALL:
                case (int)AutoFindFuncType.AFFT_UpgradePeerless:

                case (int)AutoFindFuncType.AFFT_ShowShouchong:

                    break;

                // Any type not listed does nothing; in C#, the position of the default label among
                // the cases does not affect matching.
                default:

                    break;

                case (int)AutoFindFuncType.AFFT_Shuni:
                    // Opens the AncientBattle screen.
                    UISystem.Push(new AncientBattleContext());
                    break;
                case (int)AutoFindFuncType.AFFT_Prop_Help:
                    break;

                case (int)AutoFindFuncType.AFFPT_OpenCaifuBossView://自动寻路到采补BOSS活动开启界面
                    // The three boss cases push the same context type and differ only in the
                    // SpecialBossType they pass.
                    UISystem.Push(new CaiFuBossContext(SpecialBossType.CaifuBoss));
                    break;

                case (int)AutoFindFuncType.AFFPT_OpenGoldBossView://自动寻路到黄金神殿BOSS活动开启界面
                    UISystem.Push(new CaiFuBossContext(SpecialBossType.GoldBoss));
                    break;

                case (int)AutoFindFuncType.AFFPT_OpenExpBossView://自动寻路到经验BOSS活动开启界面
                    UISystem.Push(new CaiFuBossContext(SpecialBossType.ExperienBoss));
                    break;

                case (int)AutoFindFuncType.AFFT_OpenArena:

                    break;

                #region 自动寻路到世界BOSS 报名界面

                case (int)AutoFindFuncType.AFFT_GoWorldBoss:

                    // Sends the world boss sign-up request directly instead of opening a screen.
                    GameNetworkManager.signWorldBoss();

                    break;

                #endregion

                case (int)AutoFindFuncType.AFFT_PersonRank:

                    break;

                case (int)AutoFindFuncType.AFFT_GeneralRank:

                    break;

                case (int)AutoFindFuncType.AFFT_PeerlessRank:

                    break;

                case (int)AutoFindFuncType.AFFT_OpenMarriage:

                    break;

                case (int)AutoFindFuncType.AFFT_OpenBless:

                    break;

                case (int)AutoFindFuncType.AFFT_OpenRecharge:

                    break;

                #region

                case (int)AutoFindFuncType.AFFT_ExameProvinceStart:




                    // Sends the provincial exam start request.
                    GameNetworkManager.StartExamProvincial();


                    break;



                case (int)AutoFindFuncType.AFFT_ExamPalaceStart:




                    // Sends the palace exam start request.
                    GameNetworkManager.StartExamPalace();


                    break;



                case (int)AutoFindFuncType.AFFT_ExamPalaceAnswer:

                    // Sends the same request as the palace start case.
                    GameNetworkManager.StartExamPalace();


                    break;



                case (int)AutoFindFuncType.AFFT_ExamPalaceRank:


                    break;

                #endregion

                case (int)AutoFindFuncType.AFFT_MainShopPurchase:

                case (int)AutoFindFuncType.AFFT_MainShopBindGold:

                case (int)AutoFindFuncType.AFFT_MainShopSendFriend:

                case (int)AutoFindFuncType.AFFT_GushMedicine://自动寻路到古方

                    break;

                case (int)AutoFindFuncType.AFFT_WorldBossOpenRank:

                    break;

                case (int)AutoFindFuncType.AFFT_WorldBossFlopRank:

                    break;

                case (int)AutoFindFuncType.AFFT_WorldBossDayRank:

                    break;

                case (int)AutoFindFuncType.AFFT_ShareShow:
                    // The share screen is built from a NetworkEventArgs with two fixed fields and
                    // is pushed only when UIType.Share is not already open, so repeated requests
                    // don't stack it.
                    NetworkEventArgs GiftEvent = new NetworkEventArgs();
                    GiftEvent.fields = new string[]{"99","999"};
                    if (!UISystem.IsUIOpen(UIType.Share,true))
                    {
                        ShareContext context =new ShareContext(GiftEvent);
                        UISystem.Push(context);
                    }
                    break;

                case (int)AutoFindFuncType.AFFT_ShouchongshowImmediately:
                    break;


                case (int)AutoFindFuncType.AFFT_OpenSaber: 
                    break;
                case (int)AutoFindFuncType.AFFT_OpenWanshouXinghuo: 
                    break;
                case (int)AutoFindFuncType.AFFT_OpendDevilCrip:
                    break;
                case (int)AutoFindFuncType.AFFT_OpenFormulaView:
                    break;

                case (int)AutoFindFuncType.AFFT_OpenSixDayLoginCof:
                    break;

                case (int)AutoFindFuncType.AFFT_OpenFollowGu:
                    break;

                case (int)AutoFindFuncType.AFFT_OpenHotSalesView:
                    break;

                case (int)AutoFindFuncType.AFFT_OpenZSView:
                    break;

                case (int)AutoFindFuncType.AFFT_OPENGIFTBAG:
                    break;

                case (int)AutoFindFuncType.AFFT_OpenGrowthFund:
                    break;

                case (int)AutoFindFuncType.AFFT_OPENGIFTBAG_TWO:
                    break;
                case (int)AutoFindFuncType.AFFT_OPENGRADE_GIFT:
                    break;
                case (int)AutoFindFuncType.AFFT_OpenGIFTSHOP:
                    break;
				case (int)AutoFindFuncType.AFFT_OpenLittleWaitGiftC:
					break;

            }

        }

        else if (e.IDType == (int)DPMsg.GuideMsgType.GuideMsgType_FindNpc)

        {

            SceneUIClasses scen = GameGlobal.GetMapSceneUIClass();
            // Find-NPC requests are refused in the WorldBoss scene: a two-button dialog is shown
            // and the method returns without path-finding.
            if (scen == SceneUIClasses.WorldBoss)
            {
                string[] parmslist = new string[2];
                parmslist[0] = GameGlobal.GetLang("取消");
                parmslist[1] = GameGlobal.GetLang("确定");
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("当前场景无法进行该操作，是否离开青铜仙殿"), parmslist, (i) =>
                {
                    // Value 1 does nothing; value 2 runs the NPC script only when TeamManager
                    // reports follow state 0, and otherwise shows a hint instead.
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
                }, "fuben", false, 30, 0, true, true, null, false);
                // Returns whatever the dialog choice, so no auto-path starts from this call.
                return;
            }

            // e.Index goes to CanFindRoad's second parameter, while e.ID serves both as the
            // function type checked there and as the NPC ID for path-finding.
            int indexid = e.Index;   
            
            int npcid = e.ID;

            // CanFindRoad returns false for types it already handled, which prevents a second
            // path-find here.
            if (CanFindRoad(e.ID, indexid ))
            {

                // Looks up the NPC's target with the NPC-dialog action, then starts auto
                // path-finding to it.
                TaskManager.TaskInfo findnpc = TaskManager.GetAutoFindNPCInfo(npcid, TeldeRia.Common.Enum.ExtActionTypes.EXTACTION_NPCDLG);

                TaskManager.AutoFindRoad(findnpc, 2000);

            }

        }

    }

    /// <summary>

    /// 能否寻路

    /// </summary>

    /// <param name="id"></param>

    /// <returns></returns>

    public static bool CanFindRoad(int id, int mapCode)

    {

        // Starts true, so any type not matched below lets the caller path-find normally.
        bool canfindroad = true;

        switch (id)
        {

            // Guild gift: with no guild (Faction <= 0) a hint is shown; when already in the role's
            // own guild scene, another hint is shown; otherwise the map changes to the guild. The
            // result is false in all three cases.
            case (int)AutoFindFuncType.AFFT_GUILDGIFT:

                if (GameGlobal.Data.roleData.Faction <= 0)

                {

                    HintMsgView.Hint(GameGlobal.GetLang("请先加入公会"));

                }
                else if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.GuildSence && FubenSystemUIView.guildId > 0 && FubenSystemUIView.guildId == GameGlobal.Data.roleData.Faction)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("您已经在当前场景中"));
                }

                else

                {

                    ChangeMapMgr.Share.ChangeMapToGuild(GameGlobal.Data.roleData.Faction);

                }

                canfindroad = false;

                break;

            case (int)AutoFindFuncType.AFFFT_WINE_CARD://美酒卡

                // Path-finds with the role's Faction as the extra argument, then returns false so
                // the caller does not path again.
                TaskManager.TaskInfo findnpc = TaskManager.GetAutoFindNPCInfo(id, TeldeRia.Common.Enum.ExtActionTypes.EXTACTION_NPCDLG, GameGlobal.Data.roleData.Faction);

                TaskManager.AutoFindRoad(findnpc, 2000);

                canfindroad = false;

                break;

            case (int)AutoFindFuncType.AFFT_GROUPASKHELP:

                // Same handling as the case above; this type also appears in the no-op list of
                // ProcessGuideRequest, which applies only to normal messages.
                TaskManager.TaskInfo findnpc3 = TaskManager.GetAutoFindNPCInfo(id, TeldeRia.Common.Enum.ExtActionTypes.EXTACTION_NPCDLG, GameGlobal.Data.roleData.Faction);

                TaskManager.AutoFindRoad(findnpc3, 2000);

                canfindroad = false;

                break;

        }



        // True means the caller should start its own path-find to the NPC.
        return canfindroad;

    }

}
