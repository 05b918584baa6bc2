/*
 * Handlers here apply server replies about equipment and the ancient battle to client state, and
 * start player transformations. Equipment replies look up the cached GoodsData by database ID,
 * change its fields, refresh displays and the task side box, and publish a logic event that the
 * smithy or pack UI listens to. Ancient-battle handlers queue popups, assign camps, track points
 * and timers, and show the score screen. Transformation requests go through notifyTransTo and
 * StartTrans to leaderRoleTransTo. For the local player, that method runs timed callbacks through
 * GlobalMethod.DelayAct, and they must finish in order to restore movement, camera and auto modes.
 */
using System;
using System.Collections.Generic;
using GameModule.Skill;
using TeldeRia.Client.Entity;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using UIFramework;
using UnityEngine;
using DG.Tweening;
using TeldeRia.Common.Enum;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using ICSharpCode.SharpZipLib.GZip;

/// <summary>
/// GameNetworkManager
/// </summary>
public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    /// <summary>
    /// Only a ret of 1 changes anything, and only when the item is still in the local cache. The
    /// item's epic properties, integrals and base properties are copied over, and one of two UI
    /// events is published.
    /// </summary>
    public static void OnPropertyEquipSubstitute(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        UpdataGoodsData itemData = e.protoObj as UpdataGoodsData;
        if (itemData.ret == 1)
        {
            GoodsData good = GameGlobal.GetGoodsDataByDbID(itemData.item.Id);
            if(good != null)
            {
                good.EpicPro = itemData.item.EpicPro;
                good.integrals = itemData.item.integrals;
                good.newBaseProperty = itemData.item.newBaseProperty;
                // Magic weapons get their own event, which carries the whole reply. Other
                // equipment gets a bare substitute event with no payload.
                if(MagicWeaponManager.Instance.IsMagicWeapon(good.GoodsID))
                    LogicEvnetSystem.Publish(LogicEventName.EVE_FabaoPropertyEquipSubstitute, LogicEventName.GROUP_UI, itemData);
                else
                    LogicEvnetSystem.Publish(LogicEventName.EVE_PropertyEquipSubstitute, LogicEventName.GROUP_UI);
            }
        }

    }

    /// <summary>
    /// Replaces a single online epic property slot. All three levels of good, EpicPro and online
    /// must exist, or the reply is silently dropped.
    /// </summary>
    public static void OnPropertyEquipReplaceVocabulary(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();

        EquipProAgileReplace itemData = e.protoObj as EquipProAgileReplace;
        if(itemData!=null)
        {
            if (itemData.ret == 1)
            {
                GoodsData good = GameGlobal.GetGoodsDataByDbID(itemData.dbID);
                if (good != null && good.EpicPro != null && good.EpicPro.online != null)
                {
                    // The indexs value from the server is used directly as the key or position in
                    // online. The whole base property block is replaced as well, because a swapped
                    // entry can change the base values.
                    good.EpicPro.online[itemData.indexs] = itemData.pro;
                    good.newBaseProperty = itemData.basePro;
                    LogicEvnetSystem.Publish(LogicEventType.EVE_PackItemDataChange, good);
                }
            }
        }
        
    }
    /// <summary>
    /// 服务器端装备改变
    /// </summary>
    public static void OnEquipChange(NetworkEventArgs e)
    {
        List<GoodsData> dataList = e.protoObj as List<GoodsData>;
        // The cache is updated before the loop, so the lookup at the end of each pass returns the
        // merged object, not the raw entry from the packet.
        GameGlobal.AlterGoodsDataByDbID(dataList);
        for (int i = 0; i < dataList.Count; i++)
        {
            var node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(dataList[i].GoodsID);
            if (node != null)
            {
                // The task side box is refreshed only for goods that the config marks as task
                // goods, and only when the side box exists.
                if (GlobalMethod.JuageTaskGoods(node) && null != MainUI_SideBox.shared)
                {
                    MainUI_SideBox.shared.RefreshTask(false);
                }
            }

            GlobalMethod.RefreshGoodsDisplay(GameGlobal.GetGoodsDataByDbID(dataList[i].Id));
        }
    }

    /// <summary>
    /// 装备强化、洗炼、补缀结果
    /// </summary>
    public static void OnEquipForge(NetworkEventArgs e)
    {
		HintMsgView.HideNetWaiting();
		// The handler goes on only when the assertion passes, meaning exactly four fields arrived:
		// result, item database ID, property slot (counted from 1) and new property ID.
		if (!GameGlobal.AssertException(e.fields.Length == 4, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
			return;
        int resultID = int.Parse(e.fields[0]);
        Int64 goodsDBID = System.Convert.ToInt64(e.fields[1]);
        int index = int.Parse(e.fields[2]);
        int newPorpertyID = int.Parse(e.fields[3]);
        bool isSuccess = true;
        // A result of 0 means success. The negative codes only show a hint, and -7 shows nothing.
        // Every code falls through to the smithy event at the end.
        switch (resultID)
        {
            case 0:
                GlobalMethod.PlayUISound("enhance_success","ui");
                GoodsData goods = GameGlobal.GetGoodsDataByDbID(goodsDBID);
                if (goods != null)
                {
                    List<int> arrTzIDs = goods.ForgeProps;
                    if (arrTzIDs == null)
                        arrTzIDs = new List<int>();
                    // The list is padded with zeros up to index entries. For example, with
                    // ForgeProps holding 2 entries and index 4, two zeros are added, giving a
                    // count of 4, and isSuccess turns false. With 4 entries and index 2, nothing
                    // is added and isSuccess stays true.
                    for (int i = arrTzIDs.Count; i < index; i++)
                    {
                        arrTzIDs.Add(0);
                        isSuccess = false;//本次是否发生补缀
                    }
                    // The slot is counted from 1, so index 4 writes list position 3. The list is
                    // assigned back in case a new one was created because ForgeProps was null.
                    arrTzIDs[index - 1] = newPorpertyID;
                    goods.ForgeProps = arrTzIDs;
                    // A successful forge always marks the item as bound, whatever its earlier
                    // binding state.
                    goods.Binding = 1;
                    GlobalMethod.RefreshGoodsDisplay(goods);
                    
                    var node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goods.GoodsID);
                    if (node != null)
                    {
                        if (GlobalMethod.JuageTaskGoods(node) && null != MainUI_SideBox.shared)
                        {
                            MainUI_SideBox.shared.RefreshTask(false);
                        }
                    }
                }
                break;
            case -1:
                HintMsgView.Hint(GameGlobal.GetLang("没有找到该装备"));
                break;
            case -2:
                HintMsgView.Hint(GameGlobal.GetLang("该装备不能被强化"));
                break;
            case -3:
                HintMsgView.Hint(GameGlobal.GetLang("先强化等级低的"));
                break;
            case -4:
                HintMsgView.Hint(GameGlobal.GetLang("已经强化到最高级了"));
                break;
            case -5:
                HintMsgView.Hint(GameGlobal.GetLang("未知错误"));
                break;
            case -6:
                HintMsgView.Hint(GameGlobal.GetLang("需要的道具不够"));
                break;
            // Code -7 shows no hint, but it still reaches the published result.
            case -7:
                
                break;
            case -8:
                HintMsgView.Hint(GameGlobal.GetLang("当前属性已经是最高了，不能补缀"));

                break;
        }
        // The smithy gets the raw event plus the isSuccess flag. isSuccess is false only when
        // slots had to be padded in the success branch.
        LogicEvnetSystem.Publish("GetStrengthenResult", "Smithy", new object[] { e, isSuccess });
    }
    /// <summary>
    /// 取到装备的特定服务器价格
    /// </summary>
    public static void OnPriceGot(NetworkEventArgs e)
    {
		if (!GameGlobal.AssertException(e.fields.Length == 4, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
			return;
        // The wire order is result, price, NPC ID, goods ID. The published payload reorders it to
        // NPC ID, goods ID, price.
        int retValue = int.Parse(e.fields[0]);
        int PriceOrign = int.Parse(e.fields[1]);
        int NpcID = int.Parse(e.fields[2]);
        int GoodsID = int.Parse(e.fields[3]);
        if (retValue == 0)
        {
            // Return values other than 0 and -1 are ignored without any feedback.
            LogicEvnetSystem.Publish("priceGot", "RequireServerPrice", new object[] { NpcID, GoodsID, PriceOrign });
        }
        else if (retValue == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("查询物品不存在"));
        }

    }


    /// <summary>
    /// 服务器端装备追加结果
    /// </summary>
    public static void OnZhuijiaResult(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
		if (!GameGlobal.AssertException(e.fields.Length == 5, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
			return;
        int Result = Convert.ToInt32(e.fields[0]);
        long goodsDbID = Convert.ToInt64(e.fields[2]);
        int newLevel = Convert.ToInt32(e.fields[3]);
        int isBinding = Convert.ToInt32(e.fields[4]);
        GoodsData goods = GameGlobal.GetGoodsDataByDbID(goodsDbID);
        if (goods != null)
        {
            // A negative Result leaves the level and binding unchanged. The display is still
            // refreshed and the event is still raised, so the UI can show the failure.
            if (Result >= 0)//追加等级改变
            {
                goods.AppendPropLev = newLevel;
                goods.Binding = isBinding;
            }
            // Event publishing sits inside the goods check, so if the item is not cached, the
            // smithy receives no result at all.
            var node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goods.GoodsID);
            if (node != null)
            {
                if (GlobalMethod.JuageTaskGoods(node) && null != MainUI_SideBox.shared)
                {
                    MainUI_SideBox.shared.RefreshTask(false);
                }
            }
            GlobalMethod.RefreshGoodsDisplay(goods);
            LogicEvnetSystem.Publish("OnZhuijiaResult", "Smithy", new object[] { Result, goodsDbID, newLevel });
        }
    }

    /// <summary>
    /// 基础属性查看
    /// </summary>
    public static void OnBasePropertyResult(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        EquipBaseInfoSync resultArgs = e.protoObj as EquipBaseInfoSync;
        int retValue = resultArgs.ret;
        // Only ret 1 patches the cached item. The event below is published for any ret, and the
        // listener gets the whole NetworkEventArgs to read the reply itself.
        if (retValue == 1)
        {
            GoodsData data = GameGlobal.GetGoodsDataByDbID(resultArgs.goodDBID);
            for (int i = 0; i < resultArgs.pro.Count; i++)//修改数据
            {
                int index = resultArgs.pro[i].ID;
                // Entries whose ID is not already a key in baseProperty are skipped. The reply can
                // update existing base properties but cannot add new ones.
                if (data.newBaseProperty.baseProperty.ContainsKey(index))
                {
                    data.newBaseProperty.baseProperty[index].effectID = resultArgs.pro[i].effectID;
                    data.newBaseProperty.baseProperty[index].skillID = resultArgs.pro[i].skillID;
                    data.newBaseProperty.baseProperty[index].vale = resultArgs.pro[i].vale;
                }

            }
        }
        LogicEvnetSystem.Publish("OnBasePropertyResult", "Smithy", new object[] { e });
    }
    /// <summary>
    /// 服务器端装备打孔，镶嵌等结果
    /// </summary>
    public static void OnMergeResult(NetworkEventArgs e)
    {
		if (!GameGlobal.AssertException(e.fields.Length == 5, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
			return;
        // Field 0 is the acting role. Replies meant for other roles are ignored entirely,
        // including their events.
        if (Convert.ToInt32(e.fields[0]) == GameGlobal.Data.roleData.RoleID)
        {
            int Result = Convert.ToInt32(e.fields[1]);
            long goodsDbID = Convert.ToInt64(e.fields[2]);
            int newLevel = Convert.ToInt32(e.fields[3]);
            //打孔操作（服务器判定的Result是-300）
            if (Result == -300)
            {
                GoodsData goods = GameGlobal.GetGoodsDataByDbID(goodsDbID);
                if (goods != null)
                {
                    goods.Forge_level = newLevel;
                }
            }
            // Only the punch result, -300, changes the cached Forge_level. All results, including
            // -300, are forwarded to the smithy with field 4 passed on as an unparsed string.
            LogicEvnetSystem.Publish("OnMergeResult", "Smithy", new object[] { Result, e.fields[4] });
        }

    }

    /// <summary>
    /// Runs when the popup queue reaches the start-apply entry, and opens the apply popup without
    /// any data from the event.
    /// </summary>
    public static void ancientBattleStartApply_DramaEndCallBack(EventArgs args)
    {
        UISystem.Push(new AncientBattlePopupUIContext(), false);
    }

    static void ancientBattleStartApply(NetworkEventArgs e)
    {

        int PopupUIType = (int)global::PopupUIType.AncientBattleStartApply;

        int PopupPriority = 0;

        // The popup is queued rather than pushed, so it waits its turn behind other queued popups.
        // The priority is the enum value with number 0, and the event args ride along with the
        // entry.
        UIPopupQueueManager.UIPopupQueue UIPopup = new UIPopupQueueManager.UIPopupQueue((global::PopupUIType)PopupUIType, (UIPopupQueueManager.UIPopupStateEnum)PopupPriority, e, ancientBattleStartApply_DramaEndCallBack);

        UIPopupQueueManager.Instance.AddPopup(UIPopup, false, true);
    }


    /// <summary>
    /// The callback casts its argument back to NetworkEventArgs. It depends on getting the event
    /// args stored in the queue entry, and field 1 holds the battle type.
    /// </summary>
    public static void ancientBattleStart_DramaEndCallBack(EventArgs args)
    {
        NetworkEventArgs e = (NetworkEventArgs)args;
        int battleType = Convert.ToInt32(e.fields[1]);
        UISystem.Push(new AncientBattleStartPopupUIContext(battleType), false);
    }

    static void ancientBattleStart(NetworkEventArgs e)
    {

        int PopupUIType = (int)global::PopupUIType.AncientBattleStart;

        int PopupPriority = 0;

        UIPopupQueueManager.UIPopupQueue UIPopup = new UIPopupQueueManager.UIPopupQueue((global::PopupUIType)PopupUIType, (UIPopupQueueManager.UIPopupStateEnum)PopupPriority, e, ancientBattleStart_DramaEndCallBack);

        UIPopupQueueManager.Instance.AddPopup(UIPopup, false, true);
    }

    static void ancientTurnoverFlagResault(NetworkEventArgs e)
    {
        int ret = Convert.ToInt32(e.fields[0]);
        // Only return code 2, meaning no flag to hand in, shows a hint. Other results pass without
        // feedback.
        if (ret != 2)//战旗上交失败提示
            return;
        HintMsgView.Hint(GameGlobal.GetLang("您当前没有战旗可以上交"));
    }

    static void ancientBattleAllocCamp(NetworkEventArgs e)
    {
        // The reply can describe the local player or someone else, and the role ID decides which.
        // A null reply goes to the else branch, where nothing happens.
        PalaeoidBattleFieldAllot ret = e.protoObj as PalaeoidBattleFieldAllot;
        if (GameGlobal.Data.roleData != null
            && ret != null
            && GameGlobal.Data.roleData.RoleID == ret.roleID) //自已的阵营分配
        {

            // For the local player, the PK flag is set and the side is stored before the attack
            // icons are redrawn, so the icons reflect the new camp.
            GameGlobal.Data.isJobPk = true;
            GameGlobal.Data.roleData.BattleWhichSide = ret.campID;

            GlobalMethod.RefreshAttackIcon();

            // Map-change freezing is lifted here. The player is also halted by stopping the
            // navigation agent and ending joystick input, so no movement begun before the
            // assignment carries on.
            GameGlobal.Data.m_ChangeMapFreeze = false;
            if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
            {
                Agent agent = WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<Agent>();
                if (agent != null)
                    agent.Stop(true, false);
            }
            JoyStickInput.EndInput(); 

            LogicEvnetSystem.Publish(LogicEventType.EVE_AncientBattleAllocCamp);
        }
        else //其它人的阵营分配
        {
            // Another role's camp is recorded only when that role is currently known to
            // WorldSystem. Unknown roles are ignored.
            RoleInfo info = null;
            if (ret != null)
                info = WorldSystem.Instance.GetRoleInfo(ret.roleID);
            if (info != null && info.RoleData != null)
            {
                if (ret != null)
                    info.RoleData.BattleWhichSide = ret.campID;

                GlobalMethod.RefreshAttackIcon();
            }
        }
    }

    static void ancientIntegralChanged(NetworkEventArgs e)
    {
        if (GameGlobal.Data.roleData == null)
            return;
        // Field 1 carries the new total, not a delta. It is stored as given, and the honour token
        // currency display is refreshed.
        int newValue = Convert.ToInt32(e.fields[1]);
        GameGlobal.Data.roleData.AncientIntegral = newValue;
        PlayerInfo.RefreshCoin((int)BagType.TokenHonour);

    }


    static void ancientBattleTimeSet(NetworkEventArgs e)
    {
        int battleTimeState = Convert.ToInt32(e.fields[1]);
        int ShowTime = Convert.ToInt32(e.fields[2]);
        // State 2 starts the visible countdown, state 3 starts the battle, and state 4 only clears
        // the group data. The remaining time is stored for any state, including unlisted ones.
        switch (battleTimeState)
        {
            case 2:
                HintMsgView.Countdown(ShowTime, null, true);
                break;
            case 3:
                {
                    // When the battle starts, the PK flag is turned off and the group data cleared
                    // before AncientBattleManager begins. Map changes are unfrozen, and the
                    // countdown is called again with zero.
                    GameGlobal.Data.isJobPk = false;
                    GlobalMethod.ClearAncientBattleZuDang();
                    if (AncientBattleManager.Instance != null)
                        AncientBattleManager.Instance.StartBattle();
                    GameGlobal.Data.m_ChangeMapFreeze = false;
                    HintMsgView.Countdown(0, null, true);

                }

                break;
            case 4:
                GlobalMethod.ClearAncientBattleZuDang();
                break;
        }
        // Runs after the switch for every state, so the battle info panel always gets the latest
        // time and state.
        AncientBattleInfo.SetTimeLeft(ShowTime, battleTimeState);
    }

    static void ancientBattleBroadcast(NetworkEventArgs e)
    {
        PalaeoidAddPoint ret = e.protoObj as PalaeoidAddPoint;

        HintMsgView.Hint(ret.paramate1);
        GameChatLogic.AddBattleChatMessage(ret.paramate1);

        LogicEvnetSystem.Publish("showCombo", "ancientBattleBox", new object[] { ret.successionkill });
    }

    static void ancientBattleEnd(NetworkEventArgs e)
    {
        // Map changes are frozen only if the player is still on an ancient battle map when the end
        // notice arrives.
        if (GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.AncientBattle)
        {
            GameGlobal.Data.m_ChangeMapFreeze = true;
        }

        // Any open score screen is popped first, so exactly one score screen shows and it holds
        // the newest results.
        if (UISystem.IsUIOpen(UIType.AncientBattleScore))
        {
            UISystem.Pop(UIType.AncientBattleScore);
        }
        UISystem.Push(new AncientBattleScoreContext(e), false);
    }

    static void notifyShare(NetworkEventArgs e) {

        // If the share UI is already open, this notification is dropped rather than queued.
        if (!UISystem.IsUIOpen(UIType.Share))
        {
            ShareContext context = new ShareContext(e);
            UISystem.Push(context, false);
        }
    }

    static void notifyTransTo(NetworkEventArgs e)
    {
        TransfigurationClientData transData = e.protoObj as TransfigurationClientData;

        // While a dissolve or transparent-lighting effect is playing, a transformation for the
        // local player is parked in NotifyOpentransNetworkEventArgs instead of starting. Other
        // roles are not delayed.
        if (GameGlobal.Data.IsTransDissolvePlaying || GameGlobal.Data.IsTransparentLighttingPlaying)
        {
            if (transData.RoleID == GameGlobal.Data.RoleID)
            {
                NotifyOpentransNetworkEventArgs = e;
                return;
            }
        }

        // Transformations for roles that WorldSystem does not know are discarded.
        RoleInfo roleInfo = WorldSystem.Instance.GetRoleInfo(transData.RoleID);
        if (roleInfo == null)
            return;

        StartTrans(transData);
    }

    public static void StartTrans(TransfigurationClientData transData)
    {
        // bStart is set before any branch, so it is true even for a role that is neither the local
        // player nor in OtherRoles, which otherwise gets no further handling.
        transData.bStart = true;
        TransfigueNode tn = DataTableManager.Get<ConfigTransfigure>().GetTransfigureNodeByID(transData.ID);
        if (transData.RoleID == GameGlobal.Data.RoleID)
        {
            LogicEvnetSystem.Publish("HideXunlu", "Showxunlu", new object[] { });

            if (GameGlobal.Data.roleData != null)
            {
                GameGlobal.Data.roleData.Transfiguration = transData;
                leaderRoleTransTo(tn);
            }
        }
        else if (GameGlobal.Data.OtherRoles.ContainsKey(transData.RoleID))
        {
            GameGlobal.Data.OtherRoles[transData.RoleID].Transfiguration = transData;
            // Another role's HorseDbID is set to 0 before its transformation is applied.
            GameGlobal.Data.OtherRoles[transData.RoleID].HorseDbID = 0;
            otherRoleTransTo(transData.RoleID, tn);
        }
    }
    /// <summary>
    /// 变身宝宝载体的变身
    /// </summary>
    private static void leaderRoleTransTo(TransfigueNode tn)
    {
        bool delaySetAutoFind = false; //延时设置自动寻路
        bool delaySetAutoFight = false; //延时设置自动战斗
        // Nothing happens without a player object or a config node. The auto-pathing and
        // auto-fight flags cannot both be set, because pathing is checked first through else-if.
        if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null && tn != null)
        {
            //自动寻路状态标记
            if (GameGlobalData.AutoFindRoadSetting.IsAutoFinding && !UIPopupQueueManager.Instance.autoFindRoadPause)
            {
                delaySetAutoFind = true;
                WorldSystem.Instance.StopAutoFindRoad(true);
            }
            //自动战斗状态标记
            else if (GameGlobal.IsAutoFighting())
            {
                delaySetAutoFight = true;
                GlobalMethod.StartAutoFight(false);
            }
            GlobalMethod.PlayUISound(tn.AudioTo, "effect");
            WorldSystem.Instance.isTransformation = true;
            // isTransformation is raised for every branch. Auto pathing is stopped again without a
            // condition, even when the check above did not stop it.
            WorldSystem.Instance.StopAutoFindRoad(true);
            // Shaking transformations follow a timeline. At 0 s, movement is disabled and the
            // effect, blur, zoom, head-shake animation and camera shake begin. At 2 s, the model
            // is swapped. At 2.8 s, movement and the camera are restored.
            if (tn.IsBeShake) //震动变身
            {
                MainGame.currentMainGame.EnableMoveControl = false;
                GameGlobal.AddEffectToRole(WorldSystem.Instance.PlayerSelf.GameObj, tn.EffectTo, 3f, true);

                //开启模糊照射+广角
                GlobalMethod.SetOnlyLeaderBlur(true, 0.4f, 1.75f);
                NKFxproMgr.Instance.OnSetZoomTransfer(GameGlobal.MainCamera.gameObject, 1, true);

                //执行摇头动作
                GameObject self = WorldSystem.Instance.PlayerSelf.GameObj;
                if (self && !string.IsNullOrEmpty(tn.ResName))
                {
                    Animator animSelf = self.GetComponent<Animator>();
                    string animName = getTransAnimName(GameGlobal.Data.roleData.Occupation);
                    animSelf.CrossFade(animName, 0.1f);
                }
                WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTransFigure = true;
                WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_fMaxTransFigureDua = 2.2f;

                MainGame.currentMainGame.m_cameraControll.ShakeCamera();
                // The 2-second callback does the actual model swap. It has to run after the
                // head-shake animation, which is set to last 2.2 s, has largely played.
                GlobalMethod.DelayAct(2f, () =>
                {
                    // If the game has stopped playing during the delay, the swap and skill events
                    // are skipped. The later 2.8-second restore still runs.
                    if (!GameGlobal.Data.PlayGame)
                        return;

                    //更换美术资源或者播放下回合的自动战斗
                    if (!string.IsNullOrEmpty(tn.ResName))
                    {
                        WorldSystem.Instance.ReCreateSelf(false);
                    }
                    else
                    {
                        // With no new model resource, auto fight is restarted here whatever its
                        // earlier state. When delaySetAutoFight is also true, the start call runs
                        // twice.
                        GlobalMethod.StartAutoFight(true);
                    }

                    //播放机械宝宝的变身特效
                    WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTransFigure = true;
                    WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_fMaxTransFigureDua = 0.8f;

                    //重新设置自动寻路
                    if (delaySetAutoFind)
                        WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_isTraning =
                            TaskManager.SetTraningDealyAutoFindRoad;

                    // The flag is captured by the lambda, and it is reset after use.
                    if (delaySetAutoFight)
                    {
                        GlobalMethod.StartAutoFight(true);
                        delaySetAutoFight = false;
                    }
                    
                    LogicEvnetSystem.Publish("TransReplaceSkill", "SkillIconCell", new object[] { -1 });
                    LogicEvnetSystem.Publish(LogicEventType.EVE_SKILL_CheckUnActive);
                });
                float delay2 = 2.8f;
                // The restore callback runs 0.8 s after the swap. It clears isTransformation,
                // removes the blur and zoom, and gives back move control that was disabled at the
                // start.
                GlobalMethod.DelayAct(delay2, () =>
                {
                    WorldSystem.Instance.isTransformation = false;
                    GlobalMethod.SetOnlyLeaderBlur(false, 0.4f, 1.75f);
                    NKFxproMgr.Instance.OnSetZoomTransfer(GameGlobal.MainCamera.gameObject, -1, false);
                    MainGame.currentMainGame.EnableMoveControl = true;
                });
            }
            else if (tn.ID == 6)//因为达帝变身为透明，不需要更换模型
            {
                // Node ID 6 adds the role effect and then passes to TransDaDi. That path swaps the
                // model even though the config marks the form as transparent.
                GameGlobal.AddEffectToRole(WorldSystem.Instance.PlayerSelf.GameObj, tn.EffectTo, 3f, true);
                TransDaDi(delaySetAutoFind);
            }
            else if (tn.ID == 4)
            {
                // Node ID 4 first stops attacks, then hands the player object and effect to
                // TransNanNan, which plays the effect itself.
                GameSkillSystem.Instance.StopAttack(true, true);
                TransNanNan(delaySetAutoFind, WorldSystem.Instance.PlayerSelf.GameObj, tn.EffectTo);
            }
            else
            {
                GameGlobal.AddEffectToRole(WorldSystem.Instance.PlayerSelf.GameObj, tn.EffectTo,3f, true);

                if (!string.IsNullOrEmpty(tn.ResName))
                {
                    WorldSystem.Instance.ReCreateSelf(false);
                }
                else
                {
                    // Without a new resource, auto fight restarts 2 seconds later, not at once.
                    // The model-swap path does not restart it here.
                    float delay = 2f;
                    GlobalMethod.DelayAct(delay, () =>
                        GlobalMethod.StartAutoFight(true));
                }

                WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTransFigure = true;
                WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_fMaxTransFigureDua = 0.8f;

                //重新设置自动寻路
                if (delaySetAutoFind)
                    WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_isTraning =
                        TaskManager.SetTraningDealyAutoFindRoad;

                LogicEvnetSystem.Publish("TransReplaceSkill", "SkillIconCell", new object[] { -1 });
                LogicEvnetSystem.Publish(LogicEventType.EVE_SKILL_CheckUnActive);
            }
        }
    }

    //达帝实现变身（变身过程角色和宝宝透明需要等材质加载完毕再透明显示）
    private static void TransDaDi(bool delaySetAutoFind)
    {
        // On low-memory devices the blur is skipped at the start, and the camera and blur steps
        // are skipped again at the end.
        if (GameGlobal.ISLowMemory)
        {
            //没有模糊处理的
        }
        else
        {
            GlobalMethod.SetOnlyLeaderBlur(true, 0.2f, 1.2f);
        }

        //执行摇头动作
        GameObject self = WorldSystem.Instance.PlayerSelf.GameObj;
        if (self)
        {
            Animator animSelf = self.GetComponent<Animator>();
            string animName = getTransAnimName(GameGlobal.Data.roleData.Occupation);
            animSelf.CrossFade(animName, 0.1f);
        }
        WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTransFigure = true;
        WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_fMaxTransFigureDua = 2.2f;

        // A zero delay still defers the rebuild through DelayAct instead of running it inline, so
        // the head-shake crossfade has already been issued.
        GlobalMethod.DelayAct(0f, () =>
        {
            WorldSystem.Instance.ReCreateSelf(false);

            // After the rebuild, a timer polls CheckTransHenRen. Its interval is half of the
            // current frame time; for example, a frame time of 0.033 s gives about 0.0165 s.
            NKTimer timer = new NKTimer("HenRenTrans") { Times = 0, Interval = TimeSpan.FromSeconds(Time.deltaTime / 2f) };
            timer.Tick = CheckTransHenRen;
            timer.Start();

            //播放变身特效
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTransFigure = true;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_fMaxTransFigureDua = 0.8f;

            //重新设置自动寻路
            if (delaySetAutoFind)
                WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_isTraning = TaskManager.SetTraningDealyAutoFindRoad;

            LogicEvnetSystem.Publish("TransReplaceSkill", "SkillIconCell", new object[] { -1 });
            LogicEvnetSystem.Publish(LogicEventType.EVE_SKILL_CheckUnActive);
        });
        float delay2 = 1.7f;
        // After 1.7 s, isTransformation is cleared and the end-of-transformation event is
        // published. The blur is removed with 0.4 and 1.75, while it was turned on above with 0.2
        // and 1.2.
        GlobalMethod.DelayAct(delay2, () =>
        {
            WorldSystem.Instance.isTransformation = false;
            if (GameGlobal.ISLowMemory)
            {
                //保护低内存的变身场景
            }
            else
            {
                MainGame.currentMainGame.CameraControll.StopRotateCamera();
                GlobalMethod.SetOnlyLeaderBlur(false, 0.4f, 1.75f);
            }
            LogicEvnetSystem.Publish(LogicEventType.EVE_HenRenBianShenJieShu);
        });
    }
}
