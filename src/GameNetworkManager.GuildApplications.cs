/*
 * Client side of the guild message exchange. Each sender checks that a game is in progress and
 * builds a colon-separated text payload, usually led by the current role ID;
 * SendGuildOneKeyApplyByRoleId instead serializes a request object. Each one hands the packet to
 * the shared tcpClient with its command ID. The matching handlers read the reply from e.fields by
 * position or from e.protoObj, and most check the field count with GameGlobal.AssertException
 * before indexing. They then update session role data, show hints through HintMsgView, or publish
 * LogicEvnetSystem events to GROUP_UI for the guild views.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using TeldeRia.Network.Tool;
using TeldeRia.Network.Core;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.EventSystem;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using System.Net.NetworkInformation;
using LitJson;

public partial class GameNetworkManager : Singleton<GameNetworkManager>, TeldeRia.Client.Kernel.IGameNetworkManager
{
    /// <summary>
    /// Handles the reply to a request to join a guild. The reply must carry exactly two fields, and
    /// only the result code in fields[1] is used. Each eBHAppToMemberOpResult value gets its own
    /// message, and any code not listed falls to the generic unknown-error hint.
    /// </summary>
    private static void APPLYTOBHMEMBER_Result(NetworkEventArgs e)
    {
        // AssertException yields false when the field count is wrong, and its message names the
        // actual count and the command. The handler then returns before any index is read, so a
        // short field array is never indexed.
        if (!GameGlobal.AssertException(e.fields.Length == 2,
            string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, ((TCPServerCmds)e.CmdID))))
        {
            return;
        }
        int result = Convert.ToInt32(e.fields[1]);

        switch (result)
        {
            case ((int)eBHAppToMemberOpResult.BH_APP_TO_MEMBER_SUCCESS):
                {
                    // Success is the only case shown as a modal box with one confirm button
                    // instead of a passing hint. Both branches of the callback are empty, so
                    // pressing the button only closes the box.
                    HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("成功发送申请"),
                        new string[] { GameGlobal.GetLang("确定") }, (i) =>
                        {
                            switch (i)
                            {
                                case 1:
                                    break;
                                case 2:
                                    break;
                            }
                        });
                }

                break;
            case ((int)eBHAppToMemberOpResult.BH_APP_TO_MEMBER_QUEUE_FULL):
                {
                    HintMsgView.Hint(GameGlobal.GetLang("申请列表已满"));
                }
                break;
            case ((int)eBHAppToMemberOpResult.BH_APP_TO_MEMBER_FAILED):
                {
                    HintMsgView.Hint(GameGlobal.GetLang("加入申请列表失败"));
                }
                break;
            case ((int)eBHAppToMemberOpResult.BH_APP_TO_MEMBER_ALREADEY_AT_LIST):
                {
                    HintMsgView.Hint(GameGlobal.GetLang("你已经申请过了"));
                }
                break;
            // Any result the server adds later lands here until it gets its own case.
            default:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("未知错误"));
                }
                break;
        }
    }


    /// <summary>
    /// Unlike the other senders here, this one builds no colon string. It fills a
    /// ReqOneKeyAppBhData object and has DataHelper.ObjectToTCPOutPacket serialize it into a pooled
    /// packet for the one-key apply command.
    /// </summary>
    public static void SendGuildOneKeyApplyByRoleId(int roleId)
    {
        // When no game is in progress the call returns silently, and the player gets no hint.
        if (!GameGlobal.Data.PlayGame)
            return;

        string param = roleId.ToString();
        int cmdId = (int)TCPServerCmds.CMD_SPR_ONEKEY_APPLYTOBHMEMBER;

        ReqOneKeyAppBhData data = new ReqOneKeyAppBhData();
        data.RoleID = roleId;

        TCPSendPacket sendpcket = DataHelper.ObjectToTCPOutPacket<ReqOneKeyAppBhData>(data, tcpClient.OutPacketPool, cmdId);
        tcpClient.SendData(sendpcket);
    }

    /// <summary>
    /// Reads a RefOneKeyAppBhData object from e.protoObj. The as-cast yields null when the payload
    /// has another type, and the handler then quietly returns. Ret -1 means no guild is open to
    /// apply to, 0 means the applications were sent and await review, and 1 means the player joined
    /// a guild.
    /// </summary>
    static void GuildOneKeyApplyResult(NetworkEventArgs e)
    {
        RefOneKeyAppBhData data = e.protoObj as RefOneKeyAppBhData;
        if (data == null)
            return;


        string strHint = string.Empty;

        switch (data.Ret)
        {
            case -1:
                {
                    strHint = GameGlobal.GetLang("当前没有可申请的公会");
                    break;
                }
            case 0:
                {
                    strHint = GameGlobal.GetLang("一键申请成功，等待审核");
                    break;
                }

            case 1:
                {
                    strHint = GameGlobal.GetLang("加入公会");
                    break;
                }
        }

        // Any Ret other than -1, 0 or 1 leaves strHint empty, so no hint is shown at all.
        if (strHint != string.Empty)
        {
            HintMsgView.Hint(strHint);
        }
    }
    /// <summary>
    /// Applies a guild change for any role: fields hold role ID, faction ID, guild name and guild
    /// post, in that order. The whole update is skipped when the session has no roleData, even if
    /// the change concerns another role.
    /// </summary>
    static void CHGBANGHUIINFO_Result(NetworkEventArgs e)
    {
        if (GameGlobal.Data.CurrentSession.roleData == null)
            return;

        if (!GameGlobal.AssertException(e.fields.Length == 4,
            string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, ((TCPServerCmds)e.CmdID))))
        {
            return;
        }
        int roleID = Convert.ToInt32(e.fields[0]);
        int FAC = Convert.ToInt32(e.fields[1]);
        string BHName = e.fields[2];
        int BHZhiWu = Convert.ToInt32(e.fields[3]);

        // For the player's own role, all three values go into session roleData, including the post
        // (BHZhiWu), and the UI is told to refresh its guild info. Only faction and name are then
        // copied into the world-side RoleInfo.
        if (roleID == GameGlobal.Data.CurrentSession.RoleID)
        {
            GameGlobal.Data.CurrentSession.roleData.BHName = BHName;
            GameGlobal.Data.CurrentSession.roleData.Faction = FAC;
            GameGlobal.Data.CurrentSession.roleData.BHZhiWu = BHZhiWu;
            LogicEvnetSystem.Publish(LogicEventName.EVE_UpdateMyGuildInfo, LogicEventName.GROUP_UI);

            // The code allows for GetRoleInfo returning null, and for a RoleInfo without RoleData
            // or without a GameObj. Each write below checks for the part it touches.
            RoleInfo rif = WorldSystem.Instance.GetRoleInfo(roleID);
            if (rif != null && rif.RoleData != null)
            {
                rif.RoleData.Faction = FAC;
            }
            if (rif != null && rif.RoleData != null)
            {
                rif.RoleData.BHName = BHName;
            }
            // The overhead label shows a non-empty name in brackets, so "Lions" becomes "[Lions]".
            // An empty or null name is written unchanged, so no empty bracket pair is ever shown.
            if (!string.IsNullOrEmpty(BHName))//帮会名称不为空就更新头上的帮会名称显示
            {               
                if (rif != null && rif.GameObj != null)
                {
                    var rid = rif.GameObj.GetComponent<RoleInfoDisplay>();
                    if (rid != null)
                        rid.BanghuiNameText = "[" + BHName + "]";
                }
            }
            else
            {
                if (rif != null && rif.GameObj != null)
                {
                    var rid = rif.GameObj.GetComponent<RoleInfoDisplay>();
                    if (rid != null)
                        rid.BanghuiNameText = BHName;
                }
            }
        }
        else
        {
            // For other roles only the world-side RoleInfo is touched: faction and name, but not
            // the post.
            RoleInfo rif = WorldSystem.Instance.GetRoleInfo(roleID);
            if (rif != null && rif.RoleData != null)
            {
                rif.RoleData.Faction = FAC;
                rif.RoleData.BHName = BHName;
            }
            if (!string.IsNullOrEmpty(BHName))//帮会名称不为空就更新头上的帮会名称显示
            {                
                if (rif != null && rif.GameObj != null)//帮会名称不为空就更新头上的帮会名称显示
                {
                    var rid = rif.GameObj.GetComponent<RoleInfoDisplay>();
                    if (rid != null)
                        rid.BanghuiNameText = "[" + BHName + "]";
                }
            }
            else
            {
                if (rif != null && rif.GameObj != null)
                {
                    var rid = rif.GameObj.GetComponent<RoleInfoDisplay>();
                    if (rid != null)
                        rid.BanghuiNameText = BHName;
                }
            }
        }
        // These run after either branch, so any role's guild change, the player's own or
        // another's, refreshes the attack icons and raises the voice event.
        GlobalMethod.RefreshAttackIcon();
        LogicEvnetSystem.Publish(LogicEventName.EVE_VOICE, LogicEventName.GROUP_UI);
    }

    /// <summary>
    /// 获取帮会申请列表
    /// </summary>
    public static void SpriteBangHuiApplyList()
    {
        // Requests the pending guild applications. The payload is just the current role ID, for
        // example "1001".
        if (!GameGlobal.Data.PlayGame)
            return;

        string param = string.Empty;
        param = string.Format("{0}"
                              , GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, param, (int)TCPNetworkCmdIdConst.TCP_CMD_BHAPPLY_LIST));
    }
    /// <summary>
    /// 帮会申请列表
    /// </summary>
    /// <param name="e"></param>
    private static void BHAPPLY_LIST_Result(NetworkEventArgs e)
    {
        // If protoObj is not a List<BangHuiMemberApplyData>, the as-cast gives null and that null
        // is still published. Subscribers to the audit-list event must therefore accept a null
        // list.
        List<BangHuiMemberApplyData> bangHuiMemberApplyData = e.protoObj as List<BangHuiMemberApplyData>; ;
        LogicEvnetSystem.Publish(LogicEventName.EVE_GuildMemberAduitListResult, LogicEventName.GROUP_UI, bangHuiMemberApplyData);
    }

    /// <summary>
    /// 审核帮会成员
    /// </summary>
    /// <param name="bhid">帮会ID</param>
    /// <param name="otherRoleID">要审核的角色ID</param>
    /// <param name="otherRoleName">要审核的角色名称</param>
    /// <param name="toVerify">1同意，2不同意（拒绝）</param>
    public static void SpriteAddBHMember(int bhid, int otherRoleID, string otherRoleName, int toVerify)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        string param = string.Empty;
        // Payload order is self, guild, target role, target name, verdict. Accepting role 2002
        // named Bob into guild 5 as role 1001 sends "1001:5:2002:Bob:1".
        param = string.Format("{0}:{1}:{2}:{3}:{4}"
                              , GameGlobal.Data.CurrentSession.RoleID
                              , bhid
                              , otherRoleID
                              , otherRoleName
                              , toVerify);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, param, (int)TCPNetworkCmdIdConst.TCP_CMD_ADDTO_BHMEMBER));
    }

    /// <summary>
    /// 拒绝申请帮会成员
    /// </summary>
    /// <param name="bhid">帮会ID</param>
    /// <param name="otherRoleID">帮会外，目标角色</param>
    public static void SpriteRefuseApplyToBHMember(int bhid, int otherRoleID)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        string param = string.Empty;
        // Three fields: own role ID, guild ID, then the role being refused, for example
        // "1001:5:2002".
        param = string.Format("{0}:{1}:{2}"
                              , GameGlobal.Data.CurrentSession.RoleID
                              , bhid
                              , otherRoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, param, (int)TCPNetworkCmdIdConst.TCP_CMD_REFUSE_APPLYTO_BHMEMBER));
    }

    /// <summary>
    /// The field order differs from SpriteAddBHMember: here the other role's ID comes before the
    /// guild ID, then the guild name and the agree flag. Keep these positions when editing either
    /// method.
    /// </summary>
    public static void SpriteAgreeToBHMember(int otherRoleID, int bhid, string bhName, int agreeTo)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        string param = string.Empty;
        param = string.Format("{0}:{1}:{2}:{3}:{4}"
                              , GameGlobal.Data.CurrentSession.RoleID
                              , otherRoleID
                              , bhid
                              , bhName
                              , agreeTo);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, param, (int)TCPNetworkCmdIdConst.TCP_CMD_AGREETO_BHMEMBER));
    }

    /// <summary>
    /// 更改帮会成员加入方式
    /// 需要审核时的缺省写-1
    /// </summary>
    /// <param name="bhid"></param>
    /// <param name="isVerify">-1为需要审核，0为不需要审核</param>
    public static void SpriteUpdateBHVerify(int bhid, int isVerify)
    {
        if (!GameGlobal.Data.PlayGame)
            return;
        string param = string.Empty;
        // For example, "1001:5:-1" asks for guild 5 to require review, and "1001:5:0" lets members
        // join freely.
        param = string.Format("{0}:{1}:{2}"
                              , GameGlobal.Data.CurrentSession.RoleID
                              , bhid
                              , isVerify);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, param, (int)TCPNetworkCmdIdConst.TCP_CMD_UPDATE_BHVERIFY));
    }

    /// <summary>
    /// 接收是否需要审核返回消息
    /// </summary>
    /// <param name="e"></param>
    private static void UPDATEBHVERIFY_Result(NetworkEventArgs e)
    {
        // No field-count check is made here, so all four positions must be present. fields[0] is
        // the result code and fields[3] is the verify value applied on success.
        int result = Convert.ToInt32(e.fields[0]);
        int isverify = Convert.ToInt32(e.fields[1]);


        int selfRoleId = Convert.ToInt32(e.fields[2]);
        int verify1or0 = Convert.ToInt32(e.fields[3]);
        switch (result)
        {
            case (int)eBangHuiResult.BANGHUI_RESULT_OPERATION_SELF:
                HintMsgView.Hint(GameGlobal.GetIDLang(((int)StringId.StringIdNOT_AUTHORISE).ToString()));
                break;
            case (int)eBangHuiResult.BANGHUI_RESULT_OPERATION_SAME:
                HintMsgView.Hint(GameGlobal.GetIDLang(((int)StringId.StringIdSAME_BANG_FAIL).ToString()));
                break;
            // If the guild details have not been loaded yet, the handler returns without an event
            // or a hint.
            case (int)eBangHuiResult.BANGHUI_RESULT_OPERATION_SUCCESS:
                if (PlayerInfo.MyGuildDetailData == null)
                    return;
                // The event is published before IsVerify is stored. A subscriber that reads
                // MyGuildDetailData.IsVerify inside its handler still sees the old value and
                // should use the event argument instead.
                LogicEvnetSystem.Publish(LogicEventName.EVE_UPDATEBHVERIFY, LogicEventName.GROUP_UI, verify1or0);
                PlayerInfo.MyGuildDetailData.IsVerify = verify1or0;
                break;
            // Result codes other than these four produce no feedback.
            case (int)eBangHuiResult.BANGHUI_RESULT_FACATION_NO_EXESIT:
                HintMsgView.Hint(GameGlobal.GetIDLang(((int)StringId.BanghuiNotExist).ToString()));
                break;
        }
    }

    /// <summary>
    /// 捐赠帮会金钱
    /// </summary>
    /// <param name="type">0金币捐赠,1钻石捐赠</param>
    /// <param name="count">增加的捐赠次数</param>
    public static void SpriteDonateBGMoney(int type, int count)
    {
        // The payload includes the faction the session believes the role belongs to. Donating gold
        // once as role 1001 of faction 5 sends "1001:5:0:1".
        if (!GameGlobal.Data.PlayGame)
            return;

        string param = string.Empty;
        param = string.Format("{0}:{1}:{2}:{3}"
                              , GameGlobal.Data.CurrentSession.RoleID
                              , GameGlobal.Data.CurrentSession.roleData.Faction
                              , type, count);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, param, (int)TCPNetworkCmdIdConst.TCP_CMD_DONATE_BMONEY));
    }

    /// <summary>
    /// The reply length must equal the DONATE_BHMONEY_TAG_MAX enum value. Every field is then read
    /// through its eDONATEBHMONEYTag index, so that enum defines the wire order.
    /// </summary>
    static void DONATEBGMONEY_Result(NetworkEventArgs e)
    {
        if (!GameGlobal.AssertException(e.fields.Length == (int)eDONATEBHMONEYTag.DONATE_BHMONEY_TAG_MAX,
                    string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, ((TCPServerCmds)e.CmdID)))
        )
        {
            return;
        }

        int result = Convert.ToInt32(e.fields[(int)eDONATEBHMONEYTag.DONATE_BHMONEY_TAG_RESULT]);
        int FactionID = Convert.ToInt32(e.fields[(int)eDONATEBHMONEYTag.DONATE_BHMONEY_TAG_FACTIONID]);
        int Type = Convert.ToInt32(e.fields[(int)eDONATEBHMONEYTag.DONATE_BHMONEY_TAG_TYPE]);
        int count = Convert.ToInt32(e.fields[(int)eDONATEBHMONEYTag.DONATE_BHMONEY_TAG_COUNT]);
        int dayCount = Convert.ToInt32(e.fields[(int)eDONATEBHMONEYTag.DONATE_BHMONEY_TAG_DAYCOUNT]);
        int bhExp = Convert.ToInt32(e.fields[(int)eDONATEBHMONEYTag.DONATE_BHMONEY_TAG_BHEXP]);

        switch (result)
        {
            // The literal -1001 shows the same faction-mismatch text as
            // DONATE_BHMONEY_RESULT_FACTIONID_INVALID.
            case -1001:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("公会ID不一致"));
                }
                break;
            // On success the donation type, count, daily count and guild experience go to the UI
            // as event arguments. The session's own data is not changed here.
            case (int)eDONATEBHMONEYResult.DONATE_BHMONEY_RESULT_SUCCESSED:
                {
                    LogicEvnetSystem.Publish(LogicEventName.EVE_DONATEBGMONEY_Result, LogicEventName.GROUP_UI,
                        Type, count, dayCount, bhExp);
                }
                break;
            case (int)eDONATEBHMONEYResult.DONATE_BHMONEY_RESULT_FACTIONID_INVALID:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("公会ID不一致"));
                }
                break;
            case (int)eDONATEBHMONEYResult.DONATE_BHMONEY_RESULT_DONATECNT_MAXLIMITED:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("捐赠次数错误"));
                }
                break;
            case (int)eDONATEBHMONEYResult.DONATE_BHMONEY_RESULT_CONFIG_INVALID:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("配置不正确"));
                }
                break;
            case (int)eDONATEBHMONEYResult.DONATE_BHMONEY_RESULT_ALREADYALL_GOLD:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("金币或钻石捐赠已使用完"));
                }
                break;
            case (int)eDONATEBHMONEYResult.DONATE_BHMONEY_RESULT_NO_GE:
                {
                    HintMsgView.Hint(GameGlobal.GetIDLang("钻石不足"));
                }
                break;
            case (int)eDONATEBHMONEYResult.DONATE_BHMONEY_RESULT_MONEY_NO_ENOUGH:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("金币不足"));
                }
                break;
            case (int)eDONATEBHMONEYResult.DONATE_BHMONEY_RESULT_TYPE_INVALID:
                {
                    HintMsgView.Hint(GameGlobal.GetIDLang("消耗类型错误"));
                }
                break;
            case (int)eDONATEBHMONEYResult.DONATE_BHMONEY_RESULT_NO_ROLE:
                {
                    HintMsgView.Hint(GameGlobal.GetIDLang("未找到角色信息"));
                }
                break;
            case (int)eDONATEBHMONEYResult.DONATE_BHMONEY_RESULT_NO_BH:
                {
                    HintMsgView.Hint(GameGlobal.GetIDLang("获取公会信息出错"));
                }
                break;
        }
        // The waiting indicator is hidden after every result code, including unmatched ones. It is
        // not hidden when the field-count check returns early.
        HintMsgView.HideNetWaiting();
    }

    /// <summary>
    /// 公会奖励
    /// </summary>
    /// <param name="awardID">奖励id</param>
    public static void SpriteBangHuiGetReword(int awardID)
    {
        // Sends the own role ID and the chosen award ID, for example "1001:3".
        if (!GameGlobal.Data.PlayGame)
            return;

        string param = string.Empty;
        param = string.Format("{0}:{1}"
                              , GameGlobal.Data.CurrentSession.RoleID
                              , awardID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, param, (int)TCPNetworkCmdIdConst.TCP_CMD_GETBHREWORD));
    }

    /// <summary>
    /// 拒绝跟随
    /// </summary>
    public static void TeamRefuseFallow()
    {
        // Unlike the guild senders, this is not gated on PlayGame. It takes the role ID from
        // GameGlobal.Data.RoleID instead of the current session.
        string param = string.Empty;
        param = string.Format("{0}"
                              , GameGlobal.Data.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, param, (int)TCPNetworkCmdIdConst.TCP_CMD_REFUSE_FALLOW));
    }

    static void GET_BHREWORD_Result(NetworkEventArgs e)
    {
        // The reply length must equal FACTION_REWORD_TAG_MAX, and the fields are read by their
        // eFactionRewordTag positions.
        if (!GameGlobal.AssertException(e.fields.Length == (int)eFactionRewordTag.FACTION_REWORD_TAG_MAX,
                   string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, ((TCPServerCmds)e.CmdID)))
       )
        {
            return;
        }
        int result = Convert.ToInt32(e.fields[(int)eFactionRewordTag.FACTION_REWORD_TAG_RESULT]);
        int type = Convert.ToInt32(e.fields[(int)eFactionRewordTag.FACTION_REWORD_TAG_TYPE]);
        int count = Convert.ToInt32(e.fields[(int)eFactionRewordTag.FACTION_REWORD_TAG_COUNT]);

        // The type and count are published whatever the result code, so subscribers see the event
        // for failed claims too.
        LogicEvnetSystem.Publish(LogicEventName.EVE_NotifyGETBHREWORD, LogicEventName.GROUP_UI, type, count);
    }
    /// <summary>
    /// 公会物品兑换
    /// </summary>
    /// <param name="goodsId"></param>
    public static void SpriteBangHuiBuyGoods(int goodsId, int number)
    {
        // Sends role, goods and quantity, for example "1001:40:2" to buy two of goods 40.
        if (!GameGlobal.Data.PlayGame)
            return;

        string param = string.Empty;
        param = string.Format("{0}:{1}:{2}"
                              , GameGlobal.Data.CurrentSession.RoleID
                              , goodsId
                              , number);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, param, (int)TCPNetworkCmdIdConst.TCP_CMD_BUY_BHGOODS));
    }

    static void BUY_BHGOODS_Result(NetworkEventArgs e)
    {
        // The reply length must equal GUILDSHOPBUY_TAG_MAX, and the result, goods ID and count
        // come from their eGuildShopBuyTag positions.
        if (!GameGlobal.AssertException(e.fields.Length == (int)eGuildShopBuyTag.GUILDSHOPBUY_TAG_MAX,
           string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, ((TCPServerCmds)e.CmdID)))
        )
        {
            return;
        }

        int result = Convert.ToInt32(e.fields[(int)eGuildShopBuyTag.GUILDSHOPBUY_TAG_RESULT]);
        int goodsId = Convert.ToInt32(e.fields[(int)eGuildShopBuyTag.GUILDSHOPBUY_TAG_GOODSID]);
        int count = Convert.ToInt32(e.fields[(int)eGuildShopBuyTag.GUILDSHOPBUY_TAG_COUNT]);

        switch (result)
        {
            case (int)eGuildShopBuyResult.GUILDSHOPRESULT_CFG_ERROR:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("配置错误"));
                }
                break;
            case (int)eGuildShopBuyResult.GUILDSHOPRESULT_NOT_ENTERBH:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("未加入帮会"));
                }
                break;
            case (int)eGuildShopBuyResult.GUILDSHOPRESULT_SELECT_BHERROR:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("查询帮会失败"));
                }
                break;
            case (int)eGuildShopBuyResult.GUILDSHOPRESULT_LEVEL_NO_ARRIVE:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("兑换条件不满足"));
                }
                break;
            case (int)eGuildShopBuyResult.GUILDSHOPRESULT_DELETE_ZHANGONG_ERROR:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("扣除战功失败"));
                }
                break;
            case (int)eGuildShopBuyResult.GUILDSHOPRESULT_BAG_FULL:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("背包空间不足"));
                }
                break;
            case (int)eGuildShopBuyResult.GUILDSHOPRESULT_SUCCED:
                {
                    // The purchase record list is created on first use so the merge below always
                    // has a list to search.
                    if (GameGlobal.Data.CurrentSession.roleData.BHGoodsData == null)
                        GameGlobal.Data.CurrentSession.roleData.BHGoodsData = new List<RoleBanghuiShopItemData>();
                    
                    RoleBanghuiShopItemData roleBangHuiGoodsData = null;
                    // Merges the bought count into the first record with the same goods ID. If 2
                    // were held and 3 were bought, Num becomes 5. When no record matches, a new
                    // one starts at the bought count.
                    foreach (var v_p in GameGlobal.Data.CurrentSession.roleData.BHGoodsData)
                    {
                        if (v_p.GoodsId == goodsId)
                        {
                            v_p.Num += count;
                            roleBangHuiGoodsData = v_p;
                            break;
                        }
                    }
                    if (roleBangHuiGoodsData == null)
                    {
                        roleBangHuiGoodsData = new RoleBanghuiShopItemData();
                        roleBangHuiGoodsData.GoodsId = goodsId;
                        roleBangHuiGoodsData.Num = count;
                        GameGlobal.Data.CurrentSession.roleData.BHGoodsData.Add(roleBangHuiGoodsData);
                    }
                    // After the local record is updated, the guild shop view and the quick
                    // purchase view are told to refresh, and a purchase sound plays.
                    LogicEvnetSystem.Publish(LogicEventName.EVE_BuyGuildItemResult, LogicEventName.GROUP_UI);
                    LogicEvnetSystem.Publish("QuickPurchaseView", "RefreshQuato");
                    GlobalMethod.PlayUISound("ui_9", "ui");
                }
                break;
            default:
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("null")));
                break;
        }
    }

    /// <summary>
    /// 修炼帮会技能
    /// </summary>
    /// <param name="skillid"></param>
    public static void SpriteBangHuiXiuLian(int skillid)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        string param = String.Empty;
        param = string.Format("{0}:{1}"
                              , GameGlobal.Data.CurrentSession.RoleID, skillid);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, param, (int)TCPNetworkCmdIdConst.TCP_CMD_BANGHUI_UPSKILL));
    }

    /// <summary>
    /// Handles a single skill training step. The waiting indicator is hidden first, so it goes away
    /// before any parsing. Fields 1 to 5 are read with int.Parse and no count check: result, skill,
    /// level, experience and required hours in guild.
    /// </summary>
    private static void SpriteBangHuiXiuLian_Result(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        int result = int.Parse(e.fields[1]);
        int skillId = int.Parse(e.fields[2]);
        int level = int.Parse(e.fields[3]);
        int exp = int.Parse(e.fields[4]);
        int hourToJoin = int.Parse(e.fields[5]);

        if (result == 1)
        {
            // This reads GameGlobal.Data.roleData, not CurrentSession.roleData. If that skill list
            // is null, success ends with no refresh event.
            if (GameGlobal.Data.roleData.BHSkillData == null)
                return;
            // There is no break, so every entry with the matching SkillId gets the new level and
            // experience.
            for (int i = 0; i < GameGlobal.Data.roleData.BHSkillData.Count; i++)
            {
                if (skillId == GameGlobal.Data.roleData.BHSkillData[i].SkillId)
                {
                    GameGlobal.Data.roleData.BHSkillData[i].SkillLevel = level;
                    GameGlobal.Data.roleData.BHSkillData[i].Exp = exp;

                }
            }
            LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshBangHuiSkill, LogicEventName.GROUP_UI, skillId);
        }
        else
        {
            // Codes 2 to 8 each map to a hint, and any other code shows the no-such-type hint.
            switch (result)
            {
                case 2:
                    HintMsgView.Hint(GameGlobal.GetLang("无公会"));
                    break;
                case 3:
                    HintMsgView.Hint(GameGlobal.GetLang("未找到要升级的公会技能"));
                    break;
                case 4:
                    HintMsgView.Hint(GameGlobal.GetLang("未找到公会技能配置"));
                    break;
                case 5:
                    HintMsgView.Hint(GameGlobal.GetLang("您的战功不足，无法修炼，参与公会刺探、货运可获得大量战功"));
                    break;
                case 6:
                    HintMsgView.Hint(GameGlobal.GetLang("您的金币不足，无法修炼，可在活动界面参与各类活动获得大量金币"));
                    break;
                case 7:
                    HintMsgView.Hint(GameGlobal.GetLang("不符合升级条件"));
                    break;
                case 8:
                    // For code 8 the hour count is placed in the text. A value of 24 reads as
                    // joining 24 hours before training is allowed, and the formatted text then
                    // goes through GetLang again.
                    string strHint = string.Format(GameGlobal.GetLang("入会{0}小时后才可修炼"), hourToJoin);
                    HintMsgView.Hint(GameGlobal.GetLang(strHint));
                    break;
                default:
                    HintMsgView.Hint(GameGlobal.GetLang("SpriteBangHuiXiuLian_Result：没有此类型"));
                    break;
            }
        }
    }
    /// <summary>
    /// 一键修炼帮会技能
    /// </summary>
    /// <param name="skillid"></param>
    public static void SpriteBanghuiYiJianXiuLian(int skillid)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string param = String.Empty;
        param = string.Format("{0}:{1}"
                              , GameGlobal.Data.CurrentSession.RoleID
                              , skillid);
        // Same payload as SpriteBangHuiXiuLian, own role and skill, but sent with the one-key
        // training command.
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, param, (int)TCPNetworkCmdIdConst.TCP_CMD_BANGHUI_YIJIANUPSKILL));
    }

    /// <summary>
    /// Reads the same five positions as the single-step handler but branches on each code
    /// separately.
    /// </summary>
    private static void SpriteBanghuiYiJianXiuLian_Result(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        int result = int.Parse(e.fields[1]);
        int skillId = int.Parse(e.fields[2]);
        int level = int.Parse(e.fields[3]);
        int exp = int.Parse(e.fields[4]);
        int hourToJoin = int.Parse(e.fields[5]);

        if (result == 1)//升至一级修炼成功
        {
            if (GameGlobal.Data.roleData.BHSkillData == null)
            {
                return;
            }

            for (int i = 0; i < GameGlobal.Data.roleData.BHSkillData.Count; i++)
            {
                if (skillId == GameGlobal.Data.roleData.BHSkillData[i].SkillId)
                {
                    GameGlobal.Data.roleData.BHSkillData[i].SkillLevel = level;
                    GameGlobal.Data.roleData.BHSkillData[i].Exp = exp;
                }
            }
            LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshBangHuiSkill, LogicEventName.GROUP_UI, skillId);
        }
        else if (result == 2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没加入公会"));
        }
        else if (result == 3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有修炼此技能"));
        }
        else if (result == 4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("未找到相关信息"));
        }
        else if (result == 5)//战功不足
        {
            // Codes 5 and 6 still apply the returned level and experience and refresh the skill
            // view before telling the player what ran short. A run that stops partway therefore
            // still shows the levels already gained.
            if (GameGlobal.Data.roleData.BHSkillData == null)
            {
                return;
            }

            for (int i = 0; i < GameGlobal.Data.roleData.BHSkillData.Count; i++)
            {
                if (skillId == GameGlobal.Data.roleData.BHSkillData[i].SkillId)
                {
                    GameGlobal.Data.roleData.BHSkillData[i].SkillLevel = level;
                    GameGlobal.Data.roleData.BHSkillData[i].Exp = exp;

                }
            }
            LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshBangHuiSkill, LogicEventName.GROUP_UI, skillId);

            HintMsgView.Hint(GameGlobal.GetLang("您的战功不足，无法修炼，参与公会刺探、货运可获得大量战功"));
        }
        else if (result == 6)//金币不足
        {

            if (GameGlobal.Data.roleData.BHSkillData == null)
            {
                return;
            }

            for (int i = 0; i < GameGlobal.Data.roleData.BHSkillData.Count; i++)
            {
                if (skillId == GameGlobal.Data.roleData.BHSkillData[i].SkillId)
                {
                    GameGlobal.Data.roleData.BHSkillData[i].SkillLevel = level;
                    GameGlobal.Data.roleData.BHSkillData[i].Exp = exp;

                }
            }
            LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshBangHuiSkill, LogicEventName.GROUP_UI, skillId);

            HintMsgView.Hint(GameGlobal.GetLang("您的金币不足，无法修炼，可在活动界面参与各类活动获得大量金币"));
        }
        else if (result == 7)
        {
            // Code 7 here means the maximum level was reached, while the single-step handler shows
            // a generic condition hint for 7. Codes above 8 show nothing.
            HintMsgView.Hint(GameGlobal.GetLang("已达到最大等级"));
        }
        else if (result == 8)//入会时间未达到修炼条件
        {
            string strHint = string.Format(GameGlobal.GetLang("入会{0}小时后才可修炼"), hourToJoin);
            HintMsgView.Hint(GameGlobal.GetLang(strHint));
        }

    }
    /// <summary>
    /// 解散公会
    /// </summary>
    /// <param name="bhid"></param>
    public static void SpriteDestroyBangHui(int bhid)
    {
        // Sends the own role ID and the guild to dissolve, for example "1001:5".
        if (!GameGlobal.Data.PlayGame)
            return;

        string param = string.Empty;
        param = string.Format("{0}:{1}"
                              , GameGlobal.Data.CurrentSession.RoleID, bhid);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, param, (int)TCPNetworkCmdIdConst.TCP_CMD_DESTROY_BANGHUI));
    }
}
