/*
 * Handles client-side networking for several game features: scan-code login and payment, automatic
 * cost settings, the soul-calling tasks, player-to-player giving and trading, movement speed,
 * facing direction and real-name verification. Most request methods join the role ID and their
 * arguments with colons, wrap the text with TCPSendPacket.MakeTCPOutPacket under a packet
 * processor ID, and send it through the shared tcpClient. Response handlers read the server's
 * reply from e.fields, e.protoObj or e.bytesData, then update GameGlobal.Data.roleData, show
 * hints, push UI contexts or publish LogicEvnetSystem events. No method here calls another to send
 * a request; each request is linked to its response only through the server. Two static fields
 * cache callbacks so that repeated replies reuse one delegate instead of allocating a new one each
 * time.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using DG.Tweening;
using MimeRio.Utility;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network.Tool;
using TeldeRiaServer;
using TeldeRiaServer.Tools;
using UnityEngine;
using TeldeRia.Common.Effect;

using StringUtil = TeldeRiaServer.Tools.StringUtil;
public partial class GameNetworkManager : Singleton<GameNetworkManager>,IGameNetworkManager
{
        //扫码支付,扫码登录公共回调
        public static void Response_GetScanCode(NetworkEventArgs e)
        {
            // The payload is raw JSON bytes rather than split fields, so it is decoded to text and
            // parsed with Unity's JsonUtility into responseScanData; result_code 0 means success
            // and any other value falls through to the error switch below.
            byte[] result = e.bytesData;
            string resultStr = System.Text.Encoding.Default.GetString(result);
            responseScanData responseData = JsonUtility.FromJson<responseScanData>(resultStr);
            if (responseData.result_code == 0)
            {
                // A "ticket" reply carries a second JSON document in result, which is parsed again
                // as ticketData; ticket types other than pay_pc and login_pc are ignored.
                if (String.Equals(responseData.type, "ticket"))
                {
                    ticketData Tdata = JsonUtility.FromJson<ticketData>(responseData.result);
                    // A pay_pc ticket opens the QR code view straight away, while a login_pc
                    // ticket opens it only after its signature verifies.
                    if (String.Equals(Tdata.type, "pay_pc"))
                    {
                        ScanData data = new ScanData();
                        data.type = Tdata.type;
                        data.login_host = Tdata.login_host;
                        data.login_port = Tdata.login_port;
                        data.ticket = Tdata.ticket;

                        UISystem.Push(new QRCodeLoginContext(data));
                    }
                    else if (String.Equals(Tdata.type, "login_pc"))
                    {
                        // The signed text is the plain concatenation of these fields in exactly
                        // this order with no separators, so changing the order or adding a field
                        // makes every signature check fail and the login view never opens.
                        string sourceData = Tdata.extra + Tdata.login_host + Tdata.login_port
                                            + Tdata.ticket + Tdata.type + Tdata.vld;
                        if (RSACryption.SignatureDeformatter(publicKey, sourceData, Tdata.sign))
                        {
                            ScanData data = new ScanData();
                            data.type = Tdata.type;
                            data.login_host = Tdata.login_host;
                            data.login_port = Tdata.login_port;
                            data.ticket = Tdata.ticket;

                            UISystem.Push(new QRCodeLoginContext(data));
                        }
                    }
                }
                else if (String.Equals(responseData.type, "login_pc"))
                {
                    // A login_pc reply means the phone side confirmed the login. Its signature
                    // covers extra, ticket, token and uuid joined in that order, and nothing below
                    // runs unless that check passes.
                    userLoginData data = JsonUtility.FromJson<userLoginData>(responseData.result);
                    string sourceData = data.extra + data.ticket + data.token + data.uuid;

                    if (RSACryption.SignatureDeformatter(publicKey, sourceData, data.sign))
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("登录成功"));
                        // Login state is written before GetServerListData is called, so the server
                        // list request can use the new uid, token and channel_id stored in
                        // RootParams.
                        GameGlobal.loginVerifyState = 1;
                        GameGlobal.RootParams["uid"] = data.uuid;
                        BuglyAgent.SetUserId(data.uuid);
                        GameGlobal.RootParams["token"] = data.token;
                        GameGlobal.RootParams["channel_id"] = data.channel_id;
                        ServerListDataManager.Instance.GetServerListData();
                        UISystem.CloseView(UIFramework.UIType.QRCodeLoginView);
                        LoginView.ShowBtns();
                    }
                }
                else if (String.Equals(responseData.type, "pay_pc"))
                {
                    // For a pay_pc reply the QR view is closed only if it is open, and a notice
                    // then tells the player the payment is pending on the mobile side.
                    if (UISystem.IsUIOpen(UIFramework.UIType.QRCodeLoginView))
                    {
                        UISystem.CloseView(UIFramework.UIType.QRCodeLoginView);
                    }

                    string[] btnNames = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                    HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("正在等待移动端支付，若充值长时间未到账，请尝试在移动端登陆账号并查看充值结果"), btnNames);
                }
            }
            else
            {
                string[] btnNames = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                // Each error code gets its own handling. 3001 pops the QR view and shows the
                // expiry box only when that view is open, so nothing is shown otherwise; 3003 and
                // 3006 pop the view if it is open but always show their box; 3002, 3004 and 3005
                // only show a short hint; any other code shows "error:" followed by the number.
                switch (responseData.result_code)
                {
                    case 3001:
                        if(UISystem.IsUIOpen(UIFramework.UIType.QRCodeLoginView))
                        {
                            UISystem.Pop(UIFramework.UIType.QRCodeLoginView);
                            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("二维码过期，请重新扫描"), btnNames);
                        }
                        break;
                    case 3002:
                        HintMsgView.Hint(GameGlobal.GetLang("无效请求"));
                        break;
                    case 3003:
                        if (UISystem.IsUIOpen(UIFramework.UIType.QRCodeLoginView))
                        {
                            UISystem.Pop(UIFramework.UIType.QRCodeLoginView);
                        }
                        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("您的支付账号与登陆账号不一致，请使用登陆账号进行支付"), btnNames);
                        break;
                    case 3004:
                        HintMsgView.Hint(GameGlobal.GetLang("与手机端游戏不一致"));
                        break;
                    case 3005:
                        HintMsgView.Hint(GameGlobal.GetLang("与手机端渠道不一致"));
                        break;
                    case 3006:
                        if(UISystem.IsUIOpen(UIFramework.UIType.QRCodeLoginView))
                        {
                            UISystem.Pop(UIFramework.UIType.QRCodeLoginView);
                        }
                        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("用户信息校验失败"), btnNames);
                        break;
                    default:
                        HintMsgView.Hint("error:" + responseData.result_code);
                        break;
                }
            }
        }


        /// <summary>
        /// 设置玩家自己的服务端自动元宝设置
        /// </summary>
        /// <param name="settingType">自动补齐类型</param>
        /// <param name="settingValue">自动补齐数值</param>
        public static void AttriAutoSetting(int roleId ,TeldeRia.Common.AutoUserCostGoodsType settingType, int settingValue)
        {
            string content = string.Empty;
            // Builds the text "roleId:type:value", with the enum sent as its integer, for example
            // role 1001, type 2 and value 50 give "1001:2:50".
            content = StringUtil.substitute("{0}:{1}:{2}", roleId, (int)settingType, settingValue);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.NPC_Received_AutoSettingMask));
        }

        /// <summary>
        /// 接收服务端自动状态设置
        /// </summary>
        /// <param name="e"></param>
        private static void Response_AttriAutoSetting(NetworkEventArgs e)
        {
            // The reply arrives already deserialized in protoObj; a null result, an empty list or
            // a missing roleData leaves the current settings unchanged.
            List<UpSetingParmData> parmList = e.protoObj as List<UpSetingParmData>;

            if (parmList == null || parmList.Count <= 0)
                return;

            if (GameGlobal.Data.roleData == null)
                return;
            if (GameGlobal.Data.roleData.SettingParmDict == null)
            {
                // The dictionary is created lazily so the merge below can run even on the first
                // settings reply after login.
                GameGlobal.Data.roleData.SettingParmDict = new Dictionary<int, int>();
            }

            // Merges the reply into the existing settings: keys the server sends are overwritten
            // or added, and keys it omits keep their previous values.
            for (int i = 0; i < parmList.Count; i++)
            {
                if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(parmList[i].TypeID))
                    GameGlobal.Data.roleData.SettingParmDict[parmList[i].TypeID] = parmList[i].Val;
                else
                    GameGlobal.Data.roleData.SettingParmDict.Add(parmList[i].TypeID, parmList[i].Val);
            }

            // Keys 0 and 1 get the value 1 only when neither the reply nor an earlier one supplied
            // them. For example, a reply holding only {TypeID 2, Val 5} on an empty dictionary
            // leaves {2:5, 0:1, 1:1}.
            if(!GameGlobal.Data.roleData.SettingParmDict.ContainsKey(0))
            {
                GameGlobal.Data.roleData.SettingParmDict[0] = 1;//vip没开启
            }

            if(!GameGlobal.Data.roleData.SettingParmDict.ContainsKey(1))
            {
                GameGlobal.Data.roleData.SettingParmDict[1] = 1;//vip没开启
            }
        }


        #region 招魂

        /// <summary>
        /// 成功执行一次
        /// </summary>
        /// <param name="e"></param>
        public static void UpdatenCallSoulCountInRoleData(NetworkEventArgs e)
        {
            // The old soul-lost flag is read before it is overwritten, because the visual effect
            // below depends on the transition and not on the new value alone.
            int type = GameGlobal.Data.roleData.nIsLoseSoul;
            GameGlobal.Data.roleData.nIsLoseSoul = Convert.ToInt32(e.fields[0]);
            GameGlobal.Data.roleData.nCallSoulCount = Convert.ToInt32(e.fields[1]);
            // Only a real change touches the player's appearance: 1 to 0 shows the hint and
            // restores the original meshes through DelPlayerUnreal, 0 to 1 applies
            // SetPlayerUnreal, and an unchanged flag does neither.
            if(type == 1 && GameGlobal.Data.roleData.nIsLoseSoul == 0)
            {
                HintMsgView.Hint(GameGlobal.GetLang("成功达成招魂进度，魂飞魄散状态已解除!"));
                NKEffectInterface.Instance.DelPlayerUnreal(WorldSystem.Instance.PlayerSelf.GameObj,WorldSystem.Instance.PlayerSelf.OrignalMeshDic);
            }else if(type == 0 && GameGlobal.Data.roleData.nIsLoseSoul ==1)
            {
                NKEffectInterface.Instance.SetPlayerUnreal(WorldSystem.Instance.PlayerSelf.GameObj);
            }
        }

        /// <summary>
        /// 请求召唤残魂
        /// </summary>
        public static void Request_InductionSoul(int TaskId)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Sends "roleId:taskId"; the result comes back to Response_Induction as a single code
            // in fields[0].
            string content = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, TaskId);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.NPC_Request_InductionSoul));
        }

        //召唤残魂返回
        public static void Response_Induction(NetworkEventArgs e)
        {
            int result = Convert.ToInt32(e.fields[0]);
            // Codes 0 to -3 each map to one hint; any other code shows nothing.
            switch (result)
            {
                case 0:
                    HintMsgView.Hint(GameGlobal.GetLang("成功感应到残魂"));
                    break;
                case -1:
                    HintMsgView.Hint(GameGlobal.GetLang("没有任务数据"));
                    break;
                case -2:
                    HintMsgView.Hint(GameGlobal.GetLang("不是使用动作组任务"));
                    break;
                case -3:
                    HintMsgView.Hint(GameGlobal.GetLang("没有到达指定位置"));
                    break;
            }
        }

        /// <summary>
        /// 请求摄取召唤
        /// </summary>
        public static void Request_Absorb(int TaskId, int targetID)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Sends "roleId:taskId:targetId", naming the character whose spirit is absorbed; the
            // reply goes to Response_Absorb.
            string content = string.Format("{0}:{1}:{2}", GameGlobal.Data.roleData.RoleID, TaskId, targetID);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.NPC_Request_Absorb));
        }

        /// <summary>
        /// Created once on the first successful absorb and reused afterwards, so every loaded soul
        /// effect gets the same handler.
        /// </summary>
        private static EffectLoadComplete absorbEffectLoadedCallBack;
        //摄取残魂返回
        public static void Response_Absorb(NetworkEventArgs e)
        {
            int result = Convert.ToInt32(e.fields[0]);
            switch (result)
            {
                case 0:
                    // On success the effect is spawned at the current target's x and z, and the
                    // hint is shown only when a target character is present; a null target makes
                    // the success case do nothing.
                    NKCharacterInfo Charinfo = WorldSystem.Instance.TragetCharInfo;
                    if (Charinfo != null)
                    {
                        Vector3 rPos;
                        string url = "specialeffect/soul_fly.unity3d";
                        rPos = new Vector3(Charinfo.Pos.x, 0, Charinfo.Pos.z);
                        if (absorbEffectLoadedCallBack == null)
                        {
                            // When the effect object loads, the handler adds an
                            // NKCreateEffectToTarget component if the object has none, or reuses
                            // the existing one, then resets it toward the player's "Skilleffect"
                            // child with the given offset and timing values.
                            absorbEffectLoadedCallBack = new EffectLoadComplete((request, obj, effectId) =>
                            {
                                NKCreateEffectToTarget effectToTarget;
                                if (obj.GetComponent<NKCreateEffectToTarget>() == null)
                                    effectToTarget = obj.AddComponent<NKCreateEffectToTarget>();
                                else
                                    effectToTarget = obj.GetComponent<NKCreateEffectToTarget>();
                                effectToTarget.OnReset(GameSystem.Instance.PlayerSelf.transform.Find("Skilleffect").gameObject, Vector3.zero, 0.1f, 1f);
                            });
                        }
                        // The spawn height is the sampled terrain height at the target's position
                        // plus 2 units, so the effect starts above the ground and not inside it.
                        NKEffectLoadMgr.Instance.OnCreateSingleEffect(url, null, string.Empty, rPos.x, (GameSystem.Instance.SampleTerrainHeight(rPos.x, rPos.z) + 2f),
                            rPos.z, float.MaxValue, "OtherTcpSkill", absorbEffectLoadedCallBack);
                        HintMsgView.Hint(GameGlobal.GetLang(GameGlobal.GetLang("成功摄取到灵气")));
                    }
                    break;
                case -1:
                    HintMsgView.Hint(GameGlobal.GetLang(GameGlobal.GetLang("没有任务数据")));
                    break;
                case -2:
                    HintMsgView.Hint(GameGlobal.GetLang("不是摄取灵气任务"));
                    break;
                case -3:
                    HintMsgView.Hint(GameGlobal.GetLang("对方不在线"));
                    break;
                case -4:
                    HintMsgView.Hint(GameGlobal.GetLang("目标不符合要求，不能摄取灵气"));
                    break;
                case -5:
                    HintMsgView.Hint(GameGlobal.GetLang("该角色已经被摄取过灵气。请等他恢复之后再来。"));
                    break;
            }
        }

        /// <summary>
        /// 请求召唤聚魂鼎
        /// </summary>
        public static void Request_RefiningSoul(int TaskId)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // The third field is a fixed value sent with every request. Request_PutInSoul sends
            // the same value.
            string content = string.Format("{0}:{1}:{2}", GameGlobal.Data.roleData.RoleID, TaskId, 1900);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.NPC_Request_RefiningSoul));
        }

        //召唤聚魂鼎返回
        public static void Response_RefiningSoul(TeldeRia.Network.EventSystem.NetworkEventArgs e)
        {
            // Codes 0 to -6 each map to one hint; any other code shows nothing.
            int result = Convert.ToInt32(e.fields[0]);
            switch (result)
            {
                case 0:
                    HintMsgView.Hint(GameGlobal.GetLang("成功召唤聚魂鼎"));
                    break;
                case -1:
                    HintMsgView.Hint(GameGlobal.GetLang("没有找到任务数据"));
                    break;
                case -2:
                    HintMsgView.Hint(GameGlobal.GetLang("不是注入魂魄任务"));
                    break;
                case -3:
                    HintMsgView.Hint(GameGlobal.GetLang("不是任务目标npc"));
                    break;
                case -4:
                    HintMsgView.Hint(GameGlobal.GetLang("任务已完成"));
                    break;
                case -5:
                    HintMsgView.Hint(GameGlobal.GetLang("同时只能存在一个聚魂鼎"));
                    break;
                case -6:
                    HintMsgView.Hint(GameGlobal.GetLang("召唤失败"));
                    break;
            }
        }

        /// <summary>
        /// 请求注入魂魄
        /// </summary>
        public static void Request_PutInSoul(int TaskId)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Uses the same three-field layout and fixed third value as Request_RefiningSoul, but
            // a different packet ID.
            string content = string.Format("{0}:{1}:{2}", GameGlobal.Data.roleData.RoleID, TaskId, 1900);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.NPC_Request_PutInSoul));
        }

        //注入魂魄返回
        public static void Response_PutInSoul(NetworkEventArgs e)
        {
            // The success case shows the same hint text that Response_Absorb uses on success.
            // Codes -1 to -8 cover failures, and any other code shows nothing.
            int result = Convert.ToInt32(e.fields[0]);
            switch (result)
            {
                case 0:
                    HintMsgView.Hint(GameGlobal.GetLang("成功摄取到灵气"));
                    break;
                case -1:
                    HintMsgView.Hint(GameGlobal.GetLang("不能向自己的聚魂鼎注入魂魄"));
                    break;
                case -2:
                    HintMsgView.Hint(GameGlobal.GetLang("聚魂鼎的主人已下线"));
                    break;
                case -3:
                    HintMsgView.Hint(GameGlobal.GetLang("当前处于虚弱状态"));
                    break;
                case -4:
                    HintMsgView.Hint(GameGlobal.GetLang("没有找到npc数据"));
                    break;
                case -5:
                    HintMsgView.Hint(GameGlobal.GetLang("没有找到任务配置"));
                    break;
                case -6:
                    HintMsgView.Hint(GameGlobal.GetLang("不是注入魂魄任务"));
                    break;
                case -7:
                    HintMsgView.Hint(GameGlobal.GetLang("当前npc不是聚魂鼎"));
                    break;
                case -8:
                    HintMsgView.Hint(GameGlobal.GetLang("对方任务已经完成"));
                    break;
            }

        }

        /// <summary>
        /// 从背包拖动装备到装备恢复栏之后发送给服务器，由服务器进行检验装备的有效性以决定是否可以失魂修复。 
        /// </summary>
        public static void Request_LostSoulRepair(Int64 equipDBID,Int64 soulDBID, int money)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Sends "roleId:equipDbId:soulDbId:money". The two 64-bit database IDs name the
            // equipment and the soul item, and the server validates them.
            string content = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.roleData.RoleID, equipDBID, soulDBID, money);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.Request_LostSoulRepair));
        }

        //失魂修复返回
        public static void Response_LostSoulRepair(NetworkEventArgs e)
        {
            // Unlike the other soul handlers, this reply uses 1 for success and 0 for failure.
            // Only success publishes EVE_RefreshLostSoul so that open UI can reload its lost-soul
            // data.
            int result = Convert.ToInt32(e.fields[0]);
            switch (result)
            {
                case 0:
                    HintMsgView.Hint(GameGlobal.GetLang("修复失败"));
                    break;
                case 1:
                    HintMsgView.Hint(GameGlobal.GetLang("成功修复失魂装备"));
                    LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshLostSoul, LogicEventName.GROUP_UI);

                    break;
            }

        }

        #endregion
       
        /// <summary>
        /// 火玉雷劫
        /// </summary>
        public static void Request_HuoYuLeiJie(int TaskId)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Sends "roleId:taskId" plus a fixed third value, in the same layout as the soul
            // requests.
            string content = string.Format("{0}:{1}:{2}", GameGlobal.Data.roleData.RoleID, TaskId, 1001);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.NPC_Request_HUOYULEIJIE));
        }

        //火玉雷劫
        public static void Response_HUOYULEIJIE(NetworkEventArgs e)
        {
            // Success (0) shows no hint; codes -1 to -6 each map to one hint, and any other code
            // shows nothing.
            int result = Convert.ToInt32(e.fields[0]);
            switch (result)
            {
                case 0:
                    break;
                case -1:
                    HintMsgView.Hint(GameGlobal.GetLang("没有找到任务数据"));
                    break;
                case -2:
                    HintMsgView.Hint(GameGlobal.GetLang("当前任务类型错误"));
                    break;
                case -3:
                    HintMsgView.Hint(GameGlobal.GetLang("任务已完成"));
                    break;
                case -4:
                    HintMsgView.Hint(GameGlobal.GetLang("副本id错误"));
                    break;
                case -5:
                    HintMsgView.Hint(GameGlobal.GetLang("副本信息错误"));
                    break;
                case -6:
                    HintMsgView.Hint(GameGlobal.GetLang("您没有接取到对应招魂任务"));
                    break;
            }
        }

        #region 交易
        /// <summary>
        /// 赠送
        /// </summary>
        /// <param name="targetID"></param>
        public static void Request_Give(int targetID)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Sends "roleId:targetId"; the server answers both the sender and the target through
            // Response_Give.
            string content = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, targetID);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.Request_Give));
        }

        /// <summary>
        /// Cached popup callback, created on first use and then reused for every queued give offer.
        /// </summary>
        private static UIPopupQueueManager.UIPopupQueueCallBack giveOfferPopupCallBack;
        //赠送回复
        public static void Response_Give(NetworkEventArgs e)
        {
            // The reply reaches both players: when fields[0] equals this client's role ID, this
            // player started the offer and only sees a confirmation; otherwise this player is the
            // recipient.
            if (Convert.ToInt32(e.fields[0]) == GameGlobal.Data.RoleID)
            {
                HintMsgView.Hint(GameGlobal.GetLang("已成功向对方发起赠送请求"));
            }
            else
            {
                // If the deal list is already open, the four offer fields are published to it as a
                // refresh; otherwise the offer is queued as a popup so it does not interrupt
                // whatever is currently shown.
                if (UISystem.IsUIOpen(UIFramework.UIType.DealListView))
                {
                    LogicEvnetSystem.Publish("Give_Refresh", "Give_UI", e.fields[0], e.fields[1], e.fields[2], e.fields[3]);
                }
                else
                {
                    // The popup slot is the DealListView popup type and the start state is enum
                    // value 0, both converted from ints for the UIPopupQueue constructor.
                    int palceId = (int)PopupUIType.DealListView;
                    int state = 0;
                    NetworkEventArgs args = e;
                    if (giveOfferPopupCallBack == null)
                        giveOfferPopupCallBack = new UIPopupQueueManager.UIPopupQueueCallBack(Response_Give);
                    UIPopupQueueManager.UIPopupQueue queue = new UIPopupQueueManager.UIPopupQueue((PopupUIType)palceId, (UIPopupQueueManager.UIPopupStateEnum)state, args, giveOfferPopupCallBack);
                    UIPopupQueueManager.Instance.AddPopup(queue);
                }
            }
        }
        /// <summary>
        /// Called by the popup queue with the stored event args. It casts them back to
        /// NetworkEventArgs and opens the deal list with the same four fields that the open-view
        /// branch publishes.
        /// </summary>
        private static void Response_Give(System.EventArgs args)
        {
            NetworkEventArgs eventArgs = args as NetworkEventArgs;
            UISystem.Push(new DealListContext(eventArgs.fields[0], eventArgs.fields[1], eventArgs.fields[2], eventArgs.fields[3]));
        }
        /// <summary>
        /// 发起人 确认接受 拒绝
        /// </summary>
        /// <param name="targetID"></param>
        public static void Request_Accept(int targetID, int isAccept)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Sends "roleId:targetId:isAccept", where isAccept carries the player's accept or
            // reject choice as an int.
            string content = string.Format("{0}:{1}:{2}", GameGlobal.Data.roleData.RoleID, targetID, isAccept);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.Request_Accept));
        }

        public static void Response_Accept(NetworkEventArgs e)
        {
            // Opens the deal window straight from the five reply fields, without checking which
            // view is open.
            UISystem.Push(new DealContext(e.fields[0], e.fields[1], e.fields[2], e.fields[3], e.fields[4]));
        }

        /// <summary>
        /// 发送物品刷新请求
        /// </summary>
        /// <param name="GoodsDbid"></param>
        public static void Request_RefreshDealItem(Int64 GoodsDbid)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Sends "roleId:goodsDbid"; the server's reply to Response_RefreshDealItem carries a
            // GoodsData object.
            string content = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, GoodsDbid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.Request_RefreshDealItem));
        }

        public static void Response_RefreshDealItem(NetworkEventArgs e)
        {
            // The item comes deserialized in protoObj and is forwarded unchanged to the "Give_UI"
            // group, so a failed cast is published as null.
            GoodsData data = e.protoObj as GoodsData;
            LogicEvnetSystem.Publish("Give_RefreshDealItem", "Give_UI", data);
        }

        /// <summary>
        /// 发送锁定请求
        /// </summary>
        public static void Request_LockConfirm(string targetID, Int64 goodsDBID, string isSender)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Sends "roleId:targetId:goodsDbid:isSender". targetID and isSender are strings and
            // are written into the packet as given.
            string content = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.roleData.RoleID, targetID, goodsDBID, isSender);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.Request_LockConfirm));
        }

        public static void Response_LockConfirm(NetworkEventArgs e)
        {
            // Only the first reply field is forwarded to listeners of the "Give_Lock" event.
            LogicEvnetSystem.Publish("Give_Lock", "Give_UI", e.fields[0]);
        }

        /// <summary>
        /// 请求确认完成交易
        /// </summary>
        public static void Request_FinishDeal()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // The finish request carries only the role ID; the reply publishes "Give_FinishDeal"
            // with no data.
            string content = string.Format("{0}", GameGlobal.Data.roleData.RoleID);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.Request_FinishDeal));
        }

        public static void Response_FinishDeal(NetworkEventArgs e)
        {
            LogicEvnetSystem.Publish("Give_FinishDeal", "Give_UI");
        }
        #endregion


        //分享回调
        public static void Response_ShareDone(NetworkEventArgs e)
        {
            // The share flag goes back to false whenever the server confirms a share, so the next
            // share starts from the reset state.
            GameGlobal.Data.isShareDone = false;
        }

        /// <summary>
        /// 客户端主动向服务器发送触发任务ID，服务端保存该触发任务的ID。猜成就用
        /// </summary>
        public static void Request_SaveTriggerTaskId(int taskID)
        {
            // Sends "roleId:taskId" with no reply handler in this file.
            string content = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, taskID);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.SaveTriggerTaskId));
        }


        /// <summary>
        /// 设置速度、移动方式
        /// </summary>
        public static void Request_SetSenceSlowDown(int type)
        {
            // Sends "roleId:type"; the server's answer arrives in Response_SetSenceSlowDown as
            // status, speed and move mode.
            string content = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, type);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.Request_SetSenceSlowDown));
        }

        public static void Response_SetSenceSlowDown(NetworkEventArgs e)
        {
            // Fields are status, move speed as a double, and move mode; nothing changes unless
            // status is 0.
            int Statu = Convert.ToInt32(e.fields[0]);
            double MoveSpeed = Convert.ToDouble(e.fields[1]);
            int moveMode = Convert.ToInt32(e.fields[2]);

            if(Statu == 0)
            {
                // Mode 1 switches the player to walking and hides the "weapon" child object if one
                // exists; other modes leave movement mode and the weapon as they are.
                if (moveMode == 1)//使用瓢
                {
                    WorldSystem.Instance.PlayerSelf.MovementStateInfo.MovementMode = MovementMode.Walk;
                    Transform materialsTransform = WorldSystem.Instance.PlayerSelf.GameObj.transform.Find("weapon");
                    if (materialsTransform != null)
                    {
                        materialsTransform.gameObject.SetActive(false);
                    }
                }
                
                if(GameGlobal.IsRoleExist())
                {
                    // The speed is narrowed from double to float and stored only when a role
                    // exists, for example "3.5" becomes 3.5f.
                    GameGlobal.Data.roleData.roleProp.MoverSpeed = (float)MoveSpeed;
                }
            }
        }


        private static void HandleAgreeToGuildMsg(NetworkEventArgs e)
        {
           // fields[0] is the guild request type and fields[1] the operation type; the hint
           // appears only when the request is AGREE and the operation is GUILD_MANAGER.
           int check = Convert.ToInt32(e.fields[1]);
           int guildtype = Convert.ToInt32(e.fields[0]);
           if(guildtype == (int)TeldeRia.Common.Guild.GuildRequestType.AGREE &&
                check == (int)TeldeRia.Common.Guild.GuildOPType.GUILD_MANAGER)
           {

              HintMsgView.Hint(GameGlobal.GetLang("接受公会成员申请"));
              
           }
           
        }

        /// <summary>
        /// 处理实名认证
        /// </summary>
        /// <param name="e"></param>
        private static void HandleVerifyRealNameRegisterResult(NetworkEventArgs e)
        {
            // The reply is deserialized in protoObj, and every field is logged together with the
            // local time before the code check.
            var result = e.protoObj as RealNameVerifyResultData;
            MiDebug.MiLogLocal("HandleVerifyRealNameRegisterResult state:" + result.state + " code:" + result.code
                               + " message:" + result.message + " resultStr:" + result.resultStr + " result:" +
                               result.result + " time:" + FileUtility.GetCurTime());

            // A reply with no code is ignored. Each known code maps to one message, and unknown
            // codes leave info null so no hint is shown.
            if (result != null && !string.IsNullOrEmpty(result.code))
            {
                string info = null;
                if (result.code == "0x000000")
                {
                    info = "恭喜您，实名认证成功";
                    // Success sets the static verified flag and publishes EVE_ShowRealNameRegister
                    // with false, which listeners can use to stop showing the verification prompt.
                    MainGame.m_IsVerifiedRealName = true;
                    LogicEvnetSystem.Publish(LogicEventType.EVE_ShowRealNameRegister, false );
                }
                else if (result.code == "4001")
                {
                    info = "用户认证信息无效或不匹配";
                }
                else if (result.code == "4002")
                {
                    info = "已认证，无需重复认证";
                }
                else if (result.code == "4003")
                {
                    info = "用户身份已失效，请重新登陆 ";
                }

                if (!string.IsNullOrEmpty(info))
                {
                    HintMsgView.Hint(GameGlobal.GetLang(info));
                }
            }
        }
        
        //实名认证
        private static void HandleVerifyRealNameRegister(NetworkEventArgs e)
        {
            // fields[0] is the result and fields[1] the role ID; the role ID is logged before
            // filtering.
            int roleor = Convert.ToInt32(e.fields[1]); 
            int res = Convert.ToInt32(e.fields[0]);
            
            MiDebug.MiLogLocal("HandleVerifyRealNameRegister roldID:" + roleor +" state："+ res+" time:" + FileUtility.GetCurTime());
            
            // A reply meant for another role is dropped, so only the role that submitted sees the
            // hint.
            if (roleor != GameGlobal.Data.roleData.RoleID) return;
            
            // 0 means the submission was accepted and -1 means the server has no configuration;
            // any other value is shown with its raw number appended.
            if (res == 0)
            {
                HintMsgView.Hint(GameGlobal.GetLang("实名认证信息已经提交"));
            }
            else if (res == -1)
            {
                HintMsgView.Hint(GameGlobal.GetLang("服务器无配置"));
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("未处理的错误码：") + res);
            }
        }

        /// <summary>
        /// 设置角色朝向
        /// </summary>
        public static void Response_SetCharacterFaceDir(NetworkEventArgs e)
        {
            // Returns before reading fields when no role exists, so replies that arrive before the
            // world is ready are dropped.
            if (!GameGlobal.IsRoleExist())
                return;

            int charId = Convert.ToInt32(e.fields[0]);
            int faceDir = Convert.ToInt32(e.fields[1]);

            var charInfo = WorldSystem.Instance.GetCharacterById(charId);
            if (charInfo != null && charInfo.GameObj != null)
            {
                // The direction index is multiplied by 45 to give degrees around the Y axis, for
                // example 3 becomes 135; both the object's rotation and the movement state's
                // facing get the same angle so they stay in step.
                int faceAngle = faceDir*45;
                charInfo.GameObj.transform.rotation = Quaternion.Euler(0, faceAngle, 0);
                charInfo.MovementStateInfo.SetFaceDir(faceAngle);	
                NKDebugTool.Log("-------------->>>Response_SetCharacterFaceDir设置朝向 faceAngle == "+faceAngle);
            }
        }

        public static void OnBeforeSahua(NetworkEventArgs e)
        {
            // Forwards the server signal as a logic event with no data; OnStartSahua does the same
            // for its own event.
            LogicEvnetSystem.Publish(LogicEventType.EVE_BeforeSaHua, null);
        }

        public static void OnStartSahua(NetworkEventArgs e)
        {
            LogicEvnetSystem.Publish(LogicEventType.EVE_StartSaHua, null);
        }

        public static void OnEndSahua(NetworkEventArgs e)
        {
        }


        /// <summary>
        /// 序列化瞬移点客户端,分屏技能创建不存在的玩家.
        /// </summary>
        /// <param name="otherRoleId">瞬移点客户端.</param>
        public void SendMustCreateOtherRole(int otherRoleId)
        {
            string content = string.Empty;
            // Unlike most requests here, the sender's ID comes from CurrentSession and not from
            // roleData; the text is "ownId:otherRoleId".
            content = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, otherRoleId);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)PacketProcessorIDDefine.Request_MustCreateOtherRole));
        }

        /// <summary>
        /// 序列化钻石来源界面to服务端查询物品来源的请求.
        /// </summary>
        /// <param name="goodID">物品ID.</param>
        public void SendDiamondPrizeInfoReqData(Int64 goodID)
        {
            // This request is sent as a serialized DiamondPrizeInfoReqData object through
            // DataHelper, not as colon-separated text, with the role ID and the goods UID filled
            // in before sending.
            DiamondPrizeInfoReqData diamondPrizeInfoReqData = new DiamondPrizeInfoReqData();
            diamondPrizeInfoReqData.roleID = GameGlobal.Data.roleData.RoleID;
            diamondPrizeInfoReqData.goodsUid = goodID;
            tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<DiamondPrizeInfoReqData>(diamondPrizeInfoReqData, tcpClient.OutPacketPool, (int)PacketProcessorIDDefine.Request_DiamondPrizeInfoReqID));
        }
}
