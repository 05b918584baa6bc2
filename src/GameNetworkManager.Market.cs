/*
 * Builds the client's outgoing TCP commands for mail deletion, dungeon matching and entry, the
 * player market and gold shop, follow lists, NPC scripts, map changes, equipment use, repair and
 * disassembly, and outfit renewal, and handles several server replies. Most senders return at once
 * unless GameGlobal.Data.PlayGame is set. They join their arguments into a colon-separated string,
 * usually starting with a role ID, and pass it with a TCPClientCmds code to
 * TCPSendPacket.MakeTCPOutPacket; a few serialize a data object through
 * DataHelper.ObjectToTCPOutPacket instead. The private callbacks either hide the network-waiting
 * hint and forward the raw NetworkEventArgs through LogicEvnetSystem, or check the field count and
 * turn a result code into a localized hint. The static LANVAREX_propButton2 links two market
 * requests: the category search stores it and the selling-data request sends it back.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRiaServer.Tools;
using UnityEngine;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.Tool;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Main.UISystem;
public partial class GameNetworkManager : Singleton<GameNetworkManager>,TeldeRia.Client.Kernel.IGameNetworkManager
{
    #region SpriteDeleteUserMail
    /// <summary>
    /// 删除邮件命令
    /// </summary>
    /// <param name="roleID">玩家ID</param>
    /// <param name="mailIDs">邮件ID，多封邮件，使用"|"分割</param>
    public static void SpriteDeleteUserMail(int roleID, string mailIDs)
    {
        // Outside an active game the request is dropped silently; nothing is queued or sent later.
        if (!GameGlobal.Data.PlayGame) return;

        /// 命令格式     
        /// roleid:mailIDs

        string strcmd = string.Empty;
        // mailIDs is inserted as one field because its separator is '|', not ':'. For example,
        // roleID 1001 and mailIDs "5|6" give "1001:5|6". The caller supplies the role ID here
        // instead of reading it from the session.
        strcmd = string.Format("{0}:{1}", roleID, mailIDs);

        /// 联网发送数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPClientCmds.CMD_SPR_DELETEUSERMAIL));
    }
    #endregion


    #region 副本匹配模块
    /// <summary>
    /// 通知服务器玩家注册命令
    /// </summary>
    /// <param name="fubenID">副本id</param>
    /// <param name="extTag1">挑战类型Tag,-1:量力而行；0:强强对决；>0:查看挑战</param>
    public static void SpriteRegCopyTeamEventNotify(int fubenID, int extTag1)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        string strcmd = string.Empty;
        // The fourth field is always the constant 0. For example, RoleID 7, fubenID 12 and extTag1
        // -1 give "7:12:-1:0".
        strcmd = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, fubenID, extTag1, 0);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPClientCmds.CMD_SPR_FUBENCOPYTEAM_EVENTNOTITY));
    }
    #endregion


    #region 市场购买和出售（BuyOrSellType, BigButtonId, SmallButtonId）
    /// <summary>
    /// Sends five fields on CMD_MARKET_SELLGOODSMARKET: session role ID, BuyOrSellType,
    /// BigButtonId, SmallButtonId and GoodsId, in that order.
    /// </summary>
    public static void SpriteMarketGoodsListForDiamondsTrade(int BuyOrSellType, int BigButtonId, int SmallButtonId, int GoodsId)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string strCmd = string.Empty;

        strCmd = string.Format("{0}:{1}:{2}:{3}:{4}",
            GameGlobal.Data.CurrentSession.RoleID, BuyOrSellType, BigButtonId, SmallButtonId, GoodsId);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_SELLGOODSMARKET));
    }
    #endregion

    #region 玩家根据种类，Name进行搜索物品
    public static void SpritePlayerClassissfyGoodData(int propButton1, int propButton2, int equipType1, int occupation, int levelType, int colour, int isNotice = 0)
    {
        if (!GameGlobal.Data.PlayGame) return;

        // Stores propButton2 in the shared static field before sending.
        // OtherPlayerSellingDatasRequest appends this stored value as its last field, so a
        // selling-data request uses whatever category this method last recorded.
        LANVAREX_propButton2 = propButton2;

        string strCmd = string.Empty;

        // Eight fields in parameter order after the role ID; isNotice defaults to 0, so a call
        // without it ends in ":0".
        strCmd = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}",
            GameGlobal.Data.CurrentSession.RoleID, propButton1, propButton2, equipType1, occupation, levelType, colour, isNotice);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_SELLGOODSNAME));
    }
    #endregion

    #region 玩家搜索 历史搜索信息
    public static void SpritePlayerSearchHistroyGoodData()
    {
        if (!GameGlobal.Data.PlayGame) return;

        string strCmd = string.Empty;

        // The query carries only the session role ID.
        strCmd = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_COU_QUERYOUTOFDATEDATAS));
    }
    #endregion

    #region 广白玩家出售的物品信息
    public static void OtherPlayerSellingDatasRequest(int goodsId, int color, int type, int iszhenpin = 0, int isNotice = 0, int pageNum = 1, int isOpenKeyBoard = 0)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string strCmd = string.Empty;

        // Nine fields. The last one is not a parameter but LANVAREX_propButton2 from the latest
        // SpritePlayerClassissfyGoodData call. With all defaults, goodsId 30, color 2 and type 1
        // give "R:30:2:1:0:0:1:0:" followed by that stored value.
        strCmd = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}",
          GameGlobal.Data.CurrentSession.RoleID, goodsId, color, type, iszhenpin, isNotice, pageNum, isOpenKeyBoard, LANVAREX_propButton2);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_GETSELLINGDATAS));
    }
    #endregion

    #region 玩家获取当前所查询的信息--装备词条
    public static void OtherPlayerSellingEquipCiTiaoRequest(int propButton1, int propButton2, int equipType1, int occupation, int levelType,
        int colour, int isNotice, int ciTiaoID, int isFixedV, int Value, int startIndex)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        string strCmd = string.Empty;

        // Twelve fields, from the role ID through startIndex in parameter order. The server reads
        // them by position, so a new field must keep this order.
        strCmd = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}:{11}",
          GameGlobal.Data.CurrentSession.RoleID, propButton1, propButton2, equipType1, occupation, levelType, colour, isNotice, ciTiaoID, isFixedV, Value, startIndex);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_COU_QUERY_CONDITIONS_GOODS));
    }
    #endregion

    #region  玩家获取当前所查询的信息--法宝词条
    public static void SpritePlayerFabaoCiTiaoRequest(int propButton1, int propButton2, int level, int color, int pos, int isNotice)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        string strCmd = string.Empty;

        // Seven fields: role ID, the two button values, level, color, pos and isNotice.
        strCmd = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}",
          GameGlobal.Data.CurrentSession.RoleID, propButton1, propButton2, level, color, pos, isNotice);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_COU_QUERY_CONDITIONS_FABAO));
    }
    #endregion

    #region  玩家获取当前所查询的对象的元神属性词条
    public static void OtherPlayerSellingFabaoCiTiaoRequest(int goodsID, int isNotice, int startIndex, int color)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        string strCmd = string.Empty;

        // Five fields in parameter order after the role ID; color comes last, after startIndex.
        strCmd = string.Format("{0}:{1}:{2}:{3}:{4}",
          GameGlobal.Data.CurrentSession.RoleID, goodsID, isNotice, startIndex, color);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_COU_GETMARKET_FABAOATTR));
    }
    #endregion

    #region 查询玩家模糊搜索和全服搜索的物品信息
    /// <summary>
    /// 查询玩家模糊搜索和全服搜索的物品信息
    /// </summary>
    /// <param name="data">要发的结构</param>
    public static void FuzzySearchDatasRequest(GoldSearchData data)
    {
        // This path has no PlayGame check. A null request is ignored, and any other GoldSearchData
        // is serialized whole instead of formatted as a colon string.
        if (data != null)
        {
            tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<GoldSearchData>(data, tcpClient.OutPacketPool, (int)TCPClientCmds.CMD_MARKET_COU_QUERY_FUZZYLGOODS));
        }
    }
    #endregion

    #region 玩家绑金和金币的存取
    public static void PlayerGoldNumGetOrPutInto(int type, long cashNum)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string strCmd = string.Empty;

        // cashNum is a long, so amounts beyond the int range are written in full decimal form.
        // type selects the operation and is passed through unchanged.
        strCmd = string.Format("{0}:{1}:{2}",
            GameGlobal.Data.CurrentSession.RoleID, type, cashNum);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_SPR_OPERATEGOLD));
    }
    #endregion

    #region 玩家出售物品
    /// <summary>
    /// 玩家出售物品
    /// </summary>
    /// <param name="type">出售类型</param>
    /// <param name="GoodsDBID">玩家物品的DBid</param>
    /// <param name="GoodsNum">出售物品数量</param>
    /// <param name="GoodsGold">出售物品价格</param>
    /// <param name="isInBook">是否为图鉴中的物品</param>
    public static void SpritePlayerSellGoodData(int type, long GoodsDBID, int GoodsNum, long GoodsGold, bool isInBook = false)
    {
        if (!GameGlobal.Data.PlayGame) return;
        // The last field is 7100 for items flagged as in the book and 0 otherwise. For example,
        // type 1, DBID 88, count 2 and price 500 with isInBook false give "R:1:88:2:500:0".
        int FuHuo = 0;
        if (isInBook)
        {
            FuHuo = 7100;
        }
        string strCmd = string.Empty;

        strCmd = string.Format("{0}:{1}:{2}:{3}:{4}:{5}",
            GameGlobal.Data.CurrentSession.RoleID, type, GoodsDBID, GoodsNum, GoodsGold, FuHuo);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_SELLGOODS));
    }
    #endregion

    #region  玩家交易所，玩家金币的放入，取出
    public static void PlayerGoldShopInfoRequest(int type, string newName)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string strCmd = string.Empty;

        // newName is inserted without any changes as the third field after the role ID and type.
        strCmd = string.Format("{0}:{1}:{2}",
            GameGlobal.Data.CurrentSession.RoleID, type, newName);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_SPR_OPERATEGOLDSHOP));
    }

    /// <summary>
    /// Each callback below first hides the network-waiting hint, then publishes the raw
    /// NetworkEventArgs wrapped in a one-element object array under its own LogicEventType, leaving
    /// all parsing to the subscribers.
    /// </summary>
    private static void GetGoldMarketQueryShopInfoCallBack(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        LogicEvnetSystem.Publish(LogicEventType.EVE_GoldMarketQueryShopInfo, new object[] { e });
    }

    private static void GetGoldMarketGoodsDataCallBack(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        LogicEvnetSystem.Publish(LogicEventType.EVE_GoldMarketGoodsData, new object[] { e });
    }

    private static void GetMarketGoodsFaBaoCallBack(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        LogicEvnetSystem.Publish(LogicEventType.EVE_GetMarketGoodsFaBao, new object[] { e });
    }

    private static void GetGoldMarketAllShelvesCallBack(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        LogicEvnetSystem.Publish(LogicEventType.EVE_GoldMarketAllShelves, new object[] { e });
    }

    private static void GetShopGoldDataCallBack(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        LogicEvnetSystem.Publish(LogicEventType.EVE_GetShopGoldData, new object[] { e });
    }

    private static void GetBaiTanLogCallBack(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        LogicEvnetSystem.Publish(LogicEventType.EVE_GetBaiTanLog, new object[] { e });
    }

    private static void GetGoldMarkeToperateCallBack(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        LogicEvnetSystem.Publish(LogicEventType.EVE_GetGoldMarkeToperate, new object[] { e });
    }
    #endregion

    #region 钻石兑换物品
    public static void SpriteDianmondBuyGoods(int goodsID, int price)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string strCmd = string.Empty;

        // Three fields: session role ID, goodsID and price. The price is sent as given, with no
        // local check.
        strCmd = string.Format("{0}:{1}:{2}",
            GameGlobal.Data.CurrentSession.RoleID, goodsID, price);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_SPR_DIAMONDSTRADE));
    }
    #endregion

    #region 玩家打开交易所日志的命令
    public static void SpriteGetBaiTanLogCmd(string day)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string strCmd = string.Empty;

        // Dashes are removed from day before sending, so "12-34" becomes "1234". A null day throws
        // at Replace before anything is sent.
        strCmd = string.Format("{0}:{1}",
            GameGlobal.Data.CurrentSession.RoleID, day.Replace("-", string.Empty));

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_COU_QUERYONELOG));
    }

    #endregion

    #region 打开交易所相关命令
    public static void OpenGoldShopRequest(string shopName)
    {
        if (!GameGlobal.Data.PlayGame) return;
        string strCmd = string.Empty;

        // Uses roleData.RoleID rather than CurrentSession.RoleID; shopName is the second field
        // without any changes.
        strCmd = string.Format("{0}:{1}",
            GameGlobal.Data.roleData.RoleID, shopName);

        bool retVal = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_SPR_OPENGOLDSHOP));
    }
    #endregion

    #region 交易所出售物品

    public static void SpriteSellMarketGoods(long goodbid, int sellnum, int price)
    {
        if (!GameGlobal.Data.PlayGame) return;
        string strCmd = string.Empty;

        // Four fields: roleData.RoleID, the goods DBID (a long), the count to sell and the price.
        strCmd = string.Format("{0}:{1}:{2}:{3}",
            GameGlobal.Data.roleData.RoleID, goodbid, sellnum, price);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_SELL));
    }
    #endregion

    #region 玩家交易所出售的物品
    public static void SpritePlayerShopGoldData()
    {
        if (!GameGlobal.Data.PlayGame) return;
        string strCmd = string.Empty;

        // Only the session role ID is sent; the server decides what it returns.
        strCmd = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_GETMARKETSELLINGDATAS));
    }
    #endregion

    #region 玩家关注列表相关

    /// <summary>
    /// 玩家获取关注列表中的元素
    /// </summary>
    public static void SpritePlayerAttentionGoodData(int isNotice = 0, int pageIndex = 1, int isOpenKeyBoard = 0)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string strCmd = string.Empty;

        // With all defaults this sends "R:0:1:0", which asks for page 1 with no notice flag and no
        // keyboard flag.
        strCmd = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, isNotice, pageIndex, isOpenKeyBoard);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_GETATTENTIONGOOD));
    }

    /// <summary>
    /// 玩家拉取市场所有可展示的关注对象列表物品的信息（类似于大拍卖，不同服需要用关注对象的ID查询）
    /// </summary>
    /// <param name="curIndex">第几个需要拉取的关注对象值未所有值中的最后一个则为-1</param>
    public static void GetAllNoticeItems(int curIndex = -1, int isOpenKeyBoard = 0)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string strCmd = string.Empty;

        // With the defaults the command is "R:-1:0".
        strCmd = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, curIndex, isOpenKeyBoard);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_GETATTENTIONGOODS));
    }

    /// <summary>
    /// 玩家拉取市场关注对象列表物品的信息（绝对查询，一个个拉取，如拉取锁定的3件物品，而关注的物品有2000多件，则根据客户端的物品ID，一个一个拉取）
    /// </summary>
    /// <param name="goodsIDs">物品ID列表</param>
    public static void GetNoticeItemByGoodsIDs(List<int> goodsIDs)
    {
        // Count is never negative, so any non-null list is serialized and sent, including an empty
        // one. Like FuzzySearchDatasRequest, this path does not check PlayGame.
        if (goodsIDs != null && goodsIDs.Count >= 0)
        {
            tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<List<int>>(goodsIDs, tcpClient.OutPacketPool, (int)TCPClientCmds.CMD_MARKET_GETATTENTIONSINGLE));
        }
    }

    /// <summary>
    /// 添加/删除/清空关注物品
    /// </summary>
    /// <param name="GoodsDBID">物品的DBid</param>
    /// <param name="type">操作类型0查询1添加2删除3清空，4锁定，5模糊追踪物品</param>
    public static void SpriteChangePlayerAttentionGoodData(long GoodsDBID, int type)
    {
        if (!GameGlobal.Data.PlayGame) return;
        string strCmd = string.Empty;

        // The goods DBID comes before the operation type, which is the reverse of the parameter
        // order. For example, DBID 500 with type 2 gives "R:500:2".
        strCmd = string.Format("{0}:{1}:{2}",
            GameGlobal.Data.CurrentSession.RoleID, GoodsDBID, type);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_CHANGEATTENTIONGOOD));
    }
    #endregion

    #region 执行NPC脚本命令
    /// <summary>
    /// 执行NPC脚本命令
    /// </summary>
    /// <param name="npcID">npcID</param>
    /// <param name="scriptID">脚本ID</param>
    public static void SpriteRunNPCScript(int npcID, int scriptID)
    {
        if (!GameGlobal.Data.PlayGame) return;

        /// 命令格式   
        /// roleid:npcID:脚本ID
        string strcmd = string.Empty;
        // For example, session role 7 running script 3 on NPC 40 sends "7:40:3".
        strcmd = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, npcID, scriptID);

        /// 联网发送数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPClientCmds.CMD_SPR_RUNNPCSCRIPT));
    }
    #endregion

    #region 玩家购买物品

    public static void PlayerBuyGoodData(long GoodsDBID, int GoodsNum)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string strCmd = string.Empty;

        // Three fields: session role ID, the listing's goods DBID and the count to buy.
        strCmd = string.Format("{0}:{1}:{2}",
            GameGlobal.Data.CurrentSession.RoleID, GoodsDBID, GoodsNum);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_MARKET_BUYGOOD));
    }

    #endregion

    #region 向服务器发送 请求进入副本副本命令
    /// <summary>
    /// 向服务器发送 请求进入副本副本命令
    /// </summary>
    /// <param name="copyId">副本ID</param>
    public static void RequireToEnterCopy(int copyId)
    {
        if (!GameGlobal.Data.PlayGame) return;
        // A role with nIsLoseSoul equal to 1 gets a hint and no request is sent. Any other value,
        // including 0, lets the request go out.
        if (GameGlobal.Data.roleData.nIsLoseSoul == 1)
        {
            HintMsgView.Hint("魂飞魄散下不能进入剧情副本");
            return;
        }

        string strCmd = string.Empty;

        // The two trailing fields are empty, so role 7 entering copy 3 sends "7:3::" and the field
        // count stays four.
        strCmd = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.roleData.RoleID, copyId, string.Empty, string.Empty);

        /// 联网发送数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_SPR_APPLYENTERUNDIEBATTLECOPY));
    }
    #endregion
    #region 向服务器发送 是否同意进入副本命令 true 同意 false 不同意
    /// <summary>
    /// 向服务器发送 是否同意进入副本
    /// </summary>
    /// <param name="isEnter">true 同意</param>
    public static void AgreeEnterCopy(bool isEnter)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string strCmd = string.Empty;

        // The bool is sent as 1 or 0, so an accepted invitation from role 7 sends "7:1::".
        strCmd = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.roleData.RoleID, isEnter ? 1 : 0, string.Empty, string.Empty);

        /// 联网发送数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (int)TCPClientCmds.CMD_SPR_AGREEENTERUNDIEBATTLECOPY));
    }
    #endregion

    #region 向服务器发送地图转换命令
    /// <summary>
    /// 向服务器发送地图转换命令
    /// </summary>
    /// <param name="teleportID">传送门ID</param>
    /// <param name="toMapCode">传送后的地图</param>
    /// <param name="toMapX">X坐标</param>
    /// <param name="toMapY">Y坐标</param>
    /// <param name="toDiection">朝向</param>
    public static void SpriteMapConversion(int teleportID, int toMapCode, int toMapX, int toMapY, int toDiection)
    {
        if (!GameGlobal.Data.PlayGame) return;
        //停止自动战斗
        GlobalMethod.StopAutoFight();
        Agent agentComponent = WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<Agent>();
        if (agentComponent != null)
        {
            agentComponent.Stop(true, false);
        }
        //等待地图加载
        GameGlobal.Data.WaitingForMapChange = true;
        /// 命令格式     
        /// 角色ID : 传送门ID : 传送后地图编号 : 传送后地图X坐标 : 传送后地图Y坐标 : 朝向
        string strcmd = string.Empty;
        strcmd = string.Format("{0}:{1}:{2}:{3}:{4}:{5}",
            GameGlobal.Data.CurrentSession.RoleID, teleportID, toMapCode, toMapX, toMapY, toDiection);
        // Every map-change command string is written to the error log as well as sent.
        NKDebugTool.LogError("------>CMD_SPR_MAPCHANGE ==strcmd=" + strcmd);

        /// 联网发送数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPClientCmds.CMD_SPR_MAPCHANGE));
    }
    #endregion

    #region 向服务器发送 获取他人佩戴装备
    public static void SpriteGetUsingGoodsDataList(string roleID, bool bIsSelectRole = false)
    {
        // When bIsSelectRole is true the PlayGame check is skipped, so this query can be sent from
        // role selection before the game has started.
        if (bIsSelectRole == true)
        {

        }
        else
        {
            if (!GameGlobal.Data.PlayGame) return;
        }

        string strcmd = string.Empty;
        // Only the given roleID string is sent; the caller's own role ID is not added.
        strcmd = string.Format("{0}", roleID);

        /// 联网发送数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPClientCmds.CMD_SPR_GETROLEGOODS));
    }

    #endregion

    public static void SpriteNotifyTeamRoleData()
    {
        // This command sends GameGlobal.Data.RoleID as its only field, not the session or roleData
        // role ID used elsewhere.
        if (!GameGlobal.Data.PlayGame) return;
        // 通知组队玩家发送个人信息

        string strcmd = string.Format("{0}", GameGlobal.Data.RoleID);

        /// 联网发送数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPClientCmds.CMD_SPR_NOTIFY_TEAM_DATA));
    }

    #region 一键出售功能
    /// <summary>
    /// 一键出售功能
    /// </summary>
    /// <param name="otype">0置灰装备物品,1蓝色装备物品,2紫色装备物品,3蓝色宝石,4紫色宝石,5绿色材料,6蓝色材料,7紫色材料,8粉色材料</param>
    /// <param name="goodsDbIds">当otype值为8时，此处为材料DBID列表，由,号分开，如："1,2,3"</param>
    public static void SpriteOneKeyQuickSaleOut(int oType, string goodsDbIds)
    {

        // std::string roleid : otype : goodsDbIds
        if (!GameGlobal.Data.PlayGame) return;

        string strcmd = string.Empty;
        // goodsDbIds stays a single colon field because its items are comma-separated. For
        // example, oType 8 with "1,2,3" gives "R:8:1,2,3".
        strcmd = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, oType, goodsDbIds);

        /// 联网发送数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPClientCmds.CMD_SPR_1KEY_SALE_GOODS));

        // After the sale is sent, if isSaveQuickUseDrug is set, the quick-use drug on the role and
        // on the chat box is cleared and the flag reset. This happens whether or not the server
        // accepts the sale.
        if (GameGlobal.Data.isSaveQuickUseDrug)
        {
            GameGlobal.Data.roleData.QuickUseDrug = 0;
            MainUI_ChatBox.instance.QuickCureGoodsID = 0;
            GameGlobal.Data.isSaveQuickUseDrug = false;
        }
    }
    #endregion

    #region 分解装备
    /// <summary>
    /// 分解装备
    /// </summary>
    /// <param name="equipId"></param>
    public static void EquipDisintegrate(long equipId)
    {
        if (!GameGlobal.Data.PlayGame) return;
        // The waiting hint shown here is hidden by PROPERTY_EQUIP_DISINTEGRATE_CallBack when the
        // reply arrives.
        HintMsgView.ShowNetWaiting(30.0f, 1.0f);

        string strcmd = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, equipId);

        /// 联网发送数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPClientCmds.CMD_SPR_EQUIP_RESOLVE));
    }
    #endregion
    #region 请求修理装备 CMD_SPR_ROLE_EQUIP_REPAIR
    /// <summary>
    /// 修理装备
    /// </summary>
    /// <param name="goodsDbID">要修理装备的DBID</param>
    public static void SpriteMendEquipment(long goodsDbID)
    {

        if (!GameGlobal.Data.PlayGame) return;
        ///#修理装备@CMD_SPR_ROLE_EQUIP_REPAIR[435]:roleid:GoodsDbID#

        string strcmd = string.Empty;
        // StringUtil.substitute fills the same positional placeholders, giving "roleID:goodsDbID".
        strcmd = StringUtil.substitute("{0}:{1}", GameGlobal.Data.roleData.RoleID, goodsDbID);

        /// 联网发送数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPClientCmds.CMD_SPR_ROLE_EQUIP_REPAIR));
    }

    private static void MENDEQUIPMENT_CallBack(NetworkEventArgs e)
    {
        // The reply must have exactly four fields: result code, goods DBID, new durability and
        // cost. Any other count stops here with no hint.
        if (!GameGlobal.AssertException(e.fields.Length == 4, StringUtil.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID))) return;
        // If the DBID does not match any local goods, the method ends with no hint at all, even
        // when the repair succeeded.
        GoodsData goodsData = GameGlobal.GetGoodsDataByDbID(Convert.ToInt64(e.fields[1]), null, -1);
        int nReturn = Convert.ToInt32(e.fields[0]);
        if (goodsData != null)
        {
            int goodID = goodsData.GoodsID;
            string GoodsName = GameGlobal.GetGoodsNameByID(goodID, false);
            // A non-negative code writes the new durability into the local GoodsData in place and
            // reports the cost. For example, fields "0","123","80","50" set Strong to 80 and
            // report 50. Codes -5 and -6 share the not-enough-gold message, and any code with no
            // branch of its own is shown with its number.
            if (nReturn >= 0)
            {
                goodsData.Strong = Convert.ToInt32(e.fields[2]);
                int nCost = Convert.ToInt32(e.fields[3]);
                HintMsgView.Hint(StringUtil.substitute(GameGlobal.GetLang("修理成功，共花费{0}绑金/金币"), nCost));
            }
            else if (nReturn == -5 || nReturn == -6)
            {
                HintMsgView.Hint(StringUtil.substitute(GameGlobal.GetLang("修理【{0}】时金币不足"), GoodsName));
            }
            else if (nReturn == -4)
            {
                HintMsgView.Hint(StringUtil.substitute(GameGlobal.GetLang("【{0}】不需要修理"), GoodsName));
            }
            else if (nReturn == -12)
            {
                HintMsgView.Hint(GameGlobal.GetLang("装备受词条限制，不可修理。"));
            }
            else
            {
                HintMsgView.Hint(StringUtil.substitute(GameGlobal.GetLang("修理【{0}】时错误,错误码 {1}"), GoodsName, nReturn));
            }
        }
    }
    #endregion
    #region 获取附近的人
    private static void GetPeopleNearby(NetworkEventArgs e)
    {
        // The as cast gives null when protoObj is not a ListRolesData, and that null is still
        // published.
        ListRolesData listRolesData = e.protoObj as ListRolesData;
        LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkInviteNear, new object[] { listRolesData });
    }
    #endregion

    #region 分解装备
    /// <summary>
    /// key是所穿戴的位置
    /// value:。0：允许卸下并上交的材料装入背包；1：那不允许卸下的部位需要返回成物品id与数量；
    /// 3：如果返回0表示已经提交完毕其它的表示缺少物品或者提交时候错误，并关闭提交界面。
    /// </summary>
    /// <param name="e"></param>
    static void PROPERTY_EQUIP_DISINTEGRATE_CallBack(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        // The reply must have exactly three fields, and only the third is read. int.Parse throws
        // if it is not a number, and a value outside 1 to 7 shows no hint.
        if (!GameGlobal.AssertException(e.fields.Length == 3, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID))) return;
        switch (int.Parse(e.fields[2]))
        {
            case 1:
                HintMsgView.Hint(GameGlobal.GetLang("分解成功"));
                break;
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("没有找到此物品"));
                break;
            case 3:
                HintMsgView.Hint(GameGlobal.GetLang("无法分解已强化或已追加的装备，请在转移强化或追加等级后重试"));
                break;
            case 4:
                HintMsgView.Hint(GameGlobal.GetLang("无法分解已强化的装备，请先转移装备的强化等级"));
                break;
            case 5:
                HintMsgView.Hint(GameGlobal.GetLang("未找到分解物品配置"));
                break;
            case 6:
                HintMsgView.Hint(GameGlobal.GetLang("金币不足，无法分解"));
                break;
            case 7:
                HintMsgView.Hint(GameGlobal.GetLang("此物品不能分解"));
                break;
        }
    }
    #endregion 

    #region 一键批量续费时装
    /// <summary>
    /// 续费时装
    /// </summary>
    /// <param name="addTimeDress"></param>
    public static void OnKeyAddDressTime(Dictionary<long, int> addTimeDress)
    {
        if (!GameGlobal.Data.PlayGame) return;
        // A null dictionary is ignored. Otherwise the whole map, keyed by long IDs with int
        // values, is serialized inside RequestAddDressData.
        if (addTimeDress == null) return;
        RequestAddDressData dressData = new RequestAddDressData();
        dressData.RoleID = GameGlobal.Data.CurrentSession.RoleID;
        dressData.AddType = addTimeDress;
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<RequestAddDressData>(dressData, tcpClient.OutPacketPool, (int)TCPClientCmds.CMD_ONEKEY_ADD_DRESS_TIME));
    }

    static void GetOneKeyAddDressTiemCallBack(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        if (!GameGlobal.AssertException(e.fields.Length == 1, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID))) return;
        // Any non-negative first field counts as success. Codes -1 to -6 each select their own
        // text before it is passed through GetLang.
        int indexId = Convert.ToInt32(e.fields[0]);
        if (indexId >= 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("恭喜您一键续费成功"));
        }
        else
        {

            string text = string.Empty;
            if (indexId == -1) text = "身上没有此道具";
            else if (indexId == -2) text = "不存在的解锁类型";
            else if (indexId == -3) text = "没有找到此时装配置";
            else if (indexId == -4) text = "续费价格不能为0";
            else if (indexId == -5) text = "钻石不足";
            else if (indexId == -6) text = "没有找到的时间类型";
            text = GameGlobal.GetLang(text);
            HintMsgView.Hint(text);
        }
    }
    #endregion
    #region 穿戴卸载坐骑翅膀
    public static void GoodsOperation(int modType, long id, int goodsID, int isusing, int site, int gcount, int bagIndex, string extraParams = "", int fabaoIndex = 0)
    {
        if (!GameGlobal.Data.PlayGame) return;
        // Goods whose config entry has a resource name first publish a request to stop the Ride
        // progress bar task, so that bar does not keep running once the item is used.
        if (IsNeedLoadModel(goodsID))
        {
            LogicEvnetSystem.Publish("stopSpecifiedBarTask", "MainUI_ProgressBar", MainUI_ProgressBar.BarType.Ride);
        }
        string strcmd = string.Empty;
        // Ten fields. An empty extraParams leaves two colons next to each other, so the field
        // count is always the same. For example, role 7 with 1, 99, 2001, 1, 3, 1, 0, "" and 0
        // gives "7:1:99:2001:1:3:1:0::0".
        strcmd = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}", GameGlobal.Data.CurrentSession.RoleID, modType, id, goodsID, isusing, site, gcount, bagIndex, extraParams, fabaoIndex);

        /// 联网发送数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPClientCmds.CMD_SPR_USEGOODS));
    }
    /// <summary>
    /// 替换装备
    /// </summary>
    /// <param name="SourceEquipDbID">身上装备</param>
    /// <param name="ReplaceEquipDbID">被替换装备</param>
    public static void Request_ReplaceEquip(long SourceEquipDbID, long ReplaceEquipDbID)
    {
        if (!GameGlobal.Data.PlayGame) return;
        // Source and replacement DBIDs go out as a serialized ReplaceEquipData object with
        // roleData.RoleID, not as a colon string.
        ReplaceEquipData info = new ReplaceEquipData();
        info.RoleID = GameGlobal.Data.roleData.RoleID;
        info.SourceEquipDbID = SourceEquipDbID;
        info.ReplaceEquipDbID = ReplaceEquipDbID;
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<ReplaceEquipData>(info, tcpClient.OutPacketPool, (int)TCPClientCmds.CMD_SPR_EQUIPSWITCH));
    }
    /// <summary>
    /// 替换法宝
    /// </summary>
    /// <param name="SourceFaBaoDbID">身上法宝</param>
    /// <param name="ReplaceFaBaoDbID">被替换法宝</param>
    public static void Request_ReplaceFaBao(long SourceFaBaoDbID, long ReplaceFaBaoDbID)
    {
        if (!GameGlobal.Data.PlayGame) return;
        // This works like Request_ReplaceEquip, but with ReplaceFaBaoData on the
        // CMD_SPR_EQUIPFABAOSWITCH command.
        ReplaceFaBaoData info = new ReplaceFaBaoData();
        info.RoleID = GameGlobal.Data.roleData.RoleID;
        info.SourceFaBaoDbID = SourceFaBaoDbID;
        info.ReplaceFaBaoDbID = ReplaceFaBaoDbID;
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<ReplaceFaBaoData>(info, tcpClient.OutPacketPool, (int)TCPClientCmds.CMD_SPR_EQUIPFABAOSWITCH));
    }
    
    static bool IsNeedLoadModel(int goodsID)
    {
        // The answer comes from the ConfigGoods table: a goods ID with no config node, or a node
        // with a null or empty ResName, returns false.
        var goodsxml = DataTableManager.Get<ConfigGoods>();
        GoodNode goodsnode = goodsxml.GetGoodsXmlNodeByID(goodsID);
        if (goodsnode != null && !string.IsNullOrEmpty(goodsnode.ResName))
            return true;
        return false;
    }
    #endregion
    #region 玩家坐骑衣柜升级

    public static void AddClosetItems()
    {
        if (!GameGlobal.Data.PlayGame) return;

        string strcmd = string.Empty;
        // The only field is the session role ID.
        strcmd = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPClientCmds.CMD_SELECT_CLOSETGOODS));
    }

    /// <summary>
    /// 时装续费
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="type"></param>
    public static void AddDressTime(long ID, int type)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string strcmd = string.Empty;
        // Three fields: session role ID, the item ID and the renewal type, both sent as given.
        strcmd = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, ID, type);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPClientCmds.CMD_ADD_DRESS_TIME));
    }
    #endregion
}
