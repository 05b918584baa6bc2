/*
 * Turns server replies about pets and a few other systems into client state changes and UI events,
 * and builds the matching outgoing requests. Each private static callback receives a
 * NetworkEventArgs and reads either its string `fields` or its deserialized `protoObj`. It may
 * then update the pet state in PetManager, the session's role data in GameGlobal.Data or the
 * WorldSystem, and it publishes a LogicEvnetSystem event, most often to the UI group. The public
 * Send/Request methods build a colon-joined text payload, or a serialized object, and send it
 * through the shared static `tcpClient` under a TCPServerCmds command. Most Request_ methods do
 * nothing unless GameGlobal.Data.PlayGame is true.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network.Tool;

public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    /// <summary>
    /// Forwards the spring invite result to the UI as an int code and a raw reply string;
    /// `int.Parse` throws FormatException if fields[0] is not numeric.
    /// </summary>
    private static void InviteSpringCallBack(NetworkEventArgs e)
    {
        int result = int.Parse(e.fields[0]);
        string reply = e.fields[1];
        LogicEvnetSystem.Publish(LogicEventName.EVE_SetInviteResult, LogicEventName.GROUP_UI, new object[]
		{
			result,
			reply
		});
    }

    /// <summary>
    /// Passes the single field through unparsed as the name of the current pet, so the UI can
    /// announce that the spring was stopped.
    /// </summary>
    private static void PetSpringInterrupted(NetworkEventArgs e)
    {
        string curPetName = e.fields[0];
        LogicEvnetSystem.Publish(LogicEventName.EVE_NoticeSpringStop, LogicEventName.GROUP_UI, new object[]
		{
			curPetName
		});
    }

    /// <summary>
    /// Expects `protoObj` to be a FetationInviteRespData. A result of 1 stores the partner and
    /// raises the accept flag in both branches. A result of 2 shows a localized hint naming
    /// `tar_data.owner_name`. Any other value does nothing.
    /// </summary>
    private static void AcceptInviteSpringCallBack(NetworkEventArgs e)
    {
        FetationInviteRespData data = e.protoObj as FetationInviteRespData;
        if (data.invite_result == 1)
        {
            // If the pet view is closed, it is opened straight into the Spring state with a sound.
            // If it is already open, an event asks the visible spring panel to show instead of
            // pushing a second context.
            if (!PetManager.PetViewShow)
            {
                GlobalMethod.PlayUISound("ui_1", "ui");
                // Both PetManager fields are assigned before the push or publish below, so
                // anything that reacts to either one already sees the new partner data.
                PetManager.AcceptSpringInvite = true;
                PetManager.SpringParternerData = data;
                UISystem.Push(new PetContext(PetState.Spring, null, PetSubState.None), false);
            }
            else
            {
                PetManager.AcceptSpringInvite = true;
                PetManager.SpringParternerData = data;
                LogicEvnetSystem.Publish(LogicEventName.EVE_SetSpringPanelShow, LogicEventName.GROUP_UI, new object[0]);
            }
        }
        else if (data.invite_result == 2)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("【{0}】已取消繁育邀请"), data.tar_data.owner_name));
        }
    }

    /// <summary>
    /// Only result 1 opens the invite popup, built from `content`. Every other code goes back to
    /// the UI together with `content`. The `else if` test is always true when it is reached.
    /// </summary>
    private static void PetSpringPushCallBack(NetworkEventArgs e)
    {
        int result = int.Parse(e.fields[0]);
        string content = e.fields[1];
        if (result != 1)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_SetSpringInviteResult, LogicEventName.GROUP_UI, new object[]
			{
				result,
				content
			});
        }
        else if (result == 1)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
            UISystem.Push(new PetSpringInviteContext(content), false);
        }
    }

    /// <summary>
    /// Values 0 and 1 send the digit itself as the whole payload under
    /// CMD_SPR_FETATION_INVITE_REPLY. Value 2, and any value not listed, sends nothing.
    /// </summary>
    public static void SendCurrentSpringInviteResult(int result)
    {
        switch (result)
        {
            case 0:
                tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, "0", (int)TCPServerCmds.CMD_SPR_FETATION_INVITE_REPLY));
                break;
            case 1:
                tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, "1", (int)TCPServerCmds.CMD_SPR_FETATION_INVITE_REPLY));
                break;
            case 2:
                break;
        }
    }

    /// <summary>
    /// Forwards the full spring data object to the UI. If `protoObj` is some other type, the `as`
    /// cast gives null and null is published.
    /// </summary>
    private static void PetSpringDataCallBack(NetworkEventArgs e)
    {
        FetationInitData tmpSpringData = e.protoObj as FetationInitData;
        LogicEvnetSystem.Publish(LogicEventName.EVE_SetSpringAllPetData, LogicEventName.GROUP_UI, new object[]
		{
			tmpSpringData
		});
    }

    /// <summary>
    /// Parses three ints in the order action type, change amount and count, and hands them
    /// unchanged to PetManager; no event is published here.
    /// </summary>
    private static void PetExpHuoliLifeTiliCallBack(NetworkEventArgs e)
    {
        int actionType = int.Parse(e.fields[0]);
        int changeValue = int.Parse(e.fields[1]);
        int countValue = int.Parse(e.fields[2]);
        PetManager.UpdateCurrentActionPetRelativeData(actionType, changeValue, countValue);
    }

    /// <summary>
    /// Code 0 publishes the pet db id first and the new name second. Any other code shows a
    /// localized error hint with fields[1] after the "!!!" separator.
    /// </summary>
    private static void PetNewNameCallBack(NetworkEventArgs e)
    {
        if (e.fields.Length != 3)
        {
            NKDebugTool.LogError("返回数据错误");
        }
        int code = int.Parse(e.fields[0]);
        string strContent = e.fields[1];
        int petDbID = int.Parse(e.fields[2]);
        if (code == 0)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_PetNewName, LogicEventName.GROUP_UI, new object[]
			{
				petDbID,
				strContent
			});
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("宠物改名数据返回报错") + "!!!" + e.fields[1]);
        }
    }

    /// <summary>
    /// Updates the world pet manager before publishing the rename event, so listeners see the
    /// stored name already changed; no result code is checked here.
    /// </summary>
    private static void PetChangeNameCallBack(NetworkEventArgs e)
    {
        WorldSystem.Instance.RolePetMgr.UpdatePetName(int.Parse(e.fields[0]), e.fields[1]);
        LogicEvnetSystem.Publish(LogicEventName.EVE_PetChangeName, LogicEventName.GROUP_UI, new object[]
		{
			int.Parse(e.fields[0]),
			e.fields[1]
		});
    }

    /// <summary>
    /// The pet id is in fields[2], because fields[1] carries the error text shown in the else
    /// branch. The station value and the event code use different numbers: fighting is station 1
    /// with event code 0, relaxing is station 0 with event code 1, and standby is station 2 with
    /// event code 2. Keep each pair matched when changing any of them.
    /// </summary>
    private static void PetFightCallBack(NetworkEventArgs e)
    {
        int code = int.Parse(e.fields[0]);
        int PetId = int.Parse(e.fields[2]);
        if (code == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您的宠物已出战"));
            PetManager.SetCurrentPetSatation(1, PetId);
            LogicEvnetSystem.Publish(LogicEventType.EVE_PetChangeStation, new object[]
			{
				PetId,
				0
			});
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("宠物出战数据返回报错") + "!!!" + e.fields[1]);
        }
    }

    /// <summary>
    /// fields[1] is parsed as the pet id before `code` is checked, so it must be numeric even when
    /// the else branch appends it to the hint.
    /// </summary>
    private static void PetRelaxCallBack(NetworkEventArgs e)
    {
        int code = int.Parse(e.fields[0]);
        int PetId = int.Parse(e.fields[1]);
        if (code == 0)
        {
            // Station 0 is set with pet id -1, so no pet stays marked as the active one after
            // relaxing.
            PetManager.SetCurrentPetSatation(0, -1);
            LogicEvnetSystem.Publish(LogicEventType.EVE_PetChangeStation, new object[]
            {
                PetId,
                1
            });
            // Sends an extra event only while the spring view is open, so that view can refresh
            // for the pet that is now resting.
            if (PetManager.PetSpringViewShow)
            {
                LogicEvnetSystem.Publish(LogicEventName.EVE_PetSpringRelaxShow, LogicEventName.GROUP_UI, new object[0]);
            }
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("宠物休息数据返回报错") + "!!!" + e.fields[1]);
        }
    }

    /// <summary>
    /// Code 0 sets station 2 for the pet. Codes 1 and 2 show fixed localized hints. Any other code
    /// is appended to a generic hint, for example code 7 gives the prefix followed by "7".
    /// </summary>
    private static void PetStandbyCallBack(NetworkEventArgs e)
    {
        int code = int.Parse(e.fields[0]);
        int PetId = int.Parse(e.fields[1]);
        if (code == 0)
        {
            PetManager.SetCurrentPetSatation(2, PetId);
            LogicEvnetSystem.Publish(LogicEventType.EVE_PetChangeStation, new object[]
            {
                PetId,
                2
            });
        }
        else if (code == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("该宠物已出战"));
        }
        else if (code == 2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("玩家等级不足"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("宠物助战错误:") + code);
        }
    }

    /// <summary>
    /// The push carries only a pet id, and PetManager does all of the handling.
    /// </summary>
    private static void PetStandbyPushCallBack(NetworkEventArgs e)
    {
        int PetId = int.Parse(e.fields[0]);
        PetManager.PetStandByPush(PetId);
    }

    /// <summary>
    /// Applies a refreshed pet to the active-pet state, then replaces the session list entry with
    /// the same DbID in place. The loop stops at the first match. If no entry matches, the list is
    /// left unchanged and nothing is appended, but the update event is still published.
    /// </summary>
    private static void UpdateCurrentSelectPetData(NetworkEventArgs e)
    {
        PetClientData petData = e.protoObj as PetClientData;
        if (petData != null && GameGlobal.Data.roleData != null)
        {
            PetManager.UpdateCurrentActionRolePetData(petData);
            if (GameGlobal.Data.CurrentSession.roleData.PetClientList != null)
            {
                List<PetClientData> tmpList = GameGlobal.Data.CurrentSession.roleData.PetClientList;
                for (int i = 0; i < tmpList.Count; i++)
                {
                    if (tmpList[i].DbID == petData.DbID)
                    {
                        GameGlobal.Data.CurrentSession.roleData.PetClientList[i] = petData;
                        break;
                    }
                }
            }
            LogicEvnetSystem.Publish(LogicEventName.EVE_UpdateRolePetData, LogicEventName.GROUP_UI, new object[0]);
        }
    }

    /// <summary>
    /// Creates the session pet list on first use, then appends the pet without checking for an
    /// existing DbID, so the same pet sent twice appears twice. PetManager's client list is
    /// refreshed before the UI event so that listeners read the new list.
    /// </summary>
    private static void UpdateRolePetListCallBack(NetworkEventArgs e)
    {
        PetClientData petData = e.protoObj as PetClientData;
        if (GameGlobal.Data.CurrentSession.roleData.PetClientList == null)
        {
            GameGlobal.Data.CurrentSession.roleData.PetClientList = new List<PetClientData>();
        }
        GameGlobal.Data.CurrentSession.roleData.PetClientList.Add(petData);
        PetManager.RefreshClientRolePetList();
        LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshPetList, LogicEventName.GROUP_UI, new object[0]);
    }

    /// <summary>
    /// Results 0 and 4 both take the update path, but only 0 shows the level-up hint, and only when
    /// PetManager has a current action pet. Results 1 and 2 append `e.ErrorMsg` to their hints, 3
    /// shows a max-level hint, and any other value does nothing.
    /// </summary>
    private static void UpdateRolePetCallBack(NetworkEventArgs e)
    {
        PetLevelUpResponse data = e.protoObj as PetLevelUpResponse;
        if (GameGlobal.Data.CurrentSession.roleData != null && data != null && data.PetData != null)
        {
            if (data.result == 0 || data.result == 4)
            {
                PetClientData petData = data.PetData;
                PetManager.UpdateCurrentActionRolePetData(petData);
                if (GameGlobal.Data.CurrentSession.roleData.PetClientList != null)
                {
                    List<PetClientData> tmpList = GameGlobal.Data.CurrentSession.roleData.PetClientList;
                    // -1 means no session entry matched; in that case the list is left unchanged
                    // rather than having the pet added.
                    int tmpIndex = -1;
                    for (int i = 0; i < tmpList.Count; i++)
                    {
                        if (tmpList[i].DbID == petData.DbID)
                        {
                            tmpIndex = i;
                            break;
                        }
                    }
                    if (tmpIndex >= 0)
                    {
                        GameGlobal.Data.CurrentSession.roleData.PetClientList[tmpIndex] = petData;
                    }
                }
                // Looks up the player's own summoned pet in the world by PetSelfID. When it
                // exists, its max HP is updated, and the HP-change event carries its character id
                // so the health display can redraw.
                TeldeRia.Client.GameObjects.NKCharacterInfo summon = WorldSystem.Instance.GetCharacterById(WorldSystem.Instance.PetSelfID);
                if (summon != null)
                {
                    summon.HpMAX = petData.MaxHP;
                    LogicEvnetSystem.Publish(LogicEventName.EvE_MonsetrHPChange, LogicEventName.GROUP_UI, new object[]
                    {
                        summon.Id
                    });
                }
                LogicEvnetSystem.Publish(LogicEventName.EVE_UpdateRolePetData, LogicEventName.GROUP_UI, new object[0]);
                if (data.result == 0 && PetManager.CurrentActionPet != null)
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("【{0}】成功升至{1}级"), GameGlobal.GetLang(petData.PetName), petData.Level));
                }
            }
            else if (data.result == 1)
            {
                HintMsgView.Hint(GameGlobal.GetLang("宠物经验不足，无法升级") + "!!!!" + e.ErrorMsg);
            }
            else if (data.result == 2)
            {
                HintMsgView.Hint(GameGlobal.GetLang("宠物活力不足,无法升级") + "!!!" + e.ErrorMsg);
            }
            else if (data.result == 3)
            {
                HintMsgView.Hint(GameGlobal.GetLang("宠物已到当前最高等级"));
            }
        }
    }

    private static void PetChooseCallBack(NetworkEventArgs e)
    {
        // The network-wait indicator is hidden before anything is parsed, so it is dismissed on
        // both the success and the failure paths.
        HintMsgView.HideNetWaiting();
        int code = int.Parse(e.fields[0]);
        int index = int.Parse(e.fields[1]);
        // The db id is parsed as a long, unlike the int ids used by the other handlers in this
        // file.
        long dbID = long.Parse(e.fields[2]);
        if (code == 0)
        {
            LogicEvnetSystem.Publish(LogicEventType.EVE_PetChoose, new object[]
			{
				code,
				index,
				dbID
			});
        }
        else
        {
            // Codes 1, 2 and 3 map to fixed texts, and any other code becomes "error:" plus the
            // number, for example "error:9". The text is only logged through GetLang and is never
            // shown to the player.
            string error = string.Empty;
            if (code != 1)
            {
                if (code != 2)
                {
                    if (code != 3)
                    {
                        error = "error:" + code;
                    }
                    else
                    {
                        error = "内部错误";
                    }
                }
                else
                {
                    error = "道具不足";
                }
            }
            else
            {
                error = "选择的id不对";
            }
            NKDebugTool.LogError(GameGlobal.GetLang(error));
        }
    }

    /// <summary>
    /// On success this stops auto pathing, opens the first-pet screen with the ticket from
    /// fields[1] and publishes the gain event with null arguments. It then sets GainPetTicks to -1
    /// before the system-open check and the first-pet guide check run.
    /// </summary>
    private static void GainPetCallBack(NetworkEventArgs e)
    {
        int code   = int.Parse(e.fields[0]);
        int ticket = int.Parse(e.fields[1]);
        if (code == 0)
        {
            WorldSystem.Instance.StopAutoFindRoad(true);
            UISystem.Push(new FirstPetContext(ticket), false);
            LogicEvnetSystem.Publish(LogicEventType.EVE_GainFirstPet, null);
            GameGlobal.Data.roleData.GainPetTicks = -1L;
            SystemOpenManager.Instance.CheckOpenSystem(-1, -1);
            UISystem.guideManager.CheckFirstPetGuide();
        }
        else
        {
            HintMsgView.Hint("error: " + code);
        }
    }

    /// <summary>
    /// fields[1] is read only when the result is 0, so a failure reply may carry a single field.
    /// The event uses literal name and group strings rather than LogicEventName constants.
    /// </summary>
    private static void SetQuickItem(NetworkEventArgs e)
    {
        int result = int.Parse(e.fields[0]);
        if (result == 0)
        {
            int itemID = int.Parse(e.fields[1]);
            LogicEvnetSystem.Publish("SetQuickCure", "MainUI_ChatBox", new object[]
			{
				itemID
			});
        }
        else
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("设置失败，请重试"), new object[0]));
        }
    }

    /// <summary>
    /// The payload is "roleId:goodsId", so role 1001 with goods 20 sends "1001:20".
    /// </summary>
    public static void SendQuickItemID(int roleId, int goodsId)
    {
        string sendTxt = string.Empty;
        sendTxt = string.Format("{0}:{1}", roleId, goodsId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendTxt, (int)TCPServerCmds.CMD_SPR_EQUIP_QUICKUSEDRUG));
    }

    /// <summary>
    /// Forwards two parsed ints from the reply to the quality update event in their original order.
    /// </summary>
    private static void PetQualityAllGrid(NetworkEventArgs e)
    {
        LogicEvnetSystem.Publish(LogicEventType.EVE_PetQualityUpdate, new object[]
		{
			int.Parse(e.fields[0]),
			int.Parse(e.fields[1])
		});
    }

    /// <summary>
    /// The HP-change event carries the parsed fields[1], which is the same value given as the
    /// second argument of UpdatePetLevel.
    /// </summary>
    private static void PetLevelUpAllGrid(NetworkEventArgs e)
    {
        WorldSystem.Instance.RolePetMgr.UpdatePetLevel(int.Parse(e.fields[0]), int.Parse(e.fields[1]));
        LogicEvnetSystem.Publish(LogicEventName.EvE_MonsetrHPChange, LogicEventName.GROUP_UI, new object[]
		{
			int.Parse(e.fields[1])
		});
    }

    /// <summary>
    /// The whole response object, including its result, is passed to the UI; a payload that is null
    /// or of another type is only logged.
    /// </summary>
    private static void PetSkillStudy(NetworkEventArgs e)
    {
        PetSkillLearnResponse data = e.protoObj as PetSkillLearnResponse;
        if (data != null)
        {
            NKDebugTool.LogError("GameNetworManager---->PetSkillStudy:网络数据正常 " + data.result);
            LogicEvnetSystem.Publish(LogicEventName.EVE_SkillStudy, LogicEventName.GROUP_UI, new object[]
            {
                data
            });
        }
        else
        {
            NKDebugTool.LogError("GameNetworManager---->PetSkillStudy:网络数据错误");
        }
    }

    /// <summary>
    /// Same pattern as PetSkillStudy: the response is forwarded whole, and a null cast is only
    /// logged.
    /// </summary>
    private static void PetSkillUpLevel(NetworkEventArgs e)
    {
        PetSkillUpLevResponse data = e.protoObj as PetSkillUpLevResponse;
        if (data != null)
        {
            NKDebugTool.LogError("GameNetworManager---->PetSkillUpLevel:网络数据正常 ");
            LogicEvnetSystem.Publish(LogicEventName.EVE_PetSkillUpLev, LogicEventName.GROUP_UI, new object[]
            {
                data
            });
        }
        else
        {
            NKDebugTool.LogError("GameNetworManager---->PetSkillUpLevel:网络数据错误");
        }
    }

    /// <summary>
    /// Same pattern again: the transfer response is forwarded whole, and a null cast is only
    /// logged.
    /// </summary>
    private static void PetSkillTransfer(NetworkEventArgs e)
    {
        PetSkillTransferResponse data = e.protoObj as PetSkillTransferResponse;
        if (data != null)
        {
            NKDebugTool.LogError("GameNetworManager---->PetSkillTransfer:网络数据正常 ");
            LogicEvnetSystem.Publish(LogicEventName.EVE_PetSkillTRANSFER, LogicEventName.GROUP_UI, new object[]
            {
                data
            });
        }
        else
        {
            NKDebugTool.LogError("GameNetworManager---->PetSkillTransfer:网络数据错误");
        }
    }

    /// <summary>
    /// Needs at least one field. TryParse is used so a non-numeric value is logged instead of
    /// throwing. Only fields[0] is read.
    /// </summary>
    private static void PetSkillLook(NetworkEventArgs e)
    {
        string[] tmpStrs = e.fields;
        if (tmpStrs.Length >= 1)
        {
            NKDebugTool.LogError("GameNetworManager---->PetSkillLook:网络数据正常 " + tmpStrs[0]);
            int tmpRes = -1;
            if (int.TryParse(tmpStrs[0], out tmpRes))
            {
                LogicEvnetSystem.Publish(LogicEventName.EVE_SkillLock, LogicEventName.GROUP_UI, new object[]
                {
                    tmpRes
                });
            }
            else
            {
                NKDebugTool.LogError("GameNetworManager---->PetSkillLook:网络正常返回，数据错误");
            }
        }
        else
        {
            NKDebugTool.LogError("GameNetworManager---->PetSkillLook:网络数据错误");
        }
    }

    /// <summary>
    /// Fills the template "{0}:{1}" with the pet db id and the skill id.
    /// </summary>
    public static void SendPetSkillStudy(int petDb, int skillID)
    {
        string sendTxt = string.Empty;
        sendTxt = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
        {
            petDb,
            skillID
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendTxt, (int)TCPServerCmds.CMD_SPR_PET_SKILL_LEARN));
    }

    /// <summary>
    /// Same payload shape as SendPetSkillStudy, sent under the skill level-up command.
    /// </summary>
    public static void SendPetSkillUpLevel(int petDb, int skillID)
    {
        string sendTxt = string.Empty;
        sendTxt = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
        {
            petDb,
            skillID
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendTxt, (int)TCPServerCmds.CMD_SPR_PET_SKILL_UPLEV));
    }

    /// <summary>
    /// Each selected skill adds ":id" to a suffix that follows the three-part header. With the
    /// placeholders filled, from 5, to 7, book 300 and skills [11, 12] give "5:7:300:11:12". An
    /// empty list sends only the header.
    /// </summary>
    public static void SendPetSkillTransfer(int fromPetDbID, int toPetDbID, int skillBookID, List<int> selectSkill)
    {
        string sendTxt2 = string.Empty;
        for (int i = 0; i < selectSkill.Count; i++)
        {
            sendTxt2 += ":";
            sendTxt2 += selectSkill[i].ToString();
        }
        string sendTxt = string.Empty;
        sendTxt = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}:{2}", new object[]
        {
            fromPetDbID,
            toPetDbID,
            skillBookID
        });
        sendTxt += sendTxt2;
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendTxt, (int)TCPServerCmds.CMD_SPR_PET_SKILL_TRANSFER));
    }

    /// <summary>
    /// A null skillIDs sends only the pet db id. Any other string, including an empty one, is
    /// appended after a colon exactly as given, so the caller controls the separators inside it.
    /// </summary>
    public static void SendPetSkillLook(int petDb, string skillIDs = null)
    {
        string sendTxt = string.Empty;
        if (skillIDs == null)
        {
            sendTxt = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}", new object[]
            {
                petDb
            });
        }
        else
        {
            sendTxt = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
            {
                petDb,
                skillIDs
            });
        }
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendTxt, (int)TCPServerCmds.CMD_SPR_PET_SKILL_LOCK));
    }

    /// <summary>
    /// Fills the template "{0}:{1}" with the pet db id and the tips text.
    /// </summary>
    public static void SendPetSkillPush(int petDb, string tips, PetClientData petClientData)
    {
        string sendTxt = string.Empty;
        sendTxt = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
        {
            petDb,
            tips
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendTxt, (int)TCPServerCmds.CMD_SPR_PET_COMPRE_SKILL));
    }

    /// <summary>
    /// `Convert.ToInt32` returns 0 for a null field and throws on non-numeric text. When the
    /// player's pet exists, its HP and its PetData.MaxHP are both set to 0. The relive cost is
    /// published as a float.
    /// </summary>
    private static void OnPetDie(NetworkEventArgs e)
    {
        int reliveMoney = Convert.ToInt32(e.fields[0]);
        string data = reliveMoney + "|" + GameGlobal.Data.roleData.PetDbID;
        TeldeRia.Client.GameObjects.PetsInfo pet = WorldSystem.Instance.PetSelf;
        if (pet != null)
        {
            pet.Hp = 0;
            if (pet.PetData == null)
            {
                UnityEngine.Debug.LogError("ondie error");
            }
            else
            {
                pet.PetData.MaxHP = 0;
            }
        }
        LogicEvnetSystem.Publish(LogicEventName.EVE_PetReliveCount, LogicEventName.GROUP_UI, new object[]
        {
            (float)reliveMoney
        });
    }

    /// <summary>
    /// Publishes only when `protoObj` really is a List&lt;GoodsData&gt;; any other payload is
    /// dropped silently.
    /// </summary>
    public static void CallBackRecycleAdd(NetworkEventArgs e)
    {
        List<GoodsData> goodsList = e.protoObj as List<GoodsData>;
        if (goodsList != null)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_AddGoodsInRecycle, LogicEventName.GROUP_UI, new object[]
            {
                goodsList
            });
        }
    }

    /// <summary>
    /// Here the list holds long goods db ids rather than GoodsData objects; a payload of another
    /// type publishes nothing.
    /// </summary>
    public static void CallBackRecycleDel(NetworkEventArgs e)
    {
        List<long> goodsList = e.protoObj as List<long>;
        if (goodsList != null)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_DelGoods2Recycle, LogicEventName.GROUP_UI, new object[]
            {
                goodsList
            });
        }
    }

    /// <summary>
    /// 0 is a success with no message. -1 to -4 each show a localized hint. Any other code is
    /// ignored.
    /// </summary>
    public static void CallBackRecycleBuy(NetworkEventArgs e)
    {
        switch (Convert.ToInt32(e.fields[0]))
        {
            case 0:
                break;
            case -1:
                HintMsgView.Hint(GameGlobal.GetLang("没有找到此物品"));
                break;
            case -2:
                HintMsgView.Hint(GameGlobal.GetLang("背包剩余空间不足"));
                break;
            case -3:
                HintMsgView.Hint(GameGlobal.GetLang("回收价格错误"));
                break;
            case -4:
                HintMsgView.Hint(GameGlobal.GetLang("金钱不足"));
                break;
        }
    }

    /// <summary>
    /// Like the other Request_ senders below, it does nothing when PlayGame is false, and it
    /// prefixes the payload with the session's RoleID, as in "RoleID:setAnswerId".
    /// </summary>
    public static void Request_SetGuildAnswer(int setAnswerId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string sendText = string.Empty;
        sendText = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
        {
            GameGlobal.Data.CurrentSession.RoleID,
            setAnswerId
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendText, (int)TCPServerCmds.CMD_SPR_SETGUIDANSWER));
    }

    /// <summary>
    /// Same guard and "RoleID:value" payload, sent under the guild answer command.
    /// </summary>
    public static void Request_AnswerGuildProblem(int setAnswerId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string sendText = string.Empty;
        sendText = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
        {
            GameGlobal.Data.CurrentSession.RoleID,
            setAnswerId
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendText, (int)TCPServerCmds.CMD_SPR_ANSWERGUID));
    }

    /// <summary>
    /// Same guard and payload shape, sent under the world answer-setting command.
    /// </summary>
    public static void Request_SetWorldAnswer(int setAnswerId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string sendText = string.Empty;
        sendText = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
        {
            GameGlobal.Data.CurrentSession.RoleID,
            setAnswerId
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendText, (int)TCPServerCmds.CMD_SPR_SETWORLDANSWER));
    }

    /// <summary>
    /// Same guard and payload shape, sent under the world answer command.
    /// </summary>
    public static void Request_AnswerWorldProblem(int setAnswerId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string sendText = string.Empty;
        sendText = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
        {
            GameGlobal.Data.CurrentSession.RoleID,
            setAnswerId
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendText, (int)TCPServerCmds.CMD_SPR_ANSWERWORLD));
    }

    /// <summary>
    /// The flag goes out as a plain int after the role id.
    /// </summary>
    public static void Request_SetIsAnswerWorld(int IsAnswer)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string sendText = string.Empty;
        sendText = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
        {
            GameGlobal.Data.CurrentSession.RoleID,
            IsAnswer
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendText, (int)TCPServerCmds.CMD_SPR_WORLDPUBANSWER));
    }

    /// <summary>
    /// The payload is only the role id, with no separator.
    /// </summary>
    public static void Request_GetMapLineData()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string sendText = string.Empty;
        sendText = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}", new object[]
        {
            GameGlobal.Data.CurrentSession.RoleID
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendText, (int)TCPServerCmds.CMD_SPR_MAP_LINE_DATA));
    }

    /// <summary>
    /// Same guard, with the line id after the role id.
    /// </summary>
    public static void Request_ChangeLine(int lineId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string sendText = string.Empty;
        sendText = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
        {
            GameGlobal.Data.CurrentSession.RoleID,
            lineId
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendText, (int)TCPServerCmds.CMD_SPR_CHANGE_LINE));
    }

    /// <summary>
    /// Same guard, with the fund id after the role id.
    /// </summary>
    public static void Request_BuyFund(int fundId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string sendText = string.Empty;
        sendText = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
        {
            GameGlobal.Data.CurrentSession.RoleID,
            fundId
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendText, (int)TCPServerCmds.CMD_SPR_BUY_FUND));
    }

    /// <summary>
    /// Same guard, with the fund prize id after the role id.
    /// </summary>
    public static void Request_GetFundPrize(int fundPrizeId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string sendText = string.Empty;
        sendText = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
        {
            GameGlobal.Data.CurrentSession.RoleID,
            fundPrizeId
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendText, (int)TCPServerCmds.CMD_SPR_GET_FUND_PRIZE));
    }

    /// <summary>
    /// Sends whether or not PlayGame is set, and the goods db id is a long.
    /// </summary>
    public static void Request_UseShanHeTu(long goodsDbID)
    {
        string sendText = string.Empty;
        sendText = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
        {
            GameGlobal.Data.CurrentSession.RoleID,
            goodsDbID
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendText, (int)TCPServerCmds.CMD_SPR_USESHANHETU));
    }

    /// <summary>
    /// The answer string is inserted verbatim, so a colon inside it adds another separator to the
    /// payload.
    /// </summary>
    public static void Request_RedAnswerSendAnswer(string rightAnswer)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string sendText = string.Empty;
        sendText = global::TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", new object[]
        {
            GameGlobal.Data.CurrentSession.RoleID,
            rightAnswer
        });
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sendText, (int)TCPServerCmds.CMD_SPR_REPLAY_REDANSWERQUESTION));
    }

    /// <summary>
    /// Serializes the object through DataHelper instead of building text, and sends without a
    /// PlayGame check.
    /// </summary>
    public static void Request_ExchangeQuestionRMB(QuestionMoneyData Data)
    {
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<QuestionMoneyData>(Data, tcpClient.OutPacketPool, (int)TCPServerCmds.CMD_SPR_EXCHANGE_QUESTION_RMB));
    }

    /// <summary>
    /// Sends the same QuestionMoneyData type as the RMB exchange; only the command differs.
    /// </summary>
    public static void Request_ExchangeQuestionDiamond(QuestionMoneyData Data)
    {
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<QuestionMoneyData>(Data, tcpClient.OutPacketPool, (int)TCPServerCmds.CMD_SPR_EXCHANGE_QUESTION_DIAMOND));
    }
}
