/*
 * Renders one chat message row and reacts to taps on it. SetContent picks either a compact system
 * line or a speech-bubble layout. It builds rich text with <a href=...> links for team invites,
 * freight help, goods tips, positions and gift claims, and mirrors the bubble for the local
 * player's own messages. Link taps come back through HandleHref, which parses the same prefixes
 * SetContent wrote; the gift link carries no data and relies on m_SoloAwardInfo set during
 * SetContent. Voice playback uses a shared ChatView timer and a "stopAllPlay" event so that only
 * one row animates at a time.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using ChatType = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType;
using YunvaIM;

public class ChatViewTextItem : MonoBehaviour
{
    /// <summary>
    /// Gift details parsed from a SoloAward message and read back when its claim link is tapped;
    /// every field starts at -1 or empty until SetContent fills it.
    /// </summary>
    public class SoloAwardInfo
    {
        public int GoodsID = -1;
        public long EndTime = -1L;
        public int Nums = -1;
        public int FromID = -1;
        public long GoodsDBID = -1L;
        public int DBUID = -1;
        public string FromName = string.Empty;
    }
    private bool iscanClick;

    /// <summary>
    /// Set only by the SoloAward branch of SetContent and reset to null at the start of every
    /// SetContent call, so it always belongs to the message currently shown; HandleHref reads it
    /// because the "SoloAward_" href carries no identifiers of its own.
    /// </summary>
    private ChatViewTextItem.SoloAwardInfo m_SoloAwardInfo;

    /// <summary>
    /// obj_nol (bubble layout) and obj_sys (system line) are alternatives; every path through
    /// SetContent activates exactly one of them.
    /// </summary>
    private GameObject obj_nol;
    private Image img_head;
    private Button btn_head;
    private Text txt_name;
    private Text txt_time;
    private LinkImageText txt_content;
    private Image img_channel;
    private Image img_channel_sys;
    private Text _Text_Channel;
    private Text _Text_ChannelSys;
    private GameObject obj_sys;
    private LinkImageText txt_sys;

    /// <summary>
    /// Layout pieces whose sizes, paddings and alignment SetContent rewrites to mirror the bubble
    /// between the local player's messages (right side) and everyone else's (left side).
    /// </summary>
    private RectTransform rectTr_blank;
    private Image img_textBg;
    private VerticalLayoutGroup vlg_headAndText;
    private VerticalLayoutGroup vlg_text;

    private Button btn_playvoice;
    private Text txt_duration;
    private Image img_othervoice;
    private Image img_selfvoice;
    private FrameAnimation fAnim_othervoice;
    private FrameAnimation fAnim_selfvoice;

    /// <summary>
    /// Picks one of two red-packet artworks. It is drawn as 1 or 2 (Range with int bounds excludes
    /// 3) the first time a RobRedPackets message is shown, then kept for every later message this
    /// reused row displays.
    /// </summary>
    private int randomValue;

    /// <summary>
    /// Address handed to the voice SDK; SetContent cuts it from the voice message text and
    /// playVoice plays it.
    /// </summary>
    private string voiceUrl = string.Empty;

    private Text redPack;

    /// <summary>
    /// Voice length in seconds parsed from the message, 0 for non-voice messages; playVoice sizes
    /// its stop timer from it and copies it into ChatView.curPlayVoice.
    /// </summary>
    public int itemVoiceLength;

    /// <summary>
    /// Message currently bound to the row; btnHeadCallback reads its sender, and ClearContent sets
    /// it back to null.
    /// </summary>
    public ChatTextItem chatTextItem;

    /// <summary>
    /// True from a successful start in playVoice until the next stopPlay; a tap while it is true
    /// stops playback instead of restarting it.
    /// </summary>
    private bool bPlaying;

    /// <summary>
    /// Resolves every child by its hierarchy path, so renaming or moving a child in the prefab
    /// makes Find return null and the GetComponent call fail. Listeners are registered once here;
    /// SetContent later removes and re-adds only the head button listener.
    /// </summary>
    private void Awake()
    {
        this.rectTr_blank = base.transform.Find("normalPart/contentPart/headPart/blank").GetComponent<RectTransform>();
        this.img_textBg = base.transform.Find("normalPart/contentPart/bg_text").GetComponent<Image>();
        this.vlg_headAndText = base.transform.Find("normalPart/contentPart").GetComponent<VerticalLayoutGroup>();
        this.vlg_text = base.transform.Find("normalPart/contentPart/bg_text").GetComponent<VerticalLayoutGroup>();
        
        this.obj_nol = base.transform.Find("normalPart").gameObject;
        this.btn_head = base.transform.Find("normalPart/btn_head").GetComponent<Button>();
        this.img_head = base.transform.Find("normalPart/btn_head/img_head").GetComponent<Image>();
        this.txt_content = base.transform.Find("normalPart/contentPart/bg_text/txt_content").GetComponent<LinkImageText>();
        this.txt_name = base.transform.Find("normalPart/contentPart/headPart/txt_name").GetComponent<Text>();
        this.txt_time = base.transform.Find("normalPart/contentPart/headPart/txt_time").GetComponent<Text>();
        this.img_channel = base.transform.Find("normalPart/contentPart/headPart/img_channel").GetComponent<Image>();
        this._Text_Channel = base.transform.Find("normalPart/contentPart/headPart/Text_Channel").GetComponent<Text>();
        this.redPack = base.transform.Find("normalPart/contentPart/bg_text/redPack").GetComponent<Text>();
        this._Text_ChannelSys = base.transform.Find("systemPart/Text_Channel").GetComponent<Text>();
       
        this.obj_sys = base.transform.Find("systemPart").gameObject;
        // Prefabs place the system text at two different depths; the direct child of systemPart is
        // tried first, and systemPart/Image is the fallback.
        Transform sysContent = base.transform.Find("systemPart/txt_content");
        if (sysContent == null)
        {
            sysContent = base.transform.Find("systemPart/Image/txt_content");
        }
        this.txt_sys = sysContent.GetComponent<LinkImageText>();
        this.img_channel_sys = base.transform.Find("systemPart/img_channel").GetComponent<Image>();
        this.btn_playvoice = base.transform.Find("normalPart/contentPart/bg_text/btn_playvoice").GetComponent<Button>();
        this.btn_playvoice.onClick.AddListener(new UnityEngine.Events.UnityAction(this.playVoice));
        this.txt_duration = base.transform.Find("normalPart/contentPart/bg_text/btn_playvoice/txt_duration").GetComponent<Text>();
        this.img_othervoice = base.transform.Find("normalPart/contentPart/bg_text/btn_playvoice/img_othervoice").GetComponent<Image>();
        this.img_selfvoice = base.transform.Find("normalPart/contentPart/bg_text/btn_playvoice/img_selfvoice").GetComponent<Image>();
        this.fAnim_othervoice = this.img_othervoice.GetComponent<FrameAnimation>();
        this.fAnim_selfvoice = this.img_selfvoice.GetComponent<FrameAnimation>();
        this.btn_head.onClick.AddListener(new UnityEngine.Events.UnityAction(this.btnHeadCallback));
        this.txt_content.onHrefClick.AddListener(new UnityEngine.Events.UnityAction<string>(this.HandleHref));
        this.txt_sys.onHrefClick.AddListener(new UnityEngine.Events.UnityAction<string>(this.HandleHref));
        // Every row subscribes to the same event; playVoice publishes it before starting, so all
        // other rows run stopPlay and only the tapped row keeps an animated icon.
        MonoEventManager.Subscribe(base.gameObject, "stopAllPlay", "ChatView", new LogicEvnetSystem.MyAction(this.stopPlay));
        // Channel names are shown as text while the channel images stay hidden; SetContent later
        // hides or scales these per message.
        this._Text_ChannelSys.gameObject.SetActive(true);
        this._Text_Channel.gameObject.SetActive(true);
        this.img_channel_sys.gameObject.SetActive(false);
        this.img_channel.gameObject.SetActive(false);
        // Localizes the static texts under this row once, before any message is bound.
        LanguagesManager.Instance.SetTextsInChildren(base.transform);
    }
    /// <summary>
    /// Dispatches a tapped link by the prefix of its href. The parts after the prefix are split on
    /// '_' and read with int.Parse, so a malformed number throws rather than being skipped. A tap
    /// on your own RoleInfo or SoloAward link, or an unknown prefix, falls through and does
    /// nothing.
    /// </summary>
    private void HandleHref(string data)
    {
        if (data.StartsWith("TeamID_"))
        {
            // "TeamID_" is 7 characters, so "TeamID_1024" yields 1024, the sender's role id that
            // SetContent put in the link, which is sent with the apply command.
            int teamId = int.Parse(data.Substring(7));
            TeamManager.SendCMD(TeamCmds.Apply, teamId, 0);
            return;
        }
        // Href form is "OpenFreight_<roleId>_<taskDbId>". For the local player's own task, local
        // freight state decides: no positive freight id shows a hint, otherwise the player's own
        // freight view opens. Another player's task is requested from the server by role id and
        // task id.
        if (data.StartsWith("OpenFreight_"))
        {
            string[] arr = data.Split(new char[]
            {
                '_'
            });
            int roleId = int.Parse(arr[1]);
            int dbId = int.Parse(arr[2]);
            if (GameGlobal.Data.roleData.RoleID == roleId)
            {
                if (GameGlobal.Data.freightTaskClientData.frightID <= 0)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("货运任务已完成"));
                }
                else
                {
                    UISystem.Push(new FreightTaskUIContent(FreightUIType.MyUIView), false);
                }
            }
            else
            {
                GameNetworkManager.FreightTaskUIInfoCmd(roleId, dbId);
            }
            return;
        }
        // "GoodsInfo_<goodsId>" opens an item tip built from the goods id alone, through a dummy
        // goods record.
        if (data.StartsWith("GoodsInfo_"))
        {
            string[] dataTempArr = data.Split(new char[]
            {
                '_'
            });
            int goodsID = int.Parse(dataTempArr[1]);
            GoodsData goodsData = GlobalMethod.GetDummyGoodsDataMu(goodsID, 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", 0L);
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsID);
            // Goods with category 25 or below get base properties filled from their config string
            // so the tip can show them, with regex groups 1 and 3 giving the property id and
            // value. A property id that repeats in that string makes Dictionary.Add throw.
            if (goodNode.Categoriy <= 25)
            {
                Dictionary<int, ProAgile> baseDic = new Dictionary<int, ProAgile>();
                foreach (Match x in BaseAttTip.propMinAndMax.Matches(goodNode.BaseEquipProps))
                {
                    ProAgile item = new ProAgile
                    {
                        ID = int.Parse(x.Groups[1].Value),
                        vale = int.Parse(x.Groups[3].Value),
                        effectID = int.Parse(x.Groups[3].Value),
                        skillID = 1
                    };
                    baseDic.Add(item.ID, item);
                }
                BaseProAgile newBaseProperty = new BaseProAgile();
                newBaseProperty.baseProperty = baseDic;
                goodsData.newBaseProperty = newBaseProperty;
                UISystem.Push(new TipsContext(new TipsData(goodsData, TipsSender.SysGifts)), false);
                return;
            }
            UISystem.Push(new TipsContext(new TipsData(goodsData, TipsSender.SysGifts)), false);
            return;
        }
        else if (data.StartsWith("RoleInfo_"))
        {
            // Only "RoleInfo_<roleId>" with exactly two parts is accepted; a tap on the local
            // player's own id is ignored, and any other id requests that role's info.
            string[] mTemp = data.Split(new char[]
            {
                '_'
            });
            if (mTemp.Length != 2)
            {
                HintMsgView.Hint(GameGlobal.GetLang("查看人物信息错误"));
                return;
            }
            int roleid1 = int.Parse(mTemp[1]);
            if (roleid1 != GameGlobal.Data.roleData.RoleID)
            {
                GameNetworkManager.Request_OtherRoleInfo(roleid1, 8);
            }
        }
        else
        {
            // The gift's sender tapping their own claim link gets nothing. Other players are
            // stopped if the gift's database id is already in GameGlobal.HasGotSoloReward, or if
            // EndTime is not later than the corrected local tick; otherwise the claim dialog
            // opens.
            if (data.StartsWith("SoloAward_"))
            {
                if (GameGlobal.Data.roleData.RoleID != this.m_SoloAwardInfo.FromID)
                {
                    if (GameGlobal.HasGotSoloReward.Contains(this.m_SoloAwardInfo.GoodsDBID))
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("您已领取该奖励！"));
                        return;
                    }
                    if (this.m_SoloAwardInfo.EndTime - GameGlobal.GetCorrectLocalTimeTick() <= 0L)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("该奖励已过期"));
                        return;
                    }
                    this.ShowGetSoloAwardConfirm(this.m_SoloAwardInfo);
                    return;
                }
            }
            else
            {
                // GoodsShow_ and PetsShow_ hrefs are passed whole, prefix included, to the network
                // manager.
                if (data.StartsWith("GoodsShow_"))
                {
                    GameNetworkManager.SpriteGetGoodsByDbID(data);
                    return;
                }
                if (data.StartsWith("PetsShow_"))
                {
                    GameNetworkManager.ShowPetsByDbID(data);
                    return;
                }
                // With no faction, a hint appears and the guild UI opens; while a map change is
                // pending nothing happens; inside the guild scene only a hint is shown. From
                // YiTiaoLong or NormalCopy scenes a confirm box comes first; from any other scene
                // the guild scene change is sent at once.
                if (data.StartsWith("EnterGuide_"))
                {
                    if (GameGlobal.Data.roleData.Faction <= 0)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("您还没有公会，赶紧加个公会吧"));
                        UISystem.Push(new GuildContext(), false);
                    }
                    else if (!GameGlobal.Data.WaitingForMapChange)
                    {
                        if (GameGlobal.GetMapSceneUIClass(-1) != SceneUIClasses.GuildSence)
                        {
                            if (GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.YiTiaoLong || GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.NormalCopy)
                            {
                                string[] btn = new string[]
                                {
                                    GameGlobal.GetLang("取消"),
                                    GameGlobal.GetLang("确定")
                                };
                                // The message box callback acts only on value 2; value 1 or
                                // anything else leaves the player where they are. As in the direct
                                // path, a follow state of 0,0 is sent before the scene change
                                // request when the player follows the team leader.
                                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("即将离开副本，是否继续"), btn, delegate(int i)
                                {
                                    switch (i)
                                    {
                                    case 1:
                                        break;
                                    case 2:
                                        if (TeamManager.IsFollowLeader())
                                        {
                                            TeamManager.NotifyServerFollowState(0, 0);
                                        }
                                        GameNetworkManager.S_GuildSenceChange(GameGlobal.Data.roleData.Faction, 1);
                                        break;
                                    default:
                                        break;
                                    }
                                }, "fuben", false, 30, 0, true, true, null, false);
                            }
                            else
                            {
                                if (TeamManager.IsFollowLeader())
                                {
                                    TeamManager.NotifyServerFollowState(0, 0);
                                }
                                GameNetworkManager.S_GuildSenceChange(GameGlobal.Data.roleData.Faction, 1);
                            }
                        }
                        else
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("已在目标场景中"));
                        }
                    }
                    return;
                }
                // "PositionInfo_<map>_<x>_<z>" must have exactly four parts. On the same map,
                // auto-pathing starts at once. From a drama copy or any copy map, a hint refuses
                // it. Otherwise the target counts as reachable only if it is the guild scene or
                // not a copy map, and the task then carries the player's faction as guildId.
                if (data.StartsWith("PositionInfo_"))
                {
                    string[] mStr = data.Split(new char[]
                    {
                        '_'
                    });
                    if (mStr.Length != 4)
                    {
                        NKDebugTool.LogError("目标玩家位置信息错误");
                        return;
                    }
                    int mapCode = int.Parse(mStr[1]);
                    SceneUIClasses mapSceneUIClass = GameGlobal.GetMapSceneUIClass(mapCode);
                    if (GameGlobal.Data.roleData.MapCode == mapCode)
                    {
                        TaskManager.TaskInfo taskInfo = new TaskManager.TaskInfo();
                        taskInfo.mapCode = int.Parse(mStr[1]);
                        // x and z must be whole numbers because int.Parse reads them;
                        // "PositionInfo_101_35_80" paths to (35, 0, 80) on map 101.
                        taskInfo.point = new Vector3(int.Parse(mStr[2]), 0f, int.Parse(mStr[3]));
                        taskInfo.autoFindRoldTargetName = GameGlobal.GetLang("自动寻路中...");
                        taskInfo.actionType = ExtActionTypes.EXTACTION_NONE;
                        TaskManager.AutoFindRoad(taskInfo, 2000);
                        return;
                    }
                    if (GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode) == SceneUIClasses.DramaCopy || ChangeMapMgr.Share.mapIsCopy())
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("副本中无法寻路到达"));
                        return;
                    }
                    if (mapSceneUIClass == SceneUIClasses.GuildSence || !ChangeMapMgr.Share.mapIsCopy(mapSceneUIClass))
                    {
                        TaskManager.TaskInfo taskInfo2 = new TaskManager.TaskInfo();
                        taskInfo2.mapCode = int.Parse(mStr[1]);
                        taskInfo2.point = new Vector3(int.Parse(mStr[2]), 0f, int.Parse(mStr[3]));
                        taskInfo2.autoFindRoldTargetName = GameGlobal.GetLang("自动寻路中...");
                        taskInfo2.actionType = ExtActionTypes.EXTACTION_NONE;
                        taskInfo2.guildId = GameGlobal.Data.roleData.Faction;
                        TaskManager.AutoFindRoad(taskInfo2, 2000);
                        return;
                    }
                    HintMsgView.Hint(GameGlobal.GetLang("该位置不可达"));
                }
            }
        }
    }
    /// <summary>
    /// Shows the gift item with a single claim button. The time text keeps a literal {0}
    /// placeholder and is handed to the item dialog together with EndTime. The callback ignores its
    /// index and captures the parameter rather than m_SoloAwardInfo, so rebinding the row while the
    /// dialog is open does not change what gets sent back.
    /// </summary>
    private void ShowGetSoloAwardConfirm(ChatViewTextItem.SoloAwardInfo soloAwardInfo)
    {
        string[] buttonNames = new string[]
        {
            GameGlobal.GetLang("领取")
        };
        List<ItemNeedData> list = new List<ItemNeedData>();
        ItemNeedData itemNeedData = new ItemNeedData();
        itemNeedData.DBID = soloAwardInfo.GoodsDBID;
        itemNeedData.GoodsID = soloAwardInfo.GoodsID;
        list.Add(itemNeedData);
        string message = GameGlobal.GetLang("好友") + soloAwardInfo.FromName + GameGlobal.GetLang("向您送来了") + "：";
        string timeMsg = GameGlobal.GetLang("剩余") + "{0}" + GameGlobal.GetLang("领取有效");
        HintMsgView.ShowItemInfoWithCount(list, GameGlobal.GetLang("收取礼物"), message, buttonNames, delegate(int i)
        {
            GameNetworkManager.ShowGiftBackCallBack(soloAwardInfo.FromID, soloAwardInfo.GoodsID, soloAwardInfo.DBUID, soloAwardInfo.GoodsDBID, soloAwardInfo.FromName);
        }, soloAwardInfo.EndTime, timeMsg, true);
    }
    /// <summary>
    /// Plays a UI sound, then requests a profile only for another real player: the local player's
    /// own id and the sender id -1 are skipped.
    /// </summary>
    private void btnHeadCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (this.chatTextItem.FromRoleID != GameGlobal.Data.roleData.RoleID && this.chatTextItem.FromRoleID != -1)
        {
            GameNetworkManager.Request_OtherRoleInfo(this.chatTextItem.FromRoleID, 8);
        }
    }
    /// <summary>
    /// Hiding or recycling a row stops its voice icon animation and clears the playing flag, so a
    /// reused row never starts in the playing state.
    /// </summary>
    private void OnDisable()
    {
        this.stopPlay();
        this.bPlaying = false;
    }
    /// <summary>
    /// Resets a row for reuse. Both texts are emptied, the text components take raycasts again and
    /// the bubble background stops taking them, undoing what the red packet cases in SetContent
    /// switch on. Object.Destroy takes effect at the end of the frame, so childCount stays fixed
    /// during the loop and every child is visited.
    /// </summary>
    public void ClearContent()
    {
        this.txt_content.text = string.Empty;
        this.txt_sys.text = string.Empty;
        this.txt_content.raycastTarget = true;
        this.txt_sys.raycastTarget = true;
        this.img_textBg.GetComponent<Image>().raycastTarget = false;
        for (int i = 0; i < this.txt_content.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(this.txt_content.transform.GetChild(i).gameObject);
        }
        this.chatTextItem = null;
        this.txt_content.GetComponent<LinkImageText>().ClearClickEventsList();
    }
    /// <summary>
    /// Binds a message and rebuilds the row, clearing playback and gift state from the previous
    /// message first. Outside the friend view, world, battle, jobless faction and sender -1
    /// messages become a system line. Senders whose job exceeds 100 get a system line with a
    /// coloured name. Everything else becomes a voice or text bubble, followed by name, time,
    /// channel, head and mirroring setup.
    /// </summary>
    public void SetContent(ChatTextItem cti, bool isFriendView = false)
    {
        this.stopPlay();
        this.bPlaying = false;
        this.chatTextItem = cti;
        this.m_SoloAwardInfo = null;
        // In the friend view even a world message takes the bubble path because the first clause
        // fails; outside it, any message with FromRoleID -1 is a system line whatever its channel.
        if (!isFriendView && (cti.ChatIndex == ChatTypeIndexes.World || cti.ChatIndex == ChatTypeIndexes.Battle || (cti.ChatIndex == ChatTypeIndexes.Faction && cti.FromRoleJOB == -1) || cti.FromRoleID == -1))
        {
            this.obj_nol.SetActive(false);
            this.obj_sys.SetActive(true);
            this.txt_sys.text = cti.TextMsg;
            this._Text_ChannelSys.text = GlobalMethod.GetChannelName(cti.ChatIndex, 0);
            this._Text_Channel.text = GlobalMethod.GetChannelName(cti.ChatIndex, 0);
            if (cti.ChatType == ChatType.FreightHelp)
            {
                // System freight help text is "goodsId|count|helperName|taskDbId" with an optional
                // fifth part that overrides the role id in the link; without it the sender's id is
                // used. The "OpenFreight_" and "GoodsInfo_" hrefs built here are the ones
                // HandleHref splits on '_', so both sides must change together.
                string[] sysData = cti.TextMsg.Split('|');
                int sysGoodsId = int.Parse(sysData[0]);
                int sysCount = int.Parse(sysData[1]);
                string sysHelperName = sysData[2];
                int sysTaskDbId = int.Parse(sysData[3]);
                string sysRoleId = cti.FromRoleID.ToString();
                if (sysData.Length > 4)
                {
                    sysRoleId = sysData[4];
                }
                GoodNode sysGoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(sysGoodsId);
                string sysTitle = sysGoodNode.Title;
                string sysFreightHref = "OpenFreight_" + sysRoleId + "_" + sysTaskDbId.ToString();
                string sysGoodsHref = "GoodsInfo_" + sysGoodsId.ToString();
                string sysFreightLink = string.Format("<a href={0}><color=#fba709>{1}</color></a>", sysFreightHref, GameGlobal.GetLang("[货运任务]"));
                string sysGoodsLink = string.Format("<a href={0}><color=#fba709>[{1}]</color></a>", sysGoodsHref, GameGlobal.GetLang(sysTitle));
                this.txt_sys.text = string.Format(GameGlobal.GetLang("出门靠朋友！{0}在{1}中求助{2}*{3}，急需大家伸出援助之手，帮其一臂之力!"), new object[]
                {
                    sysHelperName,
                    sysFreightLink,
                    sysGoodsLink,
                    sysCount
                });
            }
        }
        else
        {

            // Senders with a job above 100 are shown as a system line prefixed with their name;
            // the early return skips the bubble, head and mirroring setup.
            if (cti.FromRoleJOB > 100)
            {
                this.obj_nol.SetActive(false);
                this.obj_sys.SetActive(true);
                this.txt_sys.text = string.Format("<color=#4FFF85FF>[{0}]</color>{1}", cti.FromRoleName, cti.TextMsg);
                this._Text_ChannelSys.text = GlobalMethod.GetChannelName(cti.ChatIndex, 0);
                return;
            }
            this.obj_nol.SetActive(true);
            this.obj_sys.SetActive(false);
            this.txt_content.text = string.Empty;
            this.itemVoiceLength = 0;
            // Voice text is "<url>#length#<seconds>#translation#<text>", with full-width colons
            // normalised first. For "abc#length#5#translation#hi", lengthTagIndex is 3 and
            // translationTagIndex is 12. "#length#" is 8 characters, so the length is the one
            // character at 11, "5". "#translation#" is 13 characters, so the text starts at 25,
            // "hi". A missing tag gives -1 and Substring throws.
            if (cti.ChatType == ChatType.Voice)
            {
                this.btn_playvoice.gameObject.SetActive(true);
                string voiceMsg = GameGlobal.GetLang(cti.TextMsg);
                voiceMsg = voiceMsg.Replace("：", ":");
                int lengthTagIndex = voiceMsg.IndexOf("#length#");
                int translationTagIndex = voiceMsg.IndexOf("#translation#");
                this.voiceUrl = voiceMsg.Substring(0, lengthTagIndex);
                int voiceLength = int.Parse(voiceMsg.Substring(lengthTagIndex + 8, translationTagIndex - lengthTagIndex - 8));
                this.itemVoiceLength = voiceLength;
                this.txt_duration.text = voiceLength.ToString() + "''";
                string emojiFormatText = voiceMsg.Substring(translationTagIndex + 13);
                emojiFormatText = GameChatLogic.GetEmojiFormatText(emojiFormatText, false);
                // Trailing ASCII commas and then full-width commas are trimmed from the
                // transcribed text.
                emojiFormatText = emojiFormatText.TrimEnd(new char[]
                {
                    ','
                });
                emojiFormatText = emojiFormatText.TrimEnd(new char[]
                {
                    '，'
                });
                // The blank first lines make the transcription start two lines down, below the
                // play button that sits inside the bubble.
                this.txt_content.text = "               \n\n";
                this.txt_content.text += emojiFormatText;
                this.txt_content.gameObject.SetActive(true);
                // The play button moves to x = -6 for the local player's messages and to x = 6 for
                // others, keeping y and z, and the matching self or other icon is shown.
                Vector3 localPosition = this.btn_playvoice.transform.localPosition;
                if (cti.FromRoleID == GameGlobal.Data.RoleID)
                {
                    this.btn_playvoice.transform.localPosition = new Vector3(-6f, localPosition.y, localPosition.z);
                    this.img_selfvoice.gameObject.SetActive(true);
                    this.img_othervoice.gameObject.SetActive(false);
                }
                else
                {
                    this.btn_playvoice.transform.localPosition = new Vector3(6f, localPosition.y, localPosition.z);
                    this.img_selfvoice.gameObject.SetActive(false);
                    this.img_othervoice.gameObject.SetActive(true);
                }
                this.redPack.gameObject.SetActive(false);
            }
            else
            {
                this.redPack.gameObject.SetActive(false);
                this.btn_playvoice.gameObject.SetActive(false);
                if (cti.ChatIndex == ChatTypeIndexes.Private && cti.FromRoleID == GameGlobal.Data.RoleID)
                {
                    this.txt_content.text += string.Format(GameGlobal.GetLang("对 {0}:"), cti.ToRoleName);
                }
                // The text is converted to emoji markup first; each ChatType case below then
                // rewrites emojiFormatText, and other types keep it unchanged.
                string emojiFormatText = GameChatLogic.GetEmojiFormatText(cti.TextMsg, false);
                switch (cti.ChatType)
                {
                // Both red packet types append a tap hint and make the whole bubble background the
                // click target, with the text taking no raycasts so taps reach the background. The
                // channel passed on is 1 for world and 2 otherwise.
                case ChatType.RobRedCommandPackets:
                    emojiFormatText = string.Format("{0}\n      <color=#f77676>{1}</color>", emojiFormatText, GameGlobal.GetLang("[点击抢口令红包]"));
                    EventTriggerListener.Get(this.img_textBg.gameObject, null).onClick = delegate(GameObject o)
                    {
                        this.OnRedPacketOnClick((cti.ChatIndex != ChatTypeIndexes.World) ? 2 : 1);
                    };
                    this.img_textBg.GetComponent<Image>().raycastTarget = true;
                    this.img_textBg.transform.Find("txt_content").GetComponent<Text>().raycastTarget = false;
                    break;
                case ChatType.RedPackets:
                    emojiFormatText = string.Format("{0}\n      <color=#f77676>{1}</color>", emojiFormatText, GameGlobal.GetLang("[点击抢红包]"));
                    EventTriggerListener.Get(this.img_textBg.gameObject, null).onClick = delegate(GameObject o)
                    {
                        this.OnRedPacketOnClick((cti.ChatIndex != ChatTypeIndexes.World) ? 2 : 1);
                    };
                    this.img_textBg.GetComponent<Image>().raycastTarget = true;
                    this.img_textBg.transform.Find("txt_content").GetComponent<Text>().raycastTarget = false;
                    break;
                // Grab-packet messages show a packet image quad plus the separate redPack label,
                // which becomes the click target; the background takes no raycasts and the text
                // takes them again.
                case ChatType.RobRedPackets:
                    if (this.randomValue == 0)
                    {
                        this.randomValue = UnityEngine.Random.Range(1, 3);
                    }
                    string tt = "<quad name=emoji-redpack" + this.randomValue + "_1 size=128/>";
                    string value = string.Format(GameGlobal.GetLang("来自[<color=#f77676>{0}</color>]的红包"), cti.ToRoleName);
                    emojiFormatText = string.Format("{0}\n          {1}", emojiFormatText, tt);
                    EventTriggerListener.Get(this.redPack.gameObject, null).onClick = delegate(GameObject o)
                    {
                        this.OnRedPacketOnClick((cti.ChatIndex != ChatTypeIndexes.World) ? 2 : 1);
                    };
                    this.redPack.gameObject.SetActive(true);
                    this.redPack.text = value;
                    this.img_textBg.GetComponent<Image>().raycastTarget = false;
                    this.img_textBg.transform.Find("txt_content").GetComponent<Text>().raycastTarget = true;
                    break;
                // From other players, text that matches the filter list is cut at the first
                // full-width colon before the apply link is appended. The link uses the sender's
                // role id, which HandleHref parses after "TeamID_".
                case ChatType.TeamCallPlayer:
                    if (cti.FromRoleID != GameGlobal.Data.RoleID && GlobalMethod.IncludeReplaceFilterFileds(emojiFormatText))
                    {
                        emojiFormatText = emojiFormatText.Split(new char[]
                        {
                            '：'
                        })[0];
                    }
                    string teamLink = "TeamID_" + cti.FromRoleID.ToString();
                    emojiFormatText += string.Format("<a href={0}><color=#fba709>{1}</color></a>", teamLink, GameGlobal.GetLang("[申请入队]"));
                    break;
                // Body is "name|mapId|x|z"; any other part count logs an error and leaves the text
                // unchanged. The map name comes from the setting table and stays empty for an
                // unknown id. The "PositionInfo_" link lets HandleHref path to the spot.
                case ChatType.PositionInfo:
                {
                    string[] infoStr = emojiFormatText.Split('|');
                    if (infoStr.Length != 4)
                    {
                        NKDebugTool.LogError("目标玩家位置信息错误");
                        break;
                    }
                    string positionLink = "PositionInfo_" + infoStr[1] + "_" + infoStr[2] + "_" + infoStr[3];
                    int mapId = int.Parse(infoStr[1]);
                    SettingNode settingNode;
                    string mapName = string.Empty;
                    if (DataTableManager.Get<ConfigSetting>().mapNodeDic.TryGetValue(mapId, out settingNode))
                    {
                        mapName = GameGlobal.GetLang(settingNode.Name);
                    }
                    string positionLabel = GameGlobal.GetLang("当前位置");
                    emojiFormatText = string.Format("<color=#F77676FF>{0}</color>{1}：{2}<a href={3}><color=#fba709>[{4},{5}]</color></a>", new object[]
                    {
                        infoStr[0],
                        positionLabel,
                        mapName,
                        positionLink,
                        infoStr[2],
                        infoStr[3]
                    });
                    break;
                }
                // Same freight help sentence as the system line above, but here the link always
                // carries the sender's role id.
                case ChatType.FreightHelp:
                {
                    string[] data = emojiFormatText.Split('|');
                    int goodsId = int.Parse(data[0]);
                    int goodsCount = int.Parse(data[1]);
                    string askerName = data[2];
                    int freightId = int.Parse(data[3]);
                    GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsId);
                    string title = goodNode.Title;
                    string freightLink = "OpenFreight_" + cti.FromRoleID.ToString() + "_" + freightId.ToString();
                    string goodsLink = "GoodsInfo_" + goodsId.ToString();
                    string freightTaskLink = string.Format("<a href={0}><color=#fba709>{1}</color></a>", freightLink, GameGlobal.GetLang("[货运任务]"));
                    string goodsTitleLink = string.Format("<a href={0}><color=#fba709>[{1}]</color></a>", goodsLink, GameGlobal.GetLang(title));
                    emojiFormatText = string.Format(GameGlobal.GetLang("出门靠朋友！{0}在{1}中求助{2}*{3}，急需大家伸出援助之手，帮其一臂之力!"), new object[]
                    {
                        askerName,
                        freightTaskLink,
                        goodsTitleLink,
                        goodsCount
                    });
                    break;
                }
                // The body is split on '|': part 0 is the display text, 1 the goods id, 2 the
                // goods database id, 3 the count, 4 the DBUID and 8 the expiry tick, so at least
                // nine parts are needed. The href is only "SoloAward_"; the claim data stays in
                // m_SoloAwardInfo for HandleHref.
                case ChatType.SoloAward:
                {
                    this.m_SoloAwardInfo = new ChatViewTextItem.SoloAwardInfo();
                    string[] infoStr = emojiFormatText.Split('|');
                    string awardText = infoStr[0];
                    if (cti.FromRoleID != GameGlobal.Data.RoleID && GlobalMethod.IncludeReplaceFilterFileds(awardText))
                    {
                        awardText = awardText.Split(new char[]
                        {
                            '：'
                        })[0];
                    }
                    this.m_SoloAwardInfo.FromName = cti.FromRoleName;
                    this.m_SoloAwardInfo.FromID = cti.FromRoleID;
                    this.m_SoloAwardInfo.GoodsID = int.Parse(infoStr[1]);
                    this.m_SoloAwardInfo.Nums = int.Parse(infoStr[3]);
                    this.m_SoloAwardInfo.GoodsDBID = long.Parse(infoStr[2]);
                    this.m_SoloAwardInfo.EndTime = long.Parse(infoStr[8]);
                    this.m_SoloAwardInfo.DBUID = int.Parse(infoStr[4]);
                    emojiFormatText = string.Format("{0}<a href={1}><color=green>{2}</color></a>", GameGlobal.GetLang(awardText), "SoloAward_", GameGlobal.GetLang("[点击领取]"));
                    break;
                }
                }
                // "PositionShow_" text split on '_' needs seven parts: part 2 is the map id, parts
                // 4 and 5 are coordinates divided by 1000, and part 1 follows a localized label.
                // The division is on integers, so 12345 becomes 12. Copy maps show (map, x, z);
                // other maps also add the labelled part 1.
                if (emojiFormatText.StartsWith("PositionShow_"))
                {
                    string[] posData = emojiFormatText.Split('_');
                    if (posData.Length == 7)
                    {
                        float dx = Convert.ToInt32(posData[4]) / 1000;
                        float dz = Convert.ToInt32(posData[5]) / 1000;
                        string positionLink = "PositionInfo_" + posData[2] + "_" + dx.ToString() + "_" + dz.ToString();
                        int mapId = int.Parse(posData[2]);
                        SettingNode settingNode;
                        string mapName = string.Empty;
                        if (DataTableManager.Get<ConfigSetting>().mapNodeDic.TryGetValue(mapId, out settingNode))
                        {
                            mapName = GameGlobal.GetLang(settingNode.Name);
                        }
                        SceneUIClasses mapSceneUIClass = GameGlobal.GetMapSceneUIClass(mapId);
                        if (ChangeMapMgr.Share.mapIsCopy(mapSceneUIClass))
                        {
                            emojiFormatText = string.Format("<a href={0}><color=#00A51B>[({1},{2},{3})]</color></a>", new object[]
                            {
                                positionLink,
                                mapName,
                                dx.ToString(),
                                dz.ToString(),
                            });
                        }
                        else
                        {
                            emojiFormatText = string.Format("<a href={0}><color=#00A51B>[({1},{2},{3},{4})]</color></a>", new object[]
                            {
                                positionLink,
                                mapName,
                                dx.ToString(),
                                dz.ToString(),
                                GameGlobal.GetLang("分线") + posData[1]
                            });
                        }

                    }
                }
                this.txt_content.gameObject.SetActive(true);
                // Shared goods text gets its item name localized. The second piece after splitting
                // on ASCII brackets (or full-width ones if fewer than two pieces come out) is
                // looked up, with any "+" suffix dropped. "x GoodsShow_1 [Sword+5] y" gives three
                // pieces; "Sword+5" becomes "Sword", and every "Sword" is replaced by its
                // translation. A match at index 0 is not counted.
                int oldIndex = emojiFormatText.IndexOf("GoodsShow_", StringComparison.OrdinalIgnoreCase);
                if (oldIndex > 0)
                {
                    string[] mTemp = emojiFormatText.Split(new string[]
                    {
                        "[",
                        "]"
                    }, StringSplitOptions.RemoveEmptyEntries);
                    if (mTemp.Length < 2)
                    {
                        mTemp = emojiFormatText.Split(new string[]
                        {
                            "【",
                            "】"
                        }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    if (mTemp.Length > 2)
                    {
                        string type = mTemp[1];
                        if (type.IndexOf("+", StringComparison.OrdinalIgnoreCase) > 0)
                        {
                            mTemp = type.Split(new char[]
                            {
                                '+'
                            });
                            type = mTemp[0];
                        }
                        string translatedName = GameGlobal.GetLang(type);
                        emojiFormatText = emojiFormatText.Replace(type, translatedName);
                    }
                }
                else if (emojiFormatText.IndexOf("PetsShow_", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    // Pet shares follow the same bracket rule, without the "+" trimming.
                    string[] mTemp = emojiFormatText.Split(new string[]
                    {
                        "[",
                        "]"
                    }, StringSplitOptions.RemoveEmptyEntries);
                    if (mTemp.Length < 2)
                    {
                        mTemp = emojiFormatText.Split(new string[]
                        {
                            "【",
                            "】"
                        }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    if (mTemp.Length > 2)
                    {
                        string petName = mTemp[1];
                        string translatedName = GameGlobal.GetLang(petName);
                        emojiFormatText = emojiFormatText.Replace(petName, translatedName);
                    }
                }
                this.txt_content.text = emojiFormatText;
            }
            if (!isFriendView)
            {
                this.txt_name.gameObject.SetActive(true);
                // The name shows the sender's level as a coloured suffix; the friend view hides
                // the name entirely.
                this.txt_name.text = string.Format("{0}  <color=#f4c552>lv.{1}</color>", cti.FromRoleName, cti.FromRoleLevel);
            }
            else
            {
                this.txt_name.gameObject.SetActive(false);
            }
            if (!isFriendView)
            {
                // 864000000000 ticks is one day (10,000,000 ticks per second × 86,400 s). Older
                // messages show a localized one-day label and newer ones show hour and minute,
                // both compared against local time.
                if (cti.Ticks < DateTime.Now.Ticks - 864000000000L)
                {
                    this.txt_time.text = GameGlobal.GetLang("一天前");
                }
                else
                {
                    this.txt_time.text = new DateTime(cti.Ticks).ToString("HH:mm");
                }
            }
            else
            {
                this.txt_time.text = new DateTime(cti.Ticks).ToString("yyyy-MM-dd HH:mm");
            }
            this._Text_Channel.text = GlobalMethod.GetChannelName(cti.ChatIndex, 0);
            // Private chats hide the channel image and text by scaling them to zero rather than
            // deactivating them; other channels restore scale one.
            if (cti.ChatIndex == ChatTypeIndexes.Private)
            {
                this.img_channel.transform.localScale = Vector3.zero;
                this._Text_Channel.transform.localScale = Vector3.zero;
            }
            else
            {
                this._Text_Channel.transform.localScale = Vector3.one;
                this.img_channel.transform.localScale = Vector3.one;
            }
            // The head sprite comes from job and sex; a sender job of -1 then replaces it with a
            // 64×64 system icon.
            GlobalMethod.GetRoleHead(this.img_head.gameObject, cti.FromRoleJOB, cti.RoleSex);
            if (cti.FromRoleJOB == -1)
            {
                this.img_head.rectTransform.sizeDelta = new Vector2(64f, 64f);
                spriteLoaderExt.LoadSprite(this.img_head, "friend", "system", false, null, false);
            }
            // RedPackRMB rows drop every head listener, so the head does nothing when tapped.
            // Other rows remove and then add btnHeadCallback. This restores it after a RedPackRMB
            // message, and because delegates for the same target and method compare equal, it is
            // never registered twice.
            if (cti.ChatIndex == ChatTypeIndexes.RedPackRMB)
            {
                this.txt_name.text = string.Format("{0}", cti.FromRoleName);
                this.btn_head.onClick.RemoveAllListeners();
            }
            else
            {
                this.btn_head.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.btnHeadCallback));
                this.btn_head.onClick.AddListener(new UnityEngine.Events.UnityAction(this.btnHeadCallback));
            }
            // Both packet side images are hidden first, and only the one for the current side is
            // turned on below; the Find checks allow prefabs without them.
            if (null != base.transform.Find("normalPart/contentPart/bg_text/LeftPack"))
            {
                base.transform.Find("normalPart/contentPart/bg_text/LeftPack").gameObject.SetActive(false);
            }
            if (null != base.transform.Find("normalPart/contentPart/bg_text/RightPack"))
            {
                base.transform.Find("normalPart/contentPart/bg_text/RightPack").gameObject.SetActive(false);
            }
            // For the local player's own message, the head moves to the right end, the name,
            // channel and (outside the friend view) time are hidden, the bubble aligns right with
            // its own background, and red packets are decorated on the left. The return keeps the
            // other-player layout below from running.
            if (cti.FromRoleID == GameGlobal.Data.RoleID)
            {
                this.btn_head.transform.SetAsLastSibling();
                this.txt_name.gameObject.SetActive(false);
                if (!isFriendView)
                {
                    this.txt_time.gameObject.SetActive(false);
                }
                else
                {
                    this.txt_time.gameObject.SetActive(true);
                    this.txt_time.GetComponent<RectTransform>().sizeDelta = new Vector2(310f, 26f);
                }
                this.img_channel.gameObject.SetActive(false);
                this._Text_Channel.gameObject.SetActive(false);
                this.rectTr_blank.sizeDelta = new Vector2(12f, 10f);
                string filename = (cti.ChatType != ChatType.RedPackets && cti.ChatType != ChatType.RobRedCommandPackets) ? "Nhaoyou_list_2" : "liaotian_hongbao2";
                spriteLoaderExt.LoadSprite(this.img_textBg, "chat", filename, true, null, false);
                if (cti.ChatType == ChatType.RedPackets || cti.ChatType == ChatType.RobRedCommandPackets)
                {
                    Transform leftPack = base.transform.Find("normalPart/contentPart/bg_text/LeftPack");
                    leftPack.gameObject.SetActive(true);
                    base.transform.Find("normalPart/contentPart/bg_text/RightPack").gameObject.SetActive(false);
                    // Red packets reserve 43 on the outer layout's left and 40 inside the bubble
                    // for the pack image; the bubble's right padding is 22 in every own-message
                    // case.
                    this.vlg_headAndText.padding.left = 43;
                    this.vlg_headAndText.padding.right = 0;
                    this.vlg_text.padding.left = 40;
                    if (cti.ChatType == ChatType.RedPackets)
                    {
                        spriteLoaderExt.LoadSprite(leftPack.GetComponent<Image>(), "chat", "NRedPack", true, null, false);
                    }
                    else
                    {
                        spriteLoaderExt.LoadSprite(leftPack.GetComponent<Image>(), "chat", "NRedPack_kouling", true, null, false);
                    }
                }
                else
                {
                    this.vlg_text.padding.left = 8;
                }
                this.vlg_headAndText.childAlignment = TextAnchor.UpperRight;
                this.vlg_text.padding.right = 22;
                return;
            }
            // For everyone else's message, the layout mirrors the block above: head first, left
            // alignment, RightPack decoration with 43 and 40 reserved on the right, and 22 on the
            // bubble's left.
            this.btn_head.transform.SetAsFirstSibling();
            if (!isFriendView)
            {
                this.txt_name.gameObject.SetActive(true);
            }
            else
            {
                this.txt_name.gameObject.SetActive(false);
            }
            this.txt_time.gameObject.SetActive(true);
            if (isFriendView)
            {
                this.txt_time.GetComponent<RectTransform>().sizeDelta = new Vector2(310f, 26f);
            }
            this._Text_Channel.gameObject.SetActive(cti.ChatIndex != ChatTypeIndexes.RedPackRMB);
            this.rectTr_blank.sizeDelta = new Vector2(12f, 22f);
            string filename2 = (cti.ChatType != ChatType.RedPackets && cti.ChatType != ChatType.RobRedCommandPackets) ? "Nhaoyou_list_1" : "liaotian_hongbao";
            spriteLoaderExt.LoadSprite(this.img_textBg, "chat", filename2, true, null, false);
            if (cti.ChatType == ChatType.RedPackets || cti.ChatType == ChatType.RobRedCommandPackets)
            {
                Transform rightPack = base.transform.Find("normalPart/contentPart/bg_text/RightPack");
                base.transform.Find("normalPart/contentPart/bg_text/LeftPack").gameObject.SetActive(false);
                rightPack.gameObject.SetActive(true);
                this.vlg_headAndText.padding.left = 0;
                this.vlg_headAndText.padding.right = 43;
                this.vlg_text.padding.right = 40;
                if (cti.ChatType == ChatType.RedPackets)
                {
                    spriteLoaderExt.LoadSprite(rightPack.GetComponent<Image>(), "chat", "NRedPack", true, null, false);
                }
                else
                {
                    spriteLoaderExt.LoadSprite(rightPack.GetComponent<Image>(), "chat", "NRedPack_kouling", true, null, false);
                }
            }
            else
            {
                this.vlg_text.padding.right = 8;
            }
            this.vlg_headAndText.childAlignment = TextAnchor.UpperLeft;
            this.vlg_text.padding.left = 22;
        }
    }
    /// <summary>
    /// mt is 1 for the world channel and 2 otherwise, as chosen in SetContent.
    /// </summary>
    private void OnRedPacketOnClick(int mt)
    {
        UISystem.Push(new RedPacketContext(mt), false);
    }

    /// <summary>
    /// Toggles playback for this row. It gives up without the record-audio permission on Android,
    /// without any microphone device, or without Unity's microphone authorization. The SDK's
    /// current playback is stopped first in every remaining case, and a tap while playing only
    /// stops. Otherwise other rows are stopped through "stopAllPlay", ChatView.SetMusicAndAudio is
    /// called, and the shared timer ends the play state later.
    /// </summary>
    private void playVoice()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!AndroidPermissionMgr.CheckPermissionAndAsk("android.permission.RECORD_AUDIO"))
            {
                return;
            }
        }
        string[] devices = Microphone.devices;
        if (devices == null || devices.Length == 0)
        {
            return;
        }
        if (!Application.HasUserAuthorization(UserAuthorization.Microphone))
        {
            return;
        }
        YunVaImSDK.instance.RecordStopPlayRequest();
        if (this.bPlaying)
        {
            HintMsgView.Hint(GameGlobal.GetLang("停止播放语音"));
            ChatView.isInPlayRecord = false;
            this.stopPlay();
            ChatView.ResetMusicAndAudio();
            return;
        }
        LogicEvnetSystem.Publish("stopAllPlay", "ChatView", new object[0]);
        ChatView.SetMusicAndAudio();
        this.fAnim_othervoice.enabled = true;
        this.fAnim_selfvoice.enabled = true;
        this.bPlaying = true;
        ChatView.curPlayVoice = this.itemVoiceLength;
        HintMsgView.Hint(GameGlobal.GetLang("开始播放语音"));
        // ChatView.timer2 is static and shared by all rows, so the previous row's timer is
        // disposed and only the newest playback's end is scheduled. An itemVoiceLength of 5 gives
        // a 6 second interval, after which flags, animation and audio are reset.
        if (ChatView.timer2 != null)
        {
            ChatView.timer2.Dispose();
        }
        ChatView.timer2 = new NKTimer("StartPlayVoiceRequest");
        ChatView.timer2.Interval = TimeSpan.FromSeconds((double)(itemVoiceLength + 1f));
        ChatView.timer2.Tick = delegate(object sender, EventArgs args)
        {
            ChatView.isInPlayRecord = false;
            this.bPlaying = false;
            this.stopPlay();
            ChatView.ResetMusicAndAudio();
            ChatView.timer2.Dispose();
            ChatView.timer2 = null;
        };
        ChatView.timer2.Start();
        ChatView.isInPlayRecord = true;
        // The SDK callback only reports success or failure with a hint; the play state is ended by
        // the timer, not by this callback.
        YunVaImSDK.instance.RecordStartPlayRequest(string.Empty, this.voiceUrl, string.Empty, delegate(ImRecordFinishPlayResp data2)
        {
            if (data2.result == 0u)
            {
                NKDebugTool.Log("tyctyc play success");
            }
            else
            {
                NKDebugTool.Log("tyctyc play fail");
                HintMsgView.Hint(GameGlobal.GetLang("语音播放失败"));
            }
        });
    }
    /// <summary>
    /// Returns this row to its idle voice icon: the flag is cleared, both frame animations are
    /// disabled and both icons get the same still sprite. The null checks let it run from
    /// OnDisable, SetContent or the stop event even when those components or the loader are absent.
    /// </summary>
    private void stopPlay()
    {
        this.bPlaying = false;
        if (null != this.fAnim_othervoice)
        {
            this.fAnim_othervoice.enabled = false;
        }
        if (null != this.fAnim_selfvoice)
        {
            this.fAnim_selfvoice.enabled = false;
        }
        if (MeltaZoLoadAysnMgr.Instance != null)
        {
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(this.img_othervoice, "chat", "Nliaotian_dian3", false, false);
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(this.img_selfvoice, "chat", "Nliaotian_dian3", false, false);
        }
    }
}
