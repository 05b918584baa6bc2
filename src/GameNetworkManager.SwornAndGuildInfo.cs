/*
 * Handles the client side of warehouse, sworn-brother and guild traffic. Request methods build a
 * colon-separated string that starts with the current RoleID, wrap it with
 * TCPSendPacket.MakeTCPOutPacket from tcpClient's packet pool and send it under a TCPServerCmds
 * id. Static result handlers read either e.protoObj or the string array e.fields from a
 * NetworkEventArgs, update shared client state (chiefly PlayerInfo.MyGuildDetailData and
 * PlayerInfo.MyGuildMemberList), then publish LogicEvnetSystem events so the UI can redraw.
 * Several guild handlers skip their update while those caches are null, so the detail and member
 * queries must complete before incremental updates take effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network.Core;
using TeldeRia.Client;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.Manager;
using TeldeRia.Client.GameObjects;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    #region 仓库操作
    /// <summary>
    /// 仓库存入物品
    /// </summary>
    static void WAREHOUSEINPUTResult(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // The waiting indicator is hidden before the result code is examined, so it clears
        // whatever code comes back.
        HintMsgView.HideNetWaiting();
        InPutWareHouseOrOutPut inPutWareHouseOrOutPut = e.protoObj as InPutWareHouseOrOutPut;
        // The result code selects one of eight outcomes; codes outside 1–8 match no case and
        // produce neither a hint nor a refresh.
        switch (inPutWareHouseOrOutPut.result)
        {
            // Success is the only case that touches client state: the task side panel is refreshed
            // when it exists, and a pending quick-use drug binding is reset.
            case 1:
                if (null != MainUI_SideBox.shared)
                    MainUI_SideBox.shared.RefreshTask(false);
                // When isSaveQuickUseDrug is set, the quick-use drug id is zeroed both in roleData
                // and in the chat box's QuickCureGoodsID so the two stay in step, and the flag is
                // cleared so the reset happens once.
                if (GameGlobal.Data.isSaveQuickUseDrug)
                {
                    GameGlobal.Data.roleData.QuickUseDrug = 0;
                    MainUI_ChatBox.instance.QuickCureGoodsID = 0;
                    GameGlobal.Data.isSaveQuickUseDrug = false;
                }
                // This refresh carries true and the deposited goodID, whereas the tidy and
                // full-info handlers below pass null as the last argument.
                LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshWareHousePageGROUP_UI, true, inPutWareHouseOrOutPut.goodID);
                break;
            // Codes 2 through 8 only show a localized hint and leave warehouse data untouched;
            // codes 2 and 8 share the same text.
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("仓库已满，无法存入物品"));
                break;
            case 3:
                HintMsgView.Hint(GameGlobal.GetLang("此物品不能放入仓库"));
                break;
            case 4:
                HintMsgView.Hint(GameGlobal.GetLang("没找到此物品"));
                break;
            case 5:
                HintMsgView.Hint(GameGlobal.GetLang("仓库页开启"));
                break;
            case 6:
                HintMsgView.Hint(GameGlobal.GetLang("存入标签不对"));
                break;
            case 7:
                HintMsgView.Hint(GameGlobal.GetLang("此页仓库未解锁"));
                break;
            case 8:
                HintMsgView.Hint(GameGlobal.GetLang("仓库已满，无法存入物品"));
                break;
        }
    }

    /// <summary>
    /// 仓库操作物品
    /// </summary>
    static void WAREHOUSETIDYResult(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        WareHouseTidy wareHouseTidy = e.protoObj as WareHouseTidy;
        // Finds the cached warehouse page whose tabsIndex matches the reply and copies state,
        // position, goods list and count into it in place. If no page matches, nothing changes,
        // but the refresh event is still published.
        foreach (WareHousePart item in GameGlobal.Data.CurrentSession.roleData.WareHouse.whoreHouse)
        {
            if (item.tabsIndex == wareHouseTidy.deblocktabs.tabsIndex)
            {
                item.state = wareHouseTidy.deblocktabs.state;
                item.position = wareHouseTidy.deblocktabs.position;
                item.GoodList = wareHouseTidy.deblocktabs.GoodList;
                item.GCount = wareHouseTidy.deblocktabs.GCount;
                // The first match ends the search, so tab indexes are expected to be unique.
                break;
            }
        }
        LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshWareHousePageGROUP_UI, true, null);
    }

    /// <summary>
    /// 仓库信息
    /// </summary>
    static void WAREHOUSEINFORMATION(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        WareHouseTidyAll wareHouseTidyAll = e.protoObj as WareHouseTidyAll;
        // Unlike the tidy handler, which patches one page, this swaps in the server's whole
        // warehouse object.
        GameGlobal.Data.CurrentSession.roleData.WareHouse = wareHouseTidyAll.deblocktabs;
        LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshWareHousePageGROUP_UI, true, null);
    }
    #endregion
    #region 门派结拜
    /// <summary>
    /// 开始门派结拜
    /// </summary>
    public static void Request_SwornStart()
    {
        string message = string.Empty;
        // The server receives only the acting RoleID here; the command id alone tells begin,
        // confirm, quit, close, join and colour refresh apart.
        message = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                                          message, (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_BEGIN));

        return;

    }
    /// <summary>
    /// 结拜输入生日
    /// </summary>
    /// <param name="birthday"></param>
    public static void Request_SwornInputBirthDay(string birthday)
    {
        string message = string.Empty;
        // The birthday follows the RoleID after a colon. For example, RoleID 1001 and birthday
        // "0315" give "1001:0315".
        message = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, birthday);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                                          message, (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_BIRTHDAY));

        return;
    }
    /// <summary>
    /// 门派结拜输入称号
    /// </summary>
    public static void Request_InputCommonTitleName(string prefixName, string suffixName)
    {
        string message = string.Empty;
        // Names are inserted between colons unescaped, so they must contain no colon for the
        // message to keep exactly three fields.
        message = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, prefixName, suffixName);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                                          message, (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_NAME));

        return;
    }
    /// <summary>
    /// 确定结拜
    /// </summary>
    public static void Request_SwornConfirm()
    {
        string message = string.Empty;
        // Same single-field layout as the begin request, sent under the confirm command.
        message = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                                          message, (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_CONFIRM));

        return;

    }
    /// <summary>
    /// 解除门派结拜
    /// </summary>
    public static void Request_SwornQuit()
    {
        string message = string.Empty;
        // Quit sends only the RoleID; no target or guild id is included.
        message = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                                          message, (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_QUIT));

        return;
    }
    /// <summary>
    /// 关闭门派结拜
    /// </summary>
    public static void Request_SwornClose()
    {
        string message = string.Empty;
        message = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                                          message, (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_CLOSE_NOTIFY));

        return;
    }
    /// <summary>
    /// 结拜修改固定称号
    /// </summary>
    public static void Request_SwornChangeFixName(string prefixName, string suffixName)
    {
        string message = string.Empty;
        // Same three-field layout as Request_InputCommonTitleName, sent under the change-name
        // command instead.
        message = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, prefixName, suffixName);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                                          message, (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_CHANGE_NAME));

        return;
    }
    /// <summary>
    /// 结拜修改称号
    /// </summary>
    public static void Request_SwornChangeName(string personalName)
    {
        string message = string.Empty;
        // Carries one personal name after the RoleID, unlike the two-part prefix and suffix title
        // requests.
        message = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, personalName);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                                          message, (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_MEMBER_CHANGE_NAME));

        return;
    }
    /// <summary>
    /// 结拜提示加入
    /// </summary>
    public static void Request_SwornJoin()
    {
        string message = string.Empty;
        // Join and the colour refresh below use the same single-field message as begin.
        message = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                                          message, (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_JOIN));

        return;
    }
    /// <summary>
    /// 门派结拜，刷新名字颜色
    /// </summary>
    public static void Request_SwornUpdateNameColor()
    {
        string message = string.Empty;
        message = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                                          message, (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_UPDATE_NAME_COLOR));

        return;
    }

    #endregion

 

    #region 公会详细信息相关

    /// <summary>
    /// 发送公会详细信息请求
    /// </summary>
    public static void SpriteQueryBangHuiDetail(object bhid)
    {
        string message = string.Empty;
        // bhid is typed object and formatted through string.Format, so an int or a string both
        // work; UpdateMEMBERDATALIST_Result passes roleData.Faction here.
        message = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, bhid);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                                          message, (int)TCPServerCmds.CMD_SPR_QUERYBANGHUIDETAIL));

        return;
    }
    /// <summary>
    /// 返回公会详细信息
    /// </summary>
    private static void QueryBanghuiResult(NetworkEventArgs e)
    {
        // The handler exits before touching anything when no role data is loaded, and again when
        // protoObj is not a BangHuiDetailData.
        if (GameGlobal.Data.roleData == null) return;

        BangHuiDetailData _bhData = e.protoObj as BangHuiDetailData;

        if (_bhData == null) return;

        // The detail cache is replaced before the events go out because listeners, and later
        // handlers such as the building and bulletin updates, read PlayerInfo.MyGuildDetailData.
        PlayerInfo.MyGuildDetailData = _bhData;

        // 通知公会信息界面
        LogicEvnetSystem.Publish(LogicEventName.EVE_PaihangbangGuildData, LogicEventName.GROUP_UI);
        // 通知公会信息界面更新自己
        LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshMyGuildInfo, LogicEventName.GROUP_UI);

        if (_bhData != null
            && _bhData.MgrItemList != null)
        {
            // Copies this role's BHZhiwu from the matching manager entry; if the role is not in
            // MgrItemList, the stored value is left unchanged.
            foreach (var item in _bhData.MgrItemList)
            {
                if (item.RoleID == GameGlobal.Data.CurrentSession.roleData.RoleID)
                {
                    GameGlobal.Data.CurrentSession.roleData.BHZhiWu = item.BHZhiwu;
                }
            }
        }

        // The label on the player's own character is updated only when the role info, its
        // GameObject and its RoleInfoDisplay all exist; each step is null-checked.
        RoleInfo RoleInfo = GameSystem.Instance.GetRoleInfo(GameGlobal.Data.RoleID);
        if (RoleInfo != null)
        {
            GameObject myGameObject = RoleInfo.GameObj;
            if (myGameObject != null)
            {
                RoleInfoDisplay roleInfoDisplay =
                    myGameObject.GetComponent<RoleInfoDisplay>();
                if (roleInfoDisplay != null)
                {
                    // A non-empty name is shown in square brackets, e.g. "Iron" becomes "[Iron]";
                    // a null or empty name is written as is, which clears the label.
                    if (!string.IsNullOrEmpty(_bhData.BHName))
                    {
                        roleInfoDisplay.BanghuiNameText = "[" + _bhData.BHName + "]";
                    }
                    else
                    {
                        roleInfoDisplay.BanghuiNameText = _bhData.BHName;
                    }
                }
            }
        }
    }
    #endregion

    #region 公会公告相关
    /// <summary>
    /// 更新公会公告
    /// </summary>
    public static void SpriteUpdateBangHuiBulletinMsg(int bhid, string bhBulletinMsg)
    {
        // Requests are dropped silently while PlayGame is false, with no hint; the other guild
        // requests below that check PlayGame behave the same way.
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }

        string message = string.Empty;
        // The bulletin text is placed last, after RoleID and bhid.
        message = string.Format("{0}:{1}:{2}",
                                            GameGlobal.Data.CurrentSession.RoleID,
                                            bhid,
                                            bhBulletinMsg);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                          message, (int)TCPServerCmds.CMD_SPR_UPDATEBANGHUIBULLETIN));

        return;
    }
    /// <summary>
    /// 修改公会公告返回
    /// </summary>
    private static void UPDATEBANGHUIBULLETIN(NetworkEventArgs e)
    {
        // Reply fields are positional: result, the role that made the edit, the guild id and the
        // new text; only result 0 counts as success.
        int result = Convert.ToInt32(e.fields[0]);//0成功
        int role = Convert.ToInt32(e.fields[1]);
        int bid = Convert.ToInt32(e.fields[2]);
        string strNew = Convert.ToString(e.fields[3]);
        if (result == 0)
        {
            // Only the role that made the edit sees the success hint; replies about other roles
            // just update the cached bulletin.
            if (role == GameGlobal.Data.roleData.RoleID)
            {
                HintMsgView.Hint(GameGlobal.GetLang("修改成功"));
            }

            // Without cached details there is nothing to patch, so the update event is skipped as
            // well.
            if (PlayerInfo.MyGuildDetailData == null)
            {
                return;
            }

            PlayerInfo.MyGuildDetailData.BHBulletin = strNew;

            // 通知修改公会公告成功
            LogicEvnetSystem.Publish(LogicEventName.EVE_UPDATEBANGHUIBULLETIN, LogicEventName.GROUP_UI);
        }
        else
        {
            // A nonzero result shows the failure hint without checking which role the reply is
            // about.
            HintMsgView.Hint(GameGlobal.GetLang("修改失败"));
        }
    }
    #endregion

    #region 公会技能
    /// <summary>
    /// 公会技能开启与返回
    /// </summary>
    private static void SOCIETYSKILLCLOSEOROPEN(NetworkEventArgs e)
    {
        // Replaces the role's guild skill list with the server's list; a protoObj of another type
        // stores null.
        List<RoleBangHuiSkillItemData> t = e.protoObj as List<RoleBangHuiSkillItemData>;
        GameGlobal.Data.roleData.BHSkillData = t;
    }
    #endregion

    #region 设置公会建筑等级
    /// <summary>
    /// 设置公会建筑等级
    /// </summary>
    public static void BHBUILDING_OPENORLEVELUP(int buildingID, int newLevel)
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }

        string message = string.Empty;
        message = string.Format("{0}:{1}:{2}",
                                            GameGlobal.Data.CurrentSession.RoleID,
                                            buildingID, newLevel);


        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                          message, (int)TCPServerCmds.CMD_SPR_BHBUILDING_OPENORLEVELUP));


        return;
    }
    /// <summary>
    /// 设置公会建筑等级返回
    /// </summary>
    private static void BHBUILDING_OPENORLEVELUP_Result(NetworkEventArgs e)
    {
        // The result is read from fields[1], whereas the other guild replies here read it from
        // fields[0]. Success shows nothing; the cached building level is changed by
        // BHBUILDING_UPDATE_Result, not here. Codes not listed fall through silently.
        int result = Convert.ToInt32(e.fields[1]);//0成功

        switch (result)
        {
            case 0: break;
            case -1:
                HintMsgView.Hint(GameGlobal.GetLang("不存在公会"));
                break;
            case -2:
                HintMsgView.Hint(GameGlobal.GetLang("没有此权限"));
                break;
            case -3:
                HintMsgView.Hint(GameGlobal.GetLang("公会数据错误"));
                break;
            case -4:
                HintMsgView.Hint(GameGlobal.GetLang("升级建筑等级错误"));
                break;
            case -5:
                HintMsgView.Hint(GameGlobal.GetLang("建筑配置错误"));
                break;
            case -6:
                HintMsgView.Hint(GameGlobal.GetLang("建筑等级错误"));
                break;
            case -7:
                // For -7, fields[3] names the building, and the hint is built from the config row
                // for that building's next level. A missing field, detail cache or cached building
                // ends the case with no hint.
                if (e.fields[3] == null)
                {
                    break;
                }

                int needBuildingID = Convert.ToInt32(e.fields[3]);

                if (PlayerInfo.MyGuildDetailData == null)
                {
                    break;
                }

                BangHuiBuildingItemData item = null;

                foreach (var subitem in PlayerInfo.MyGuildDetailData.Buildings)
                {
                    if (subitem.BuildingId == needBuildingID)
                    {
                        item = subitem;
                        break;
                    }
                }

                if (item == null)
                {
                    break;
                }

                // A fresh BuildLevelup serves as the result holder; if no row matches, the check
                // below treats a BuildingID of 0 as not found.
                BuildLevelup buildLevelup = new BuildLevelup();

                // Scans every buildLevelup row for this building at its current level + 1; a
                // building at level 2 looks for the level 3 row. If several rows match, the last
                // one wins.
                foreach (var levelUpData in DataTableManager.Get<ConfigGuild>().buildLevelup)
                {
                    if (levelUpData.BuildingID == item.BuildingId
                        && levelUpData.BuildingLevel == item.BuildingLevel + 1)
                    {
                        buildLevelup = levelUpData;
                    }
                }

                if (buildLevelup.BuildingID == 0)
                {
                    break;
                }

                // The hint arguments are the target level, the building name and the required
                // guild level, in that order.
                string hintInfo = string.Format(GameGlobal.GetLang("{0}级{1}需要先提升公会等级到{2}级"),
                    buildLevelup.BuildingLevel,
                    buildLevelup.BuildingName,
                    buildLevelup.NeedBuldLevel);

                HintMsgView.Hint(hintInfo);
                break;
            case -8:
                HintMsgView.Hint(GameGlobal.GetLang("公会资金不足"));
                break;
            case -9:
                HintMsgView.Hint(GameGlobal.GetLang("升级后公会资金不足2万，升级失败"));
                break;
            case -10:
                HintMsgView.Hint(GameGlobal.GetLang("升级公会资金失败"));
                break;
            case -11:
                HintMsgView.Hint(GameGlobal.GetLang("升级后公会资金不足以维持公会3日正常支出，升级失败。"));
                break;
        }
    }
    /// <summary>
    /// Forwards the guild fund from fields[1] to the UI without caching it.
    /// </summary>
    private static void BH_Money_Update_Result(NetworkEventArgs e)
    {
        int money = Convert.ToInt32(e.fields[1]);
        LogicEvnetSystem.Publish(LogicEventName.EVE_UpdateGuildFund, LogicEventName.GROUP_UI, money);
    }
    /// <summary>
    /// 公会建筑等级改变
    /// </summary>
    private static void BHBUILDING_UPDATE_Result(NetworkEventArgs e)
    {
        // Fields are result, building id, new level and the acting role; the cache below is
        // updated whatever the result value is.
        int result = Convert.ToInt32(e.fields[0]);//0成功
        int buildingID = Convert.ToInt32(e.fields[1]);
        int level = Convert.ToInt32(e.fields[2]);
        int roleID = Convert.ToInt32(e.fields[3]);

        // The replacement entry holds only id and level, so its other fields keep whatever the
        // BangHuiBuildingItemData constructor sets.
        BangHuiBuildingItemData newBuild = new BangHuiBuildingItemData();
        newBuild.BuildingLevel = level;
        newBuild.BuildingId = buildingID;

        // The buildings loop breaks right after Remove, so the enumerator is never advanced after
        // the list changes; removing without the break would throw on the next step. This handler
        // does nothing when guild details have not been loaded.
        if (PlayerInfo.MyGuildDetailData == null)
        {
            return;
        }
        foreach (var item in PlayerInfo.MyGuildDetailData.Buildings)
        {
            if (item.BuildingId == buildingID)
            {
                PlayerInfo.MyGuildDetailData.Buildings.Remove(item);
                break;
            }
        }

        // The new entry is appended, so a changed building moves to the end of the list; if no
        // entry matched, the list simply grows by one.
        PlayerInfo.MyGuildDetailData.Buildings.Add(newBuild);

        // Only the role that made the change triggers the building UI event; for other members the
        // cache changes without any event.
        if (GameGlobal.Data.CurrentSession.roleData.RoleID == roleID)
            // 通知公会更新建筑信息
            LogicEvnetSystem.Publish(LogicEventName.EVE_UpdateGuildBuilding, LogicEventName.GROUP_UI, buildingID, level);
    }
    #endregion

    #region 公会大事件
    /// <summary>
    /// With no argument, pageindex 1 is sent.
    /// </summary>
    public static void QuestGuildEvent(int pageindex = 1)
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }

        string message = string.Empty;
        message = string.Format("{0}:{1}",
                                            GameGlobal.Data.CurrentSession.RoleID, pageindex);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                                             message,
                                                             (int)TCPServerCmds.CMD_SPR_ZHANMENGSHIJIAN_DETAIL));
    }

    /// <summary>
    /// 获取公会大事件
    /// </summary>
    static void ZHANMENGSHIJIAN_DETAIL_Result(NetworkEventArgs e)
    {
        // The event list is not cached; it goes straight to the UI, and a protoObj of another type
        // is published as null.
        List<GameGuildEventProtoData> data = e.protoObj as List<GameGuildEventProtoData>;

        LogicEvnetSystem.Publish(LogicEventName.EVE_GetNewEventList, LogicEventName.GROUP_UI, data);
    }

    #endregion

    #region 公会成员
    /// <summary>
    /// Unlike most guild requests here, this one is sent without checking PlayGame.
    /// </summary>
    public static void RequestGuildMember(int bhid)
    {
        string message = string.Empty;
        message = string.Format("{0}:{1}",
                                            GameGlobal.Data.CurrentSession.RoleID, bhid);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                                             message,
                                                             (int)TCPServerCmds.CMD_SPR_GETBHMEMBERDATALIST));
    }

    /// <summary>
    /// 获取公会成员
    /// </summary>
    static void GETBHMEMBERDATALIST_Result(NetworkEventArgs e)
    {
        // Replaces the cached member list wholesale. UpdateMEMBERDATALIST_Result later edits this
        // same list in place, so it has to be loaded first for incremental changes to apply.
        List<BangHuiMemberData> data = e.protoObj as List<BangHuiMemberData>;
        PlayerInfo.MyGuildMemberList = data;

        // 成员列表
        LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshMemberList, LogicEventName.GROUP_UI);

        // 公会排行榜
        LogicEvnetSystem.Publish(LogicEventName.EVE_PaihangbangGuild, LogicEventName.GROUP_UI);

        return;
    }

    /// <summary>
    /// 获取公会成员变化
    /// </summary>
    static void UpdateMEMBERDATALIST_Result(NetworkEventArgs e)
    {
        BangHuiMemberUpdateData BHMemberUpdateData = e.protoObj as BangHuiMemberUpdateData;

        // A missing reply, session, role data or member list drops the update entirely;
        // MyGuildDetailData is instead checked at each use below.
        if (BHMemberUpdateData == null
            || GameGlobal.Data == null
            || GameGlobal.Data.CurrentSession == null
            || GameGlobal.Data.CurrentSession.roleData == null
            || PlayerInfo.MyGuildMemberList == null
            || PlayerInfo.MyGuildMemberList == null)
        {
            return;
        }

        // 判断是否是给自己升职了
        if (BHMemberUpdateData.State == (int)BangHuiStates.UPDATEMZHIHUI
            && BHMemberUpdateData.Member.RoleID == GameGlobal.Data.CurrentSession.roleData.RoleID)
        {
            // 保存公会职务
            GameGlobal.Data.CurrentSession.roleData.BHZhiWu = BHMemberUpdateData.Member.BHZhiwu;

            // 如果公会详细信息不存在 则请求一次公会详细信息
            if (PlayerInfo.MyGuildDetailData == null)
            {
                // Faction holds the guild id, which is the value SpriteQueryBangHuiDetail sends
                // along with the RoleID.
                SpriteQueryBangHuiDetail(GameGlobal.Data.CurrentSession.roleData.Faction);
            }
        }

        // When the leaving role is our own, all local guild state is cleared and the handler
        // returns early, because the code further down walks MyGuildMemberList, which has just
        // been set to null.
        if (BHMemberUpdateData.State == (int)BangHuiStates.QUITFROMBH
            && BHMemberUpdateData.Member.RoleID == GameGlobal.Data.CurrentSession.roleData.RoleID)
        {
            PlayerInfo.MyGuildDetailData = null;
            PlayerInfo.MyGuildMemberList = null;
            GameGlobal.Data.CurrentSession.roleData.Faction = 0;

            LogicEvnetSystem.Publish(LogicEventName.EVE_QuitFromGuild, LogicEventName.GROUP_UI);
            return;
        }

        if (BHMemberUpdateData.State == (int)BangHuiStates.ADDTOBH)
        {
            PlayerInfo.MyGuildMemberList.Add(BHMemberUpdateData.Member);
            // The join branch increments TotalNum on MyGuildDetailData only when the details have
            // been loaded.
            if (PlayerInfo.MyGuildDetailData != null)
                ++PlayerInfo.MyGuildDetailData.TotalNum;
        }
        else if (BHMemberUpdateData.State == (int)BangHuiStates.QUITFROMBH)
        {
            // 遍历公会成员列表
            foreach (var item in PlayerInfo.MyGuildMemberList)
            {
                // Members are matched by RoleID. The break right after Remove stops the
                // enumeration before it advances over the changed list. An unknown role changes
                // neither the list nor TotalNum.
                if (item.RoleID == BHMemberUpdateData.Member.RoleID)
                {
                    PlayerInfo.MyGuildMemberList.Remove(item);
                    if (PlayerInfo.MyGuildDetailData != null)
                        --PlayerInfo.MyGuildDetailData.TotalNum;
                    break;
                }
            }
        }
        else if (BHMemberUpdateData.State == (int)BangHuiStates.UPDATEMZHIHUI)
        {
            // A promotion is applied as remove-then-append, so the member's entry moves to the end
            // of the list; if the role was not listed, it is simply added.
            foreach (var item in PlayerInfo.MyGuildMemberList)
            {
                if (item.RoleID == BHMemberUpdateData.Member.RoleID)
                {
                    PlayerInfo.MyGuildMemberList.Remove(item);
                    break;
                }
            }

            PlayerInfo.MyGuildMemberList.Add(BHMemberUpdateData.Member);
        }

        // Every update that reaches this point, whatever its State, overwrites totalcombatforce
        // with the reply's CombatForce when details are loaded.
        if (PlayerInfo.MyGuildDetailData != null)
            PlayerInfo.MyGuildDetailData.totalcombatforce = BHMemberUpdateData.CombatForce;

        // 公会总战斗力
        LogicEvnetSystem.Publish(LogicEventName.EVE_MemberUpdate, LogicEventName.GROUP_UI, BHMemberUpdateData);
    }
    #endregion

    #region 公会个人信息界面
    /// <summary>
    /// 战功变化
    /// </summary>
    static void BANGGONGCHANGE(NetworkEventArgs e)
    {
        // fields[1] is the role's new total, not the amount of the change.
        int roleid = Convert.ToInt32(e.fields[0]);
        int banggong = Convert.ToInt32(e.fields[1]);

        // The change is measured against the value before it is overwritten, so the delta has to
        // be taken first. For example, 120 received while 100 is stored gives +20 and the hint
        // "got 20". The stored value is overwritten only when roleid is our own.
        int change = banggong - GameGlobal.Data.roleData.BangGong;

        if (roleid == GameGlobal.Data.roleData.RoleID)
        {
            GameGlobal.Data.roleData.BangGong = banggong;

            string message = string.Empty;

            // When change is 0, message stays empty and is still passed to the hint and the battle
            // chat.
            if (change > 0)
            {
                message = string.Format(GameGlobal.GetLang("您获得了{0}战功"), change);
            }
            else if (change < 0)
            {
                // A negative change is negated for display: 80 received while 100 is stored gives
                // -20 and reports 20 deducted.
                message = string.Format(GameGlobal.GetLang("您扣除了{0}战功"), change * -1);
            }

            HintMsgView.Hint(message);

            GameChatLogic.AddBattleChatMessage(message);

            LogicEvnetSystem.Publish(LogicEventName.EVE_UpdateBangGong, LogicEventName.GROUP_UI);

            PlayerInfo.RefreshCoin(5);
        }

    }
    #endregion

    #region 创建、退出等公会
    #region 创建公会
    /// <summary>
    /// 发送创建邦会请求
    /// </summary>
    /// <param name="bangHuiName">邦会的名称</param>
    /// <param name="bhBulletin">邦会的公告</param>
    /// <param name="IsVerify">是否验证 0不验证 其他：验证</param>
    public static void SpriteCreateBangHui(string bangHuiName, string bhBulletin, int IsVerify)
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }

        string message = string.Empty;
        // IsVerify is sent as an int after the name and bulletin, making four colon-separated
        // fields.
        message = string.Format("{0}:{1}:{2}:{3}",
            GameGlobal.Data.CurrentSession.RoleID,
            bangHuiName,
            bhBulletin,
            IsVerify);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                          message, (int)TCPServerCmds.CMD_SPR_CREATEBANGHUI));

        return;
    }

    /// <summary>
    ///  创建邦会返回结果 
    /// </summary>
    private static void CREATEBANGHUI_Result(NetworkEventArgs e)
    {
        // The reply must have exactly three fields; otherwise AssertException is given a message
        // with the field count and the command id cast to TCPServerCmds, and the handler stops.
        if (GameGlobal.AssertException(e.fields.Length == 3,
            string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)) == false)
        {
            return;
        }
        int result = Convert.ToInt32(e.fields[0]);
        int roleid = Convert.ToInt32(e.fields[1]);
        int bhid = Convert.ToInt32(e.fields[2]);

        // Replies about another role are ignored. Errors are shown to the creator; when a result
        // is at least 0, the success path runs and sets our Faction to bhid.
        if (GameGlobal.Data.roleData.RoleID != roleid)
        {
            return;
        }
        if (result < 0)
        {
            if (result == -2)
            {
                HintMsgView.Hint(GameGlobal.GetLang("创建公会失败, 服务器暂时禁止创建公会,请稍候再试"));
            }
            else if (result == -3)
            {
                HintMsgView.Hint(GameGlobal.GetLang("创建公会失败, 名字包含特殊字符, 请换个名称后创建"));
            }
            else if (result == -4)
            {
                HintMsgView.Hint(GameGlobal.GetLang("创建公会失败, 名称已经存在, 请换个名称后创建"));
            }
            else if (result == -1031)
            {
                HintMsgView.Hint(GameGlobal.GetLang("要创建的公会名称已经存在，请输入其他名称重新创建"));
            }
            else if (result == -10)
            {
                // For -10 the required amount comes from the ZhanMengNeed system parameter, which
                // is split on '|' and whose second piece is shown; a value of "1|5000" would show
                // 5000.
                string needMoney = GameGlobal.GetSystemParamByName("ZhanMengNeed");
                string[] _tempString = needMoney.Split('|');
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("需要{0}金币才能创建公会"), _tempString[1]));
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("创建公会时发生未知错误"));
            }
            return;
        }

        HintMsgView.Hint(GameGlobal.GetLang("公会创建成功！"));
        GameGlobal.Data.CurrentSession.roleData.Faction = bhid;

        // 页面切换
        LogicEvnetSystem.Publish(LogicEventName.EVE_CreateGuildSuccess, LogicEventName.GROUP_UI);
        // EVE_VOICE is published here only on success, while the quit handler publishes it for
        // every reply.
        LogicEvnetSystem.Publish(LogicEventName.EVE_VOICE, LogicEventName.GROUP_UI);
    }
    #endregion

    #region 退出公会
    /// <summary>
    /// 退出邦会
    /// </summary>
    /// <param name="bhid">邦会的ID</param>
    public static void SpriteQuitFromBangHui(int bhid)
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }

        string message = string.Empty;
        message = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, bhid);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                          message, (int)TCPServerCmds.CMD_SPR_QUITFROMBANGHUI));

        return;
    }

    /// <summary>
    ///  退出邦会返回结果 
    /// </summary>
    private static void QUITFROMBANGHUI_Result(NetworkEventArgs e)
    {
        if (GameGlobal.AssertException(e.fields.Length == 3,
            string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)) == false)
        {
            return;
        }

        int result = Convert.ToInt32(e.fields[0]);
        int roleid = Convert.ToInt32(e.fields[1]);
        int bhid = Convert.ToInt32(e.fields[2]);

        // Only the quitting role reacts; replies about other roles skip straight to the EVE_VOICE
        // event.
        if (GameGlobal.Data.roleData.RoleID == roleid)
        {
            if (result >= 0)
            {
                // On success the RedSociety collection, Faction and both guild caches are cleared
                // before the event is published, so listeners see the no-guild state.
                GameGlobal.Data.RedSociety.Clear();
                GameGlobal.Data.CurrentSession.roleData.Faction = 0;

                PlayerInfo.MyGuildMemberList = null;
                PlayerInfo.MyGuildDetailData = null;

                // 返回当前公会界面
                LogicEvnetSystem.Publish(LogicEventName.EVE_QuitFromGuild, LogicEventName.GROUP_UI);

                // Clears the bracketed guild name that QueryBanghuiResult writes on the player's
                // own character.
                GameObject myGameObject = GameSystem.Instance.GetRoleInfo(GameGlobal.Data.RoleID).GameObj;
                myGameObject.GetComponent<RoleInfoDisplay>().BanghuiNameText = string.Empty;
            }
            else if (result == -2000)
            {
                HintMsgView.Hint(GameGlobal.GetLang("玩家没有公会"));
            }
            else if (result == -1030 || result == -2100)
            {
                HintMsgView.Hint(GameGlobal.GetLang("首领无法退出公会"));
            }
            else if (result == -1000)
            {
                HintMsgView.Hint(GameGlobal.GetLang("DB未找到玩家数据"));
            }
            else if (result == -1020)
            {
                HintMsgView.Hint(GameGlobal.GetLang("公会ID不是自己的公会"));
            }
            else
            {
                HintMsgView.Hint(101052.ToString());
            }
        }

        LogicEvnetSystem.Publish(LogicEventName.EVE_VOICE, LogicEventName.GROUP_UI);

        return;
    }
    #endregion
    #endregion


    #region 公会 获取当前列表
    /// <summary>
    /// 获取邦会数据列表
    /// </summary>
    public static void SpriteGetBangHuiListData(int isVerify, int startIndex, int endIndex)
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }

        string message = string.Empty;
        // Sends RoleID, the verify flag, and the start and end indexes of the requested range.
        message = string.Format("{0}:{1}:{2}:{3}",
            GameGlobal.Data.CurrentSession.RoleID,
            isVerify,
            startIndex,
            endIndex);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                          message, (int)TCPServerCmds.CMD_SPR_GETBANGHUILIST));

        return;
    }

    /// <summary>
    ///  获取邦会数据列表返回结果 
    /// </summary>
    private static void GETBANGHUILIST_Result(NetworkEventArgs e)
    {
        BangHuiListData bhListData = e.protoObj as BangHuiListData;

        // A protoObj of another type gives null and is dropped, so the UI only receives a real
        // BangHuiListData.
        if (bhListData != null)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_GetGuildList, LogicEventName.GROUP_UI, bhListData);
        }
    }
    #endregion


    #region 申请加入公会
    public static void SpriteApplyToBHMember(int bhid, string bhName)
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }

        string message = string.Empty;
        // The guild name is sent along with its id, as a third field.
        message = string.Format("{0}:{1}:{2}",
                                            GameGlobal.Data.CurrentSession.RoleID, bhid, bhName);


        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool,
                                          message, (int)TCPServerCmds.CMD_SPR_APPLYTOBHMEMBER));


        return;
    }
    #endregion
}
