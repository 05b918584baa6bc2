/*
 * A Unity chat window that shows per-channel message lists and sends text, voice, item, pet and
 * position messages. Awake binds every widget by hierarchy path and wires the listeners. Channel
 * tabs go through SetChannel into RefreshChat and RefreshChatAndriod, which pool one row
 * GameObject per message and cache the rows per channel, so switching channels hides rows instead
 * of destroying them. Sending goes through sendMsg, which checks level, guild, team and cooldown
 * before calling GameNetworkManager.SendChat. Voice uses the YunVa SDK: pressing starts recording
 * and mutes game audio, and the upload callback feeds the file URL back into sendMsg. Static
 * fields (cooldown ticks, input history, recording flags, quiz data) are shared by every opening
 * of the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRia.Util;
using TeldeRia;
using YunvaIM;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Client.Scene;
using DG.Tweening;
using TeldeRia.Client.Kernel;

public class ChatView : UIFramework.BaseView
{
    #region 频道切换
    /// <summary>
    /// Read only in Awake. When it is true the voice button is hidden, so it has to be set before
    /// the view is created to have any effect.
    /// </summary>
    public static bool closeYuyinBtn = false;

    /// <summary>
    /// Index into toggles (0..6) of the last channel tab handled by SetChannel. It is static, so
    /// OnEnter reselects the same tab the next time the view opens.
    /// </summary>
    public static int LastChannelIndex = 0;
    #endregion

    #region 聊天限制时间
    /// <summary>
    /// Time of the last accepted send on the current-map channel, as GetCorrectLocalTime()/1000.
    /// sendMsg, CanSendVoice and OnClicPos compare it with worldCurrentInterval. Zero means no send
    /// has been recorded, so the first check passes.
    /// </summary>
    private static long lastCurrentTick = 0L;
    /// <summary>
    /// The same timestamp for the world channel. It uses the same interval as the map channel but
    /// is tracked separately, so sending on one channel does not delay the other.
    /// </summary>
    public static long lastWorldTick = 0;

    /// <summary>
    /// With both stamps at 0, now minus stamp is far larger than worldCurrentInterval, so the next
    /// send on either channel passes the cooldown at once.
    /// </summary>
    public static void ResetSendCD()
    {
        lastCurrentTick = 0;
        lastWorldTick = 0;
    }
    #endregion

    #region 定义

    /// <summary>
    /// Moved up 120 and shortened by 240 when the emoji panel opens, then restored by closeEmoji.
    /// The two shifts must stay paired or the height drifts a further 240 each time.
    /// </summary>
    private RectTransform rectTr_bg;         // 聊天背景

    private Button btn_close;               // 关闭按纽
    /// <summary>
    /// Button i calls SetSendMode(i), so the button order must match the numeric values of
    /// ChatChannelIndexes.
    /// </summary>
    private Button[] btn_mode = new Button[5]; // //当前 世界 公会 队伍 私聊
    private Button btn_chatMode;            // 当前 世界 公会 队伍 私聊 切换界面
    /// <summary>
    /// Hidden in Awake and shown the first time a channel tab really switches channel.
    /// </summary>
    private Button btn_chatCD;
    private GameObject obj_modeChose;       // //当前 世界 公会 队伍 私聊 界面
    private InputField ipf_textMsg;         // 输入框
    private Text txt_show;                  // 输入框右侧显示
    private Button btn_send;                // 发送消息按钮
    private ScrollRect scl_chat;            // 聊天滚动列表
    private Transform contentChatTop;       //聊天滚动列表顶部内容 
    private Text txt_answerTitle;           //答题题目
    /// <summary>
    /// Index 0..3 holds answers A..D. The answer numbers sent to and received from the server are
    /// index + 1, so 1..4.
    /// </summary>
    private Toggle[] answertoggles = new Toggle[4];     //4答案
    private Slider sld_answer;              //答题滑块
    private Text txt_answerLeftTime;        //答题剩余时间

    private GameObject prefabChatItem;      //聊天单元item
    private Button btn_others;              //更多按钮（表情）

    private Toggle tgl_emoji;               //表情toggle
    private Toggle tgl_goods;               //物品toggle
    private GameObject obj_emoji;           //表情界面
    private Transform tr_emojiContainer;    // 表情物品容器
    private ScrollRect scl_goods;           // 物品容器
    private ScrollRect scl_pets;            // 宠物容器
    private GameObject petsParent;          // 宠物容器
    private GameObject prefabEmoji;         //物品表情

    private GameObject obj_bottom;          // 下面的控件
    private Button btn_moreMsg;             //未读消息按钮
    private Text txt_moreMsg;               //未读消息数量

    private Button btn_history;             //历史消息按钮
    private Button[] btn_historys = new Button[5];
    private Text[] txt_historys = new Text[5];
    private GameObject obj_history;         //历史消息界面

    private GameObject obj_text;            //文字功能界面
    private GameObject obj_voice;           //语音功能界面
    private Button btn_voice;               //语音按钮
    private Button btn_keyboard;            //输入键盘
    /// <summary>
    /// startRecord sets 1. Dragging off the button (cancelRecord) moves 1 to 2, dragging back
    /// (resumeRecord) moves 2 to 1, and stopRecord resets it to 0.
    /// </summary>
    private int recordState = 0;            //0 停止 1 录音 2取消
    private Transform tr_record;            //按下录制按钮
    private GameObject obj_recording;       //正在录音界面
    private GameObject obj_canceling;       //取消发送界面
    /// <summary>
    /// When txt_show's preferred width is larger than this, setInputRightShow right-aligns it so
    /// the end of a long message stays visible.
    /// </summary>
    public int nMaskWidth = 252;            //屏蔽输入框右侧显示的mask宽度
    /// <summary>
    /// Last tab index passed to SetChannel. Reselecting the same tab does nothing; the -1 start
    /// lets the first selection through.
    /// </summary>
    private int lastIndex = -1;

    #region 宠物
    private List<PetItem> petItems = new List<PetItem>();
    /// <summary>
    /// Bracketed pet label placed in the input by AddPet. sendMsg replaces it with a link, and the
    /// next AddPet uses it to swap labels.
    /// </summary>
    private string petShowName = string.Empty;
    #endregion

    /// <summary>
    /// Minimum gap, in the units of GetCorrectLocalTime()/1000, between sends on the map or world
    /// channel. It is parsed from a system parameter in Awake.
    /// </summary>
    private int worldCurrentInterval;

    #endregion

    #region SendModeMsg 发送模式
    /// <summary>
    /// Numeric ChatChannelIndexes value that outgoing messages use. It is kept apart from
    /// ChatChannelIndex, which picks the list being displayed, and SetSendMode changes it.
    /// </summary>
    private int SendChatChannelID = (int)ChatChannelIndexes.All;
    #endregion

    #region CD时间
    /// <summary>
    /// realtimeSinceStartup of the last accepted press on the record button. Presses within 3
    /// seconds of it are rejected.
    /// </summary>
    private float CDtimeRecord = 0;
    /// <summary>
    /// Set when a press was rejected by the 3 second cooldown, so the matching release does not
    /// call stopRecord for a recording that never started.
    /// </summary>
    private bool isCDtimeRecordIng = false;
    #endregion

    #region 录音

    /// <summary>
    /// True from startRecord until the button is released or stopRecord runs. ResetMusicAndAudio
    /// reads it together with isInPlayRecord.
    /// </summary>
    public static bool isInRecording = false;
    public static bool isInPlayRecord = false;
    public static bool isInRecord = false;

    public static bool CloseGameMusic;
    public static bool CloseGameAudio;

    /// <summary>
    /// Updated only on Android from the runtime permission check. On other platforms it keeps its
    /// initial true.
    /// </summary>
    private bool bPermission = true;
    private string permissionStrAndroid = "未开启录音权限，无法发送语音，请前往设置中开启";
    private string permissionStrIOS = "该功能需要使用设备的麦克风\n\n请到设置->隐私->麦克风中允许该应用使用麦克风";

    /// <summary>
    /// Set when RecordTimeCount stops a recording at the length cap, so the later button release
    /// skips a second stopRecord.
    /// </summary>
    private bool isTimeOut = false;

    public static float curPlayVoice = 0f;

    /// <summary>
    /// Silences background music, thunder, environment sounds and the local player's AudioSource
    /// before recording. It also sets AudioResManager.IsInRecord; ResetMusicAndAudio undoes these.
    /// </summary>
    public static void SetMusicAndAudio()
    {
        //背景、环境、NPC
        GameGlobal.BackgroundAudio43D.StopPlay();
        ThunderEffect.Share.StopAudio();
        TeldeRia.Common.AudioSourceLoader.Instance.PuaseAllEnvMusic(true);

        if (null != WorldSystem.Instance.PlayerSelf && null != WorldSystem.Instance.PlayerSelf.GameObj)
        {
            // The clip is cleared as well as stopped, so the player's AudioSource has nothing to
            // resume.
            WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<AudioSource>().Stop();
            WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<AudioSource>().clip = null;
        }
        ThunderEffect.Share.PlayAudio = false;
        TeldeRia.Common.AudioResManager.IsInRecord = true;
    }

    /// <summary>
    /// Restores background music and ambient sound only where the player has not turned them off in
    /// settings. stopRecord calls it twice, once right away and once in the SDK stop callback.
    /// </summary>
    public static void ResetMusicAndAudio()
    {
        //背景、环境、NPC
        if (!GameGlobal.Data.SysSetting.CloseGameMusic)
        {
            // Only the combination of recording and playing back blocks the restart. Either flag
            // alone still lets music resume.
            if (!(isInRecording && isInPlayRecord))
            {
                GameGlobal.BackgroundAudio43D.PlayAudio(GameGlobal.GetMapMusicFileByCode(GameGlobal.Data.roleData.MapCode), true);
            }
        }
        if (!GameGlobal.Data.SysSetting.CloseGameAudio)
        {
            if (!(isInRecording && isInPlayRecord))
            {
                TeldeRia.Common.AudioSourceLoader.Instance.PlayAllEnvMusic();


                if (null != RenderNKRain.Instance)
                {
                    RenderNKRain.Instance.PlayAudio();
                }
            }
        }
        ThunderEffect.Share.PlayAudio = true;
        TeldeRia.Common.AudioResManager.IsInRecord = false;
    }

    /// <summary>
    /// Checks gates in order: Android runtime permission, at least one microphone device, then
    /// Unity microphone authorization. A failed gate returns before recordState changes, so the
    /// release handler's stopRecord sees state 0.
    /// </summary>
    private void startRecord()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            this.bPermission = AndroidPermissionMgr.CheckPermissionAndAsk("android.permission.RECORD_AUDIO");
            if (!this.bPermission)
            {
                HintMsgView.Hint(GameGlobal.GetLang("录音权限获取失败"));
                return;
            }
        }

        // Microphone.devices is empty when no input device exists. In that case recording is
        // skipped without any hint.
        string[] mic = Microphone.devices;
        if (mic == null || mic.Length == 0)
        {
            return;
        }

        if (!Application.HasUserAuthorization(UserAuthorization.Microphone))
        {
            return;
        }

        if (!this.bPermission)
        {
            string[] btnStrs = { GameGlobal.GetLang("关闭") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示： 麦克风被禁用"), GameGlobal.GetLang(permissionStrAndroid), btnStrs, (int i) => { }
                            , "microphoneRight");
            return;
        }

        // The send channel is captured at press time, so changing the channel while recording or
        // uploading does not redirect the voice message. sendMsg consumes this value.
        this.voiceSendChannel = this.SendChatChannelID;

        recordState = 1;
        obj_recording.SetActive(true);
        obj_canceling.SetActive(false);
        isTimeOut = false;
        SetMusicAndAudio();
        // Stops any SDK voice playback and publishes stopAllPlay, so no message audio plays into
        // the recording.
        YunVaImSDK.instance.RecordStopPlayRequest();
        LogicEvnetSystem.Publish("stopAllPlay", "ChatView");
        // The file goes under persistentDataPath, named by DateTime.Now.ToFileTime(), so each
        // press gets a distinct .amr file.
        string voicePath = string.Format("{0}/{1}.amr", Application.persistentDataPath, System.DateTime.Now.ToFileTime());
        HintMsgView.Hint(GameGlobal.GetLang("开始录音"));
        isInRecording = true;
        YunVaImSDK.instance.RecordStartRequest(voicePath, 2, string.Empty);
        recordSeconds_ = 0;
        // Starts the 0.1 second counter. recordSeconds_ is reset first so the short-recording
        // check in stopRecord measures only this recording.
        InvokeRepeating("RecordTimeCount", 0, 0.1f);
    }

    /// <summary>
    /// Approximate recording length in seconds, built by adding 0.1 per RecordTimeCount call.
    /// stopRecord uses it for the under-one-second check.
    /// </summary>
    private float recordSeconds_ = 0;

    //调整为0.1秒刷新
    void RecordTimeCount()
    {
        recordSeconds_ += 0.1f;
        if (recordSeconds_ >= 20f)
        {
            isTimeOut = true;
            stopRecord();
            recordSeconds_ = 0;
            CancelInvoke("RecordTimeCount");
        }
    }

    /// <summary>
    /// Ends a recording. It first decides whether to send from recordState: state 1 with at least 1
    /// second sends, and state 2 (dragged off) is cancelled. It then asks the SDK to stop, and the
    /// callbacks convert the length, wait for the upload and finally call sendMsg with the voice
    /// payload.
    /// </summary>
    private void stopRecord()
    {
        isInRecording = false;

        CancelInvoke("RecordTimeCount");
        // Game audio is restored right away, before the SDK answers. The stop callback restores it
        // again.
        ResetMusicAndAudio();
        bool bSend = true;

        if (recordState == 1)
        {
            if (recordSeconds_ < 1f)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您说话时间过短"));
                bSend = false;
            }
        }
        else if (recordState == 2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("已取消发送"));
            bSend = false;
        }
        else
        {
            this.voiceSendChannel = -1;
            recordState = 0;
            obj_recording.SetActive(false);
            obj_canceling.SetActive(false);
        }
        recordState = 0;
        obj_recording.SetActive(false);
        obj_canceling.SetActive(false);

        if (bSend)
        {
            // If the upload callback has not arrived within 10 seconds, resetVoiceState clears the
            // captured channel. The upload callback cancels this timer when it arrives.
            this.Invoke("resetVoiceState", 10);
        }
        else
        {
            this.voiceSendChannel = -1;
        }

        // Shared by the stop and upload callbacks through the closure. The upload callback sends
        // only if the stop callback has already set it to at least 1, so an upload reported first
        // sends nothing.
        uint voiceLength = 0;

        HintMsgView.Hint(GameGlobal.GetLang("录音结束"));
        //等于0标示发送成功
        YunVaImSDK.instance.RecordStopRequest(
            (ImRecordStopResp data1) =>
            {
                if (data1.result == 0)
                {
                    NKDebugTool.Log("chatvoice record success");
                    //获取录音的时长 毫秒
                    if (data1.time >= 1000)
                    {
                        voiceLength = data1.time / 1000;
                    }
                }
                else
                {
                    NKDebugTool.Log("chatvoice record failed " + data1.msg + " result: " + data1.result);
                    Debug.LogError("录音Error++data1++" + data1.result + "++" + data1.msg);
                    HintMsgView.Hint(GameGlobal.GetLang("录音失败尝试！"));

                }

                ResetMusicAndAudio();
            },
            (ImUploadFileResp data2) =>
            {
                if (data2.result != 0)
                {
                    Debug.LogError("录音Error++data2++" + data2.result + "++" + data2.msg);
                    HintMsgView.Hint(GameGlobal.GetLang("录音上传失败！"));
                }

                // The upload answered, so the 10 second fallback that clears voiceSendChannel is
                // no longer needed.
                CancelInvoke("resetVoiceState");

                if (data2.result == 0)
                {
                    NKDebugTool.Log("chatvoice upload success");
                    // Both conditions are needed. bSend carries the too-short or cancelled
                    // decision made above, and voiceLength carries the SDK's measured duration.
                    if (voiceLength >= 1 && bSend == true)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("录音开始发送"));

                        string strTransFail = "              ";
                        // The payload is the file URL followed by "#length#" and the whole
                        // seconds, then "#translation#" and a run of spaces. For example, a 3
                        // second clip gives url#length#3#translation# followed by the spaces.
                        sendMsg(ChatType.Voice, data2.fileurl + "#length#" + voiceLength + "#translation#" + strTransFail);
                    }

                }
                voiceLength = 0;
                HintMsgView.HideNetWaiting();
            },
            (ImSpeechStopResp data3) =>
            {
            });
    }

    /// <summary>
    /// Fallback that drops a pending voice channel when no upload result came back in time.
    /// </summary>
    private void resetVoiceState()
    {
        this.voiceSendChannel = -1;
    }

    /// <summary>
    /// Only a recording in progress moves to the cancelled state. It is called when the finger
    /// leaves the record button and when the application is paused.
    /// </summary>
    private void cancelRecord()
    {
        if (recordState == 1)
        {
            recordState = 2;
            obj_recording.SetActive(false);
            obj_canceling.SetActive(true);
        }

    }

    /// <summary>
    /// Undoes cancelRecord when the finger comes back over the button, so releasing there sends the
    /// recording again.
    /// </summary>
    private void resumeRecord()
    {
        if (recordState == 2)
        {
            recordState = 1;
            obj_recording.SetActive(true);
            obj_canceling.SetActive(false);
        }

    }
    #endregion

    #region 历史输入
    /// <summary>
    /// Five entries shared by every ChatView instance. StartEx pads it with empty items, and
    /// sendMsg appends the newest at the end and drops index 0, so index 4 is the most recent.
    /// </summary>
    private static List<HistoryItem> lst_historyText = new List<HistoryItem>();

    /// <summary>
    /// Restores a history entry into the input, together with its selected goods and label. This
    /// lets sendMsg rebuild the item link from choseGoods and goodsShowName.
    /// </summary>
    private void addHistoryText(int index)
    {
        ipf_textMsg.text = lst_historyText[index].word;
        choseGoods = lst_historyText[index].goodsD;
        goodsShowName = lst_historyText[index].goodsName;
        setInputRightShow();
    }
    #endregion

    #region 输入限制
    /// <summary>
    /// Guard flag. setInputTextHandly clears it while assigning text, so the onValueChanged
    /// handler's doWordLimit returns at once instead of re-entering itself.
    /// </summary>
    private static bool bCorrect = true;
    /// <summary>
    /// Removes the last character repeatedly until LanguagesManager's byte-length measure is at
    /// most 150. It returns false if anything was removed. For example, text measuring 152 loses
    /// characters from the end until it measures 150 or less, and AddEmoji, addGoods and AddPet
    /// then restore their previous input.
    /// </summary>
    private bool doWordLimit()
    {
        if (!bCorrect)
        {
            return true;
        }
        bool bLimit = true;
        string sText = ipf_textMsg.text;
        // The limit is checked against this byte-length measure, not against sText.Length, so
        // multi-byte characters count more than once.
        int nNameLength = LanguagesManager.JudeNameLengthByBytes(sText);

        while (nNameLength > 150)
        {
            bLimit = false;
            sText = sText.Substring(0, sText.Length - 1);
            nNameLength = LanguagesManager.JudeNameLengthByBytes(sText);
        }
        // The result is written back under the guard, so this assignment does not trigger another
        // limit pass.
        setInputTextHandly(sText);
        return bLimit;
    }

    #endregion

    #region 生命周期

    /// <summary>
    /// Registers the handler for server message 365 (showTip) and fills the shared history to five
    /// entries once. It then spreads emoji creation over a 50 ms timer, one emoji per tick, instead
    /// of creating them all at once.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();
        MonoEventManager.AddServerMsgListener(base.gameObject, 365, showTip);
        // The history list is static, so padding happens only on the first opening. Later views
        // reuse the same five entries.
        if (ChatView.lst_historyText.Count <= 0)
        {
            for (int i = 0; i < 5; i++)
            {
                ChatView.lst_historyText.Add(new HistoryItem(String.Empty));
            }
        }
        // 加载表情 for循环加载
        nkt_loadEmoji = new TeldeRia.Util.NKTimer("chatLoadEmoji");
        nkt_loadEmoji.Interval = TimeSpan.FromMilliseconds(50);
        nkt_loadEmoji.Tick = loadEmoji;
        nkt_loadEmoji.Start();
        enumerator = GameChatLogic.ChatSymbolDict.Keys.GetEnumerator();
    }
    //nkt_loadEmoji加载表情用
    TeldeRia.Util.NKTimer nkt_loadEmoji;
    /// <summary>
    /// Kept in a field because this dictionary enumerator is a struct. Calling MoveNext on the
    /// field advances it across timer ticks, whereas a local copy would restart each time.
    /// </summary>
    Dictionary<int, ChatSymbol>.KeyCollection.Enumerator enumerator;
    public static TeldeRia.Util.NKTimer timer2;
    /// <summary>
    /// Each tick creates one emoji under tr_emojiContainer for the next symbol key. When the keys
    /// run out, the timer disposes itself and the field is nulled, which OnDestroy checks.
    /// </summary>
    void loadEmoji(object o, System.EventArgs s)
    {
        if (!enumerator.MoveNext())
        {
            nkt_loadEmoji.Dispose();
            nkt_loadEmoji = null;
            return;
        }
        GameObject ConItem = UnityEngine.Object.Instantiate(prefabEmoji);
        ChatEmojiItem cei = ConItem.AddComponent<ChatEmojiItem>();
        cei.SetContent(GameChatLogic.ChatSymbolDict[enumerator.Current]);
        ConItem.transform.SetParent(tr_emojiContainer);
        ConItem.transform.localScale = Vector3.one;
        ConItem.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Disposes the emoji timer if loading has not finished, so it stops ticking against a
    /// destroyed view.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (nkt_loadEmoji != null)
        {
            nkt_loadEmoji.Dispose();
            nkt_loadEmoji = null;
        }
    }

    /// <summary>
    /// A ChatContext with m_IsShow false closes the view right away. Otherwise it restarts the tab
    /// animation and reselects the saved tab.
    /// </summary>
    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        if (context != null)
        {
            ChatContext cc = context as ChatContext;
            if (!cc.m_IsShow)
            {
                UISystem.Pop(UIFramework.UIType.ChatView, true);
                return;
            }
        }

        // Stopping by name before starting avoids two slide animations running at once when the
        // view is entered again quickly.
        StopCoroutine("playLeftAnim");
        StartCoroutine("playLeftAnim");

        // Switching off then on forces onValueChanged(true). SetChannel still runs only if the tab
        // differs from lastIndex, which is why RefreshChat is called directly afterwards.
        toggles[LastChannelIndex].isOn = false;
        toggles[LastChannelIndex].isOn = true;
        RefreshChat();
    }

    public override void OnExit(UIFramework.BaseContext context)
    {

        base.OnExit(context);

    }

    /// <summary>
    /// Hides six of the seven tabs, skipping index 3, waits 0.2 s, then shows them again with
    /// stagger order 0..5 for the left-to-right slide. It does nothing when
    /// GlobalMethod.IsPlayUIAnim() is false.
    /// </summary>
    IEnumerator playLeftAnim()
    {
        if (!GlobalMethod.IsPlayUIAnim())
        {
            yield break;
        }
        for (int i = 0; i < 7; i++)
        {
            if (i == 3) continue;
            toggles[i].gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.2f);
        int order = 0;
        for (int i = 0; i < 7; i++)
        {
            if (i == 3) continue;
            toggles[i].gameObject.SetActive(true);
            GlobalMethod.PlayUIAnim(toggles[i].gameObject, order, UIMoveType.leftToRight);
            order++;
        }
    }

    /// <summary>
    /// Pausing the app while recording moves the recording to the cancelled state, so a later
    /// release does not send it.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            cancelRecord();
        }
    }

    #endregion

    //当前 世界 公会 队伍 私聊
    private Toggle[] toggles = new Toggle[7];
    /// <summary>
    /// Finds every widget by its path under this transform, so renaming or moving a child in the
    /// prefab leaves a null reference here. It also wires all button, toggle and pointer listeners
    /// and subscribes to the chat and quiz events.
    /// </summary>
    private void Awake()
    {
        rectTr_bg = transform.Find("bg").GetComponent<RectTransform>();
        // int.Parse throws if the system parameter is missing or not an integer, which stops the
        // rest of Awake.
        worldCurrentInterval = int.Parse(GameGlobal.GetSystemParamByName("shijieliaotian"));
        #region 频道音量发送控制
        {
            obj_bottom = transform.Find("bg/obj_bottom").gameObject;
            obj_text = transform.Find("bg/obj_bottom/obj_text").gameObject;
            btn_voice = transform.Find("bg/obj_bottom/obj_text/btn_voice").GetComponent<Button>();
            if (closeYuyinBtn)
            {
                btn_voice.gameObject.SetActive(false);
            }
            // Text children of the text bar stop taking raycasts, so they do not block clicks on
            // the controls beneath them.
            foreach (Transform t in obj_text.transform)
            {
                if (t.name == "Text")
                {
                    t.GetComponent<Text>().raycastTarget = false;
                }
            }
            btn_voice.onClick.AddListener(() =>
            {
                // On the Windows standalone player the voice mode stays closed and a hint is shown
                // instead.
                if (Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("桌面端暂未开放此功能，敬请期待"));
                    return;
                }
                GlobalMethod.PlayUISound("ui_4", "ui");
                switchVoiceAndText(false);
            });

            obj_voice = transform.Find("bg/obj_bottom/obj_voice").gameObject;
            btn_keyboard = transform.Find("bg/obj_bottom/obj_voice/btn_keyboard").GetComponent<Button>();
            btn_keyboard.onClick.AddListener(() =>
            {
                GlobalMethod.PlayUISound("ui_4", "ui");
                switchVoiceAndText(true);
            });
            tr_record = transform.Find("bg/obj_bottom/obj_voice/tr_record");
            // Uses realtimeSinceStartup, which ignores time scale, for a 3 second press cooldown.
            // For example, a press at 10.0 is accepted, one at 12.5 is rejected without moving the
            // stamp, and one at 13.1 is accepted.
            EventTriggerListener.Get(tr_record.gameObject).onDown = (GameObject o) =>
            {
                if (UnityEngine.Time.realtimeSinceStartup - CDtimeRecord < 3f)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("操作频繁"));
                    isCDtimeRecordIng = true;
                }
                else
                {
                    isCDtimeRecordIng = false;
                    CDtimeRecord = UnityEngine.Time.realtimeSinceStartup;
                    startRecord();
                    
                }
            };
            // The release always clears isInRecording. It stops and sends only when the press was
            // accepted and the 20 second timeout has not already stopped the recording.
            EventTriggerListener.Get(tr_record.gameObject).onUp = (GameObject o) => { isInRecording = false; if (!isCDtimeRecordIng) { if (!isTimeOut) { stopRecord(); } } };
            EventTriggerListener.Get(tr_record.gameObject).onExit = (GameObject o) => { cancelRecord(); };
            EventTriggerListener.Get(tr_record.gameObject).onEnter = (GameObject o) => { resumeRecord(); };

            obj_recording = transform.Find("other/obj_recording").gameObject;
            obj_canceling = transform.Find("other/obj_canceling").gameObject;
        }

        #endregion

        #region 未读消息
        {
            btn_moreMsg = transform.Find("bg/contentRight/contentBg/btn_moreMsg").GetComponent<Button>();
            txt_moreMsg = transform.Find("bg/contentRight/contentBg/btn_moreMsg/txt_moreMsg").GetComponent<Text>();
            btn_moreMsg.onClick.AddListener(btnMoreMsgCallback);
        }
        #endregion

        #region 频道类型界面控制

        {
            btn_close = transform.Find("bg/btn_close").GetComponent<Button>();
            btn_close.onClick.AddListener(btnCloseCallBack);
            EventTriggerListener.Get(btn_close.gameObject).onDown = (GameObject o) => { GlobalMethod.PlayUISound("ui_8", "ui"); };
            for (int i = 0; i < 7; i++)
            {
                // Each closure gets its own copy of the index. Capturing i directly would leave
                // every tab reporting the loop's final value.
                int tmp = i;
                toggles[i] = transform.Find(string.Format("bg/toggleGroup/tgl_channel_{0}", i + 1)).GetComponent<Toggle>();
                toggles[i].onValueChanged.AddListener
                (
                    (b) =>
                    {
                        if (b)
                        {
                            // Only a real change of tab calls SetChannel and shows the CD button.
                            // A repeated "on" for the same tab is ignored.
                            if (lastIndex != tmp)
                            {
                                SetChannel(tmp);
                                btn_chatCD.gameObject.SetActive(true);
                                lastIndex = tmp;
                            }

                        }
                    }
                );
            }
            btn_chatMode = transform.Find("bg/obj_bottom/obj_text/btn_chatMode").GetComponent<Button>();
            btn_chatMode.onClick.AddListener(btnChatModeCallBack);
            btn_chatCD = transform.Find("bg/toggleGroup/CDtoggle").GetComponent<Button>();
            btn_chatCD.gameObject.SetActive(false);

            obj_modeChose = transform.Find("other/obj_modeChose").gameObject;
            // Clicking anywhere on the mode chooser closes it, including its backdrop.
            EventTriggerListener.Get(obj_modeChose).onClick = (GameObject go) => { obj_modeChose.SetActive(false); };
            for (int i = 0; i < 5; i++)
            {
                int tmp = i;
                btn_mode[i] = transform.Find(string.Format("other/obj_modeChose/bg/btn_mode_{0}", tmp + 1)).GetComponent<Button>();
                btn_mode[i].onClick.AddListener(delegate()
                {
                    SetSendMode(tmp);
                }
                );
            }
            ipf_textMsg = transform.Find("bg/obj_bottom/obj_text/ipf_textMsg").GetComponent<InputField>();
            txt_show = ipf_textMsg.transform.Find("txt_show").GetComponent<Text>();
            // After editing ends, the formatted txt_show overlay replaces the raw text component.
            // While typing, onValueChanged switches back to raw text and enforces the length
            // limit.
            ipf_textMsg.onEndEdit.AddListener((s) => { setInputRightShow(); });
            ipf_textMsg.onValueChanged.AddListener((s) =>
            {
                txt_show.gameObject.SetActive(false);
                ipf_textMsg.textComponent.gameObject.SetActive(true);
                doWordLimit();
            });
            btn_send = transform.Find("bg/obj_bottom/obj_text/btn_send").GetComponent<Button>();
            btn_send.onClick.AddListener(btnSendCallback);
            scl_chat = transform.Find("bg/contentRight/contentBg/scl_chat").GetComponent<ScrollRect>();
            contentChatTop = transform.Find("bg/contentRight/contentChatTop");
            txt_answerTitle = contentChatTop.Find("txt_title").GetComponent<Text>();
            sld_answer = contentChatTop.Find("slide_cd").GetComponent<Slider>();
            
            txt_answerLeftTime = contentChatTop.Find("slide_cd/Text").GetComponent<Text>();

            for (int i = 0; i < 4; i++)
            {
                answertoggles[i] = contentChatTop.Find(string.Format("answerGroup/toggle_{0}", i)).GetComponent<Toggle>();
            }
            prefabChatItem = transform.Find("other/prefabChatItem").gameObject;

            #region 物品界面控制
            {
                obj_emoji = transform.Find("other/obj_emoji").gameObject;
                // Clicking the emoji panel's backdrop clears the highlighted emoji and closes the
                // panel, which also restores the chat background layout.
                EventTriggerListener.Get(obj_emoji.transform.Find("nonobak").gameObject).onClick = (GameObject go) =>
                {
                    if (ChatEmojiItem.lastSelect != null)
                    {
                        ChatEmojiItem.lastSelect.SetActive(false);
                    }

                    closeEmoji();


                };
                btn_others = transform.Find("bg/obj_bottom/obj_text/btn_emoji").GetComponent<Button>();
                btn_others.onClick.AddListener(btnOtherCallBack);
                tgl_emoji = transform.Find("other/obj_emoji/bg/tgl_emoji").GetComponent<Toggle>();
                tgl_goods = transform.Find("other/obj_emoji/bg/tgl_goods").GetComponent<Toggle>();
                // The emoji, goods and pet toggles each show one of three containers and hide the
                // other two. Goods are rebuilt each time their tab is selected.
                tgl_emoji.onValueChanged.AddListener((b) =>
                {
                    if (b)
                    {
                        GlobalMethod.PlayUISound("ui_5", "ui");
                        tr_emojiContainer.gameObject.SetActive(true);
                        scl_goods.gameObject.SetActive(false);
                        scl_pets.gameObject.SetActive(false);
                    }
                }
                );
                tgl_goods.onValueChanged.AddListener((b) =>
                {
                    if (b)
                    {
                        GlobalMethod.PlayUISound("ui_5", "ui");
                        tr_emojiContainer.gameObject.SetActive(false);
                        scl_goods.gameObject.SetActive(true);
                        scl_pets.gameObject.SetActive(false);
                        refreshShowGoods();
                    }
                }
                );
                tr_emojiContainer = transform.Find("other/obj_emoji/bg/frame_bg/frame_1");
                scl_goods = transform.Find("other/obj_emoji/bg/frame_bg/frame_2").GetComponent<ScrollRect>();
                scl_pets = transform.Find("other/obj_emoji/bg/frame_bg/frame_3").GetComponent<ScrollRect>();
                petsParent = transform.Find("other/obj_emoji/bg/frame_bg/frame_3/Viewport/Content").gameObject;
                prefabEmoji = transform.Find("other/prefabEmoji").gameObject;

                // The red packet button opens RedPacketContext(1) on top and closes the emoji
                // panel the same way the backdrop does.
                transform.Find("other/obj_emoji/bg/btn_redpack").GetComponent<Button>().onClick.AddListener(() =>
                {
                    GlobalMethod.PlayUISound("ui_5", "ui");
                    UISystem.Push(new RedPacketContext(1), false);

                    if (ChatEmojiItem.lastSelect != null)
                    {
                        ChatEmojiItem.lastSelect.SetActive(false);
                    }

                    closeEmoji();

                });
            }
            #endregion

            #region 历史消息
            {
                obj_history = transform.Find("other/obj_history").gameObject;
                btn_history = transform.Find("bg/obj_bottom/obj_text/btn_history").GetComponent<Button>();
                btn_history.onClick.AddListener(btnHistoryCallback);
                EventTriggerListener.Get(obj_history.transform.Find("nonobak").gameObject).onClick = (GameObject go) => { obj_history.SetActive(false); };
                for (int i = 0; i < 5; i++)
                {
                    // Button i restores lst_historyText[i], so it matches the display order set in
                    // UpdateHistory.
                    int tmp = i;
                    btn_historys[i] = transform.Find(string.Format("other/obj_history/bg/frame/btn_his_{0}", i + 1)).GetComponent<Button>();
                    btn_historys[i].onClick.AddListener(delegate()
                    {
                        GlobalMethod.PlayUISound("ui_4", "ui");
                        obj_history.SetActive(false);
                        addHistoryText(tmp);
                    });
                    txt_historys[i] = transform.Find(string.Format("other/obj_history/bg/frame/btn_his_{0}/txt_his_{1}", i + 1, i + 1)).GetComponent<Text>();
                }
            }

            #endregion
        }
        #endregion

        #region 事件订阅
        // New-chat events go through RefreshChatWithType, which filters by the channel on display.
        // Emoji selection, quiz updates and outside channel requests come in through the same
        // MonoEventManager.
        MonoEventManager.Subscribe<ChatTypeIndexes>(this.gameObject, "GetNewChat", "chat", RefreshChatWithType);
        MonoEventManager.Subscribe<int>(this.gameObject, "EmojiChosed", "chat", AddEmoji);

        MonoEventManager.Subscribe<GuildAnswerData>(this.gameObject, "GuildAnswer", "ChatView", GuildAnswerChatTop);
        MonoEventManager.Subscribe<WorldAnswerData>(this.gameObject, "WorldAnswer", "ChatView", WorldAnswerChatTop);
        MonoEventManager.Subscribe<int>(this.gameObject, "SetChannelFromOutside", "ChatView", SetToggleIsOn);

        // Scrolling back to the bottom counts as reading, so the unread counter resets and the
        // more-messages button hides.
        scl_chat.onValueChanged.AddListener((v) =>
        {
            bool bAtBottom = isAtBottom();
            if (bAtBottom)
            {
                unreadCount = 0;
                UpdateMoreMsgBtn();
            }
        });

        #endregion

        #region 宠物
        transform.Find("other/obj_emoji/bg/tgl_pos").GetComponent<Toggle>().onValueChanged.AddListener(OnClicPos);
        transform.Find("other/obj_emoji/bg/tgl_pet").GetComponent<Toggle>().onValueChanged.AddListener(OnClicPet);
        #endregion
    }

    #region 宠物
    /// <summary>
    /// Shows only the pet container and refreshes the pet list when its tab is turned on. Turning
    /// it off is ignored.
    /// </summary>
    private void OnClicPet(bool value)
    {
        if (!value) return;
        GlobalMethod.PlayUISound("ui_5", "ui");
        tr_emojiContainer.gameObject.SetActive(false);
        scl_goods.gameObject.SetActive(false);
        scl_pets.gameObject.SetActive(true);
        ShowPets();
    }
    /// <summary>
    /// Reuses PetItem objects by position, creating new ones only when there are more pets than
    /// items. Items beyond the pet count are hidden instead of destroyed.
    /// </summary>
    private void ShowPets()
    {
        int i = 0;
        foreach (int itemId in PetManager.ClientRolePetList.Keys)
        {
            PetItem pi;
            if (petItems.Count > i)
            {
                pi = petItems[i];
            }
            else
            {
                GameObject itemObj = UIManager.Instance.LoadUiGameObject("View/PetItem");
                itemObj.transform.SetParent(petsParent.transform);
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localPosition = Vector3.zero;
                pi = itemObj.GetComponent<PetItem>();
                petItems.Add(pi);
            }
            pi.SetCurrentItemData(PetManager.ClientRolePetList[itemId]);
            // Old listeners are removed before adding, so a reused item calls AddPet once per
            // click. pi is declared inside the loop, so each lambda keeps its own item.
            pi.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
            pi.gameObject.GetComponent<Button>().onClick.AddListener(() => { AddPet(pi); });
            pi.gameObject.SetActive(true);
            i++;
        }
        for (int j = i; j < petItems.Count; j++)
        {
            petItems[j].gameObject.SetActive(false);
        }

    }
    private PetItem curPet;
    /// <summary>
    /// Puts the pet label into the input. If the previous pet label is still in the text it is
    /// replaced, otherwise the new label is appended. For example, "hi [A]" becomes "hi [B]", but
    /// if "[A]" was deleted the result is "hi [B]" appended to whatever remains.
    /// </summary>
    private void AddPet(PetItem pi)
    {
        GlobalMethod.PlayUISound("ui_0", "ui");
        curPet = pi;
        string oldShowPetName = petShowName;
        petShowName = string.Format("[{0}]", GameGlobal.GetLang(pi.CuPetData.ClientPetData.PetName));
        string Input = ipf_textMsg.text;
        // With no earlier label, oldShowPetName is empty and Contains("") is true, so it stays
        // empty and the label is appended.
        if (!Input.Contains(oldShowPetName))
        {
            oldShowPetName = string.Empty;
        }
        string targetStr = Input;
        if (oldShowPetName != String.Empty)
        {
            targetStr = Input.Replace(oldShowPetName, petShowName);
        }
        else
        {
            targetStr = Input + petShowName;
        }
        setInputTextHandly(targetStr);
        // If the label pushed the text past the limit, the input is restored and the pet selection
        // cleared, so sendMsg does not link a pet that is not in the text.
        if (doWordLimit())
        {
            setInputRightShow();
        }
        else
        {
            ipf_textMsg.text = Input;
            setInputRightShow();
            petShowName = string.Empty;
            curPet = null;
        }
    }    
    /// <summary>
    /// When the position toggle turns on, it closes the panel and applies the same channel gates
    /// and cooldown stamps as sendMsg. It then sends the text "PositionShow" on the chosen channel
    /// type. Channels not listed keep ChatTypeIndexes.Map and pass no check.
    /// </summary>
    private void OnClicPos(bool value)
    {
        if (value)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            if (ChatEmojiItem.lastSelect != null)
            {
                ChatEmojiItem.lastSelect.SetActive(false);
            }
            closeEmoji();

            ChatTypeIndexes cti = ChatTypeIndexes.Map;
            switch (SendChatChannelID)
            {
                case (int)ChatChannelIndexes.All:
                    cti = ChatTypeIndexes.Map;
                    // The elapsed time is compared in the same units as lastCurrentTick. For
                    // example, with an interval of 10 and a last stamp 4 units ago, the hint
                    // reports 6 and nothing is sent.
                    long nowTick = TeldeRia.Util.TimeManager.GetCorrectLocalTime() / 1000;
                    long subTime = nowTick - lastCurrentTick;
                    if (subTime < worldCurrentInterval)
                    {
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("您的发言太快了，请过{0}秒后再发言"), worldCurrentInterval - subTime));
                        return;
                    }
                    break;
                case (int)ChatChannelIndexes.World:
                    cti = ChatTypeIndexes.World;
                    if (GameGlobal.Data.roleData.Level < 30)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("达到30级才可以在世界频道发言"));
                        return;
                    }
                    long nowTick1 = TeldeRia.Util.TimeManager.GetCorrectLocalTime() / 1000;
                    long subTime1 = nowTick1 - lastWorldTick;
                    if (subTime1 < worldCurrentInterval)
                    {
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("您的发言太快了，请过{0}秒后再发言"), worldCurrentInterval - subTime1));
                        return;
                    }
                    break;
                case (int)ChatChannelIndexes.Faction:
                    cti = ChatTypeIndexes.Faction;
                    if (GameGlobal.Data.roleData.Faction <= 0)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("您没有公会"));
                        return;
                    }
                    break;
                case (int)ChatChannelIndexes.Team:
                    cti = ChatTypeIndexes.Team;
                    if (GameGlobal.Data.roleData.TeamID <= 0)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("您没有组队"));
                        return;
                    }
                    break;
            }
            // Stamps are written only after every check has passed, so a rejected attempt does not
            // restart the cooldown.
            long nTick = TeldeRia.Util.TimeManager.GetCorrectLocalTime() / 1000;
            switch (SendChatChannelID)
            {
                case (int)ChatChannelIndexes.All:
                    lastCurrentTick = nTick;
                    break;
                case (int)ChatChannelIndexes.World:
                    lastWorldTick = nTick;
                    break;
            }
            GameNetworkManager.SendChat((int)cti, GameGlobal.FormatRoleName(GameGlobal.Data.roleData), String.Empty, "PositionShow", ChatType.TextOrSymbol, 0, 0);
        }
    }
    #endregion

    #region 语音和文字频道切换控制
    private void switchVoiceAndText(bool bText)
    {
        obj_text.SetActive(bText);
        obj_voice.SetActive(!bText);
    }
    #endregion

    #region 物品颜色
    /// <summary>
    /// Maps an item or pet quality to a six-digit hex code used inside a rich-text color tag.
    /// Qualities 4 and 5 share one code, and any value outside 0–5 falls to the default.
    /// </summary>
    private string GetGoodsColor(int quality)
    {
        switch (quality)
        {
            case 0:
                return "F8F7F7";
            case 1:
                return "00A51B";
            case 2:
                return "0747FE";
            case 3:
                return "C52342";
            case 4:
                return "9423FF";
            case 5:
                return "9423FF";
            default:
                return "FFFFFF";
        }
    }
    #endregion

    #region 发言模式
    /// <summary>
    /// Sets the outgoing channel, updates the mode button label and closes the chooser. It then
    /// refreshes the input overlay, because private mode shows the recipient prefix in color.
    /// </summary>
    private void SetSendMode(int i)
    {
        SendChatChannelID = i;
        string sendMode = String.Empty;
        switch (SendChatChannelID)
        {
            case (int)ChatChannelIndexes.All:
                sendMode = GameGlobal.GetLang("当前");
                break;
            case (int)ChatChannelIndexes.World:
                sendMode = GameGlobal.GetLang("世界");
                break;
            case (int)ChatChannelIndexes.Faction:
                sendMode = GameGlobal.GetLang("公会");
                break;
            case (int)ChatChannelIndexes.Team:
                sendMode = GameGlobal.GetLang("队伍");
                break;
            case (int)ChatChannelIndexes.Private:
                sendMode = GameGlobal.GetLang("私聊");
                break;

        }
        btn_chatMode.GetComponentInChildren<Text>().text = sendMode;
        obj_modeChose.SetActive(false);
        RefreshShowText();
    }
    #endregion

    #region 按钮事件

    /// <summary>
    /// 关闭按钮回调
    /// </summary>

    private void btnCloseCallBack()
    {
        UISystem.Pop(UIFramework.UIType.ChatView, true);
    }
    /// <summary>
    /// 频道选择回调
    /// </summary>
    private void btnChatModeCallBack()
    {
        obj_modeChose.SetActive(true);
    }

    private void btnOtherCallBack()
    {
        // Returning early when the panel is already open keeps the background from being shifted
        // and shrunk a second time.
        if (obj_emoji.activeInHierarchy)
        {
            return;
        }
        GlobalMethod.PlayUISound("ui_4", "ui");
        obj_emoji.SetActive(true);
        tgl_emoji.isOn = true;

        // The background moves up to 120 and loses 240 of height while the panel is open. For
        // example, a height of 800 becomes 560 and returns to 800 in closeEmoji.
        rectTr_bg.anchoredPosition = new Vector2(rectTr_bg.anchoredPosition.x, 120);
        rectTr_bg.sizeDelta = new Vector2(rectTr_bg.sizeDelta.x, rectTr_bg.sizeDelta.y - 240);

        // Scrolls after the resize, so the newest messages stay in view in the shorter area.
        StartCoroutine(scrollToBottom());
    }

    /// <summary>
    /// Each call adds 240 back to the height and resets the y position to 0, so it must pair with
    /// exactly one opening in btnOtherCallBack.
    /// </summary>
    private void closeEmoji()
    {
        obj_emoji.SetActive(false);
        rectTr_bg.anchoredPosition = new Vector2(rectTr_bg.anchoredPosition.x, 0);
        rectTr_bg.sizeDelta = new Vector2(rectTr_bg.sizeDelta.x, rectTr_bg.sizeDelta.y + 240);
        GlobalMethod.PlayUISound("ui_8", "ui");
    }
    private void btnMoreMsgCallback()
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
        // Clicking the unread button resets the counter and hides the button directly, then jumps
        // to the newest message after a frame.
        unreadCount = 0;
        btn_moreMsg.gameObject.SetActive(false);
        StartCoroutine(scrollToBottom());
    }
    private void btnHistoryCallback()
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
        obj_history.SetActive(true);
        UpdateHistory();
    }
    /// <summary>
    /// Reads indexes 0..4, which depends on StartEx having padded the shared list to five entries.
    /// </summary>
    private void UpdateHistory()
    {
        for (int i = 0; i < 5; i++)
        {
            txt_historys[i].text = lst_historyText[i].word;
        }
    }
    #endregion

    #region 滚动条的位置判断
    /// <summary>
    /// Counts as the bottom whenever the content fits in the viewport. Otherwise the normalized
    /// position must be within 0.001 of 0. For example, 600 of content in a 400 viewport at 0.3 is
    /// not the bottom.
    /// </summary>
    private bool isAtBottom()
    {
        bool bAtBottom = true;
        if ((scl_chat.content.sizeDelta.y > scl_chat.GetComponent<RectTransform>().rect.height) && (Mathf.Abs(scl_chat.verticalNormalizedPosition) > 0.001f))
        {
            bAtBottom = false;
        }
        return bAtBottom;
    }
    #endregion

    #region 公会答题
    /// <summary>
    /// Static quiz state shared between openings. SetChannel replays it when the guild tab is
    /// chosen while JudageGuildAnswerIsDo holds.
    /// </summary>
    public static GuildAnswerData guildAnswerData = null;
    private ExaminationsNode teamExamNode_;
    private Tween guildTimerTw = null;
    /// <summary>
    /// The player's chosen guild answer, 1..4, or 0 when none. The slider tween's completion resets
    /// it.
    /// </summary>
    private int myAnswer = 0;
    private Toggle currentGuildAnswer = null;

    /// <summary>
    /// A guild quiz is running when data is present and the corrected clock is before
    /// guildAnswerEndTime.
    /// </summary>
    private bool JudageGuildAnswerIsDo()
    {
        if (guildAnswerData != null && GameGlobal.GetCorrectDateTime() < guildAnswerEndTime)
        {
            return true;
        }
        return false;
    }

    public static DateTime guildAnswerEndTime;
    private Tween guildTw = null;
    /// <summary>
    /// Only acts while the guild channel is shown. It resets the toggles and tweens, fills in the
    /// question with "|" replaced by the asker's name, then picks one of three states. The asker
    /// sees the right answer locked, a rightAnswer of -1 means answering is open, and 1..4 means
    /// the answer has been revealed.
    /// </summary>
    private void GuildAnswerChatTop(GuildAnswerData data)
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        if (ChatChannelIndex != ChatChannelIndexes.Faction)
        {
            return;
        }

        ClearAnswerToggleState();
        ClearAllTween();

        if (ChatChannelIndex == ChatChannelIndexes.Faction)
            contentChatTop.gameObject.SetActive(true);

        teamExamNode_ = ConfigExaminations.GetGuildAnswerXmlNodeByID(data.questionID);
        txt_answerTitle.text = GameGlobal.GetLang("[天庭]:") + GameGlobal.GetLang(teamExamNode_.Question).Replace("|", data.roleName);
        answertoggles[0].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerA);
        answertoggles[1].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerB);
        answertoggles[2].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerC);
        answertoggles[3].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerD);

        // The player who asked sees their own answer preselected with clicks disabled. Any value
        // outside 1..4 only logs an error and leaves the toggles cleared.
        if (data.roleId == GameGlobal.Data.roleData.RoleID)
        {
            if (data.rightAnswer > 0 && data.rightAnswer < 5)
            {
                for (int i = 0; i < answertoggles.Length; i++)
                {
                    // Listeners are removed before isOn changes, so setting the displayed answer
                    // does not send an answer request.
                    answertoggles[i].onValueChanged.RemoveAllListeners();
                    answertoggles[i].isOn = (i == (data.rightAnswer - 1));
                    answertoggles[i].GetComponent<Image>().raycastTarget = false;
                }

            }
            else
            {
                NKDebugTool.LogError("服务器没把出题者答案传过来");
            }
        }
        else if (data.rightAnswer == -1)
        {
            // While answering is open, a player who has already answered sees their choice locked.
            // Otherwise each toggle gets a listener that locks all four and sends index + 1 to the
            // server.
            if (myAnswer - 1 != -1 && currentGuildAnswer != null)
            {
                for (int i = 0; i < answertoggles.Length; i++)
                {
                    answertoggles[i].onValueChanged.RemoveAllListeners();
                    answertoggles[i].isOn = (i == (myAnswer - 1));
                    answertoggles[i].GetComponent<Image>().raycastTarget = false;
                }
            }
            else
            {
                for (int i = 0; i < answertoggles.Length; i++)
                {
                    int index = i;
                    answertoggles[i].onValueChanged.AddListener
                        ((ison) =>
                        {
                            if (ison)
                            {
                                for (int j = 0; j < answertoggles.Length; j++)
                                {
                                    answertoggles[j].GetComponent<Image>().raycastTarget = false;
                                }
                                 myAnswer = index + 1;
                                currentGuildAnswer = answertoggles[index];
                                GameNetworkManager.Request_AnswerGuildProblem(myAnswer);
                            }
                        }
                        );
                }
            }
        }
        else if (data.rightAnswer > 0 && data.rightAnswer < 5)
        {
            for (int i = 0; i < answertoggles.Length; i++)
            {
                answertoggles[i].onValueChanged.RemoveAllListeners();
                answertoggles[i].isOn = (i == (data.rightAnswer - 1));
                answertoggles[i].GetComponent<Image>().raycastTarget = false;
            }
        }
        // A DateTime tick is 100 ns, so dividing by 10,000,000 gives seconds, and the clock value
        // is divided by 1000 to compare in the same unit. For example, 30 seconds left of an
        // allTime of 60 starts the slider at 0.5.
        long lastTime1 = (guildAnswerEndTime.Ticks / 10000000) - (TeldeRia.Util.TimeManager.GetCorrectLocalTimeTick() / 1000);
        sld_answer.value = (float)lastTime1 / data.allTime;
        // The slider moves linearly to 0 over the remaining seconds. Its completion clears the
        // quiz state and hides the top panel.
        guildTw = sld_answer.DOValue(0.0f, lastTime1, false).SetEase(Ease.Linear);
        guildTw.OnComplete(() =>
        {
            myAnswer = 0;

            // Elasticity is set to 0 while the top panel hides and restored to 0.1 by
            // Setscl_chatElasticity after the frame's layout update.
            scl_chat.elasticity = 0;
            guildAnswerData = null;
            currentGuildAnswer = null;

            contentChatTop.gameObject.SetActive(false);
            if (gameObject.activeInHierarchy)
            {
                StopCoroutine("Setscl_chatElasticity");
                StartCoroutine(Setscl_chatElasticity());
            }

            if (this.guildTw != null)
            {
                this.guildTw.Pause();
                DG.Tweening.Tween tw = this.guildTw;
                tw.Kill(false);
                this.guildTw = null;
            }

        });
        GuildAnswerTick();
    }

    /// <summary>
    /// Removes listeners before setting isOn to false, so resetting does not send an answer, and
    /// turns clicks back on for the next question.
    /// </summary>
    private void ClearAnswerToggleState()
    {
        for (int i = 0; i < answertoggles.Length; i++)
        {
            answertoggles[i].onValueChanged.RemoveAllListeners();
            answertoggles[i].isOn = false;
            answertoggles[i].GetComponent<Image>().raycastTarget = true;
        }
    }
    /// <summary>
    /// Kills any earlier countdown, then tweens a local variable from the remaining seconds to 0
    /// only to get a per-frame OnUpdate for that many seconds. last_time is reduced by deltaTime
    /// each frame and shown rounded up by one.
    /// </summary>
    private void GuildAnswerTick()
    {
        if (this.guildTimerTw != null)
        {
            this.guildTimerTw.Pause();
            DG.Tweening.Tween tw = this.guildTimerTw;
            tw.Kill(false);
            this.guildTimerTw = null;
        }
        if (JudageGuildAnswerIsDo())
        {
            long lastTime1 = (guildAnswerEndTime.Ticks / 10000000) - (TeldeRia.Util.TimeManager.GetCorrectLocalTimeTick() / 1000);

            float cd = lastTime1;
            float last_time = lastTime1;

            this.guildTimerTw = DOTween.To(() => cd, x => cd = x, 0, cd);
            this.guildTimerTw.OnUpdate(() =>
                 {
                     if (last_time < 0)
                     {
                         txt_answerLeftTime.text = String.Empty;
                     }
                     else if ((int)last_time + 1 < 60)
                     {
                         txt_answerLeftTime.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}"), ((int)last_time + 1) % 60);
                     }
                     else if ((int)last_time + 1 < 3600 && (int)last_time + 1 > 60)
                     {
                         txt_answerLeftTime.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}:{1:D2}"), ((int)last_time + 1) / 60, ((int)last_time + 1) % 60);
                     }
                     last_time -= UnityEngine.Time.deltaTime;
                 });
            this.guildTimerTw.OnComplete(() =>
            {
                if (this.guildTimerTw != null)
                {
                    this.guildTimerTw.Pause();
                    DG.Tweening.Tween tw = this.guildTimerTw;
                    tw.Kill(false);
                    this.guildTimerTw = null;
                }
            });
        }
    }


    void OnEnable()
    {
    }
    /// <summary>
    /// Kills all four quiz tweens with Kill(false), which skips their OnComplete handlers. Quiz
    /// state therefore stays as it is and the caller redraws the panel.
    /// </summary>
    private void ClearAllTween()
    {
        if (this.worldTw != null)
        {
            this.worldTw.Pause();
            DG.Tweening.Tween tw = this.worldTw;
            tw.Kill(false);
            this.worldTw = null;
        }
        if (this.worldTimerTw != null)
        {
            this.worldTimerTw.Pause();
            DG.Tweening.Tween tw = this.worldTimerTw;
            tw.Kill(false);
            this.worldTimerTw = null;
        }

        if (this.guildTw != null)
        {
            this.guildTw.Pause();
            DG.Tweening.Tween tw = this.guildTw;
            tw.Kill(false);
            this.guildTw = null;
        }
        if (this.guildTimerTw != null)
        {
            this.guildTimerTw.Pause();
            DG.Tweening.Tween tw = this.guildTimerTw;
            tw.Kill(false);
            this.guildTimerTw = null;
        }

    }
    /// <summary>
    /// Coroutine form of the guild countdown. Every 0.5 s it writes minutes and seconds while
    /// minutes are above zero, and seconds alone otherwise.
    /// </summary>
    IEnumerator AnswerCoroutineUpdate()
    {
        WaitForSeconds waitSec05 = new WaitForSeconds(0.5f);
        if (!JudageGuildAnswerIsDo())
        {
            yield return null;
        }
        else
        {
            while (guildAnswerEndTime > GameGlobal.GetCorrectDateTime())
            {
                yield return waitSec05;

                TimeSpan ts = guildAnswerEndTime - GameGlobal.GetCorrectDateTime();
                if (ts.Minutes > 0)
                {
                    txt_answerLeftTime.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}:{1:D2}"), ts.Minutes, ts.Seconds);
                }
                else
                {
                    txt_answerLeftTime.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}"), ts.Seconds);
                }
            }
        }
    }
    #endregion

    #region 世界限时问答
    private Tween worldTimerTw = null;
    /// <summary>
    /// The player's chosen world answer, 1..4, or 0 when none. It works like myAnswer for the guild
    /// quiz.
    /// </summary>
    private int worldmyAnswer = 0;
    private Toggle currentWorldAnswer = null;

    /// <summary>
    /// A world quiz is running while GlobalMethod holds its data and the corrected clock is before
    /// GlobalMethod.worldAnswerEndTime.
    /// </summary>
    private bool JudageWorldAnswerIsDo()
    {
        if (GlobalMethod.worldAnswerData != null && GameGlobal.GetCorrectDateTime() < GlobalMethod.worldAnswerEndTime)
        {
            return true;
        }
        return false;
    }

    private WorldAnswerNode worldNode_;
    private Tween worldTw = null;
    /// <summary>
    /// World version of GuildAnswerChatTop, shown only on the world channel. It adds null checks on
    /// the widgets, a level requirement from the WorldAnswercomeinNeed parameter, and a
    /// MainUI_ChatBox.ResetWorldAnwser call after answering or when the answer is revealed.
    /// </summary>
    private void WorldAnswerChatTop(WorldAnswerData data)
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        if (ChatChannelIndex != ChatChannelIndexes.World)
        {
            return;
        }

        if (ChatChannelIndex == ChatChannelIndexes.World && contentChatTop != null)
            contentChatTop.gameObject.SetActive(true);
        
        ClearAnswerToggleState();
        ClearAllTween();

        // Parsed on every call, and int.Parse throws if the parameter is missing or not an
        // integer. The answer listener compares the player's level against this value when a
        // toggle is clicked.
        int worldLevel = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["WorldAnswercomeinNeed"].Value);

        worldNode_ = DataTableManager.Get<ConfigWorldAnswerQuestion>().GetWorldAnswerXmlNodeByID(data.questionID);
        if (worldNode_ != null)
        {
            if (txt_answerTitle != null)
                txt_answerTitle.text = GameGlobal.GetLang("[天庭]:") + GameGlobal.GetLang(worldNode_.Question).Replace("|", data.roleName) + GameGlobal.GetLang(worldNode_.Respondent);
            if (answertoggles[0] != null)
                answertoggles[0].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(worldNode_.AnswerA);
            if (answertoggles[1] != null)
                answertoggles[1].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(worldNode_.AnswerB);
            if (answertoggles[2] != null)
                answertoggles[2].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(worldNode_.AnswerC);
            if (answertoggles[3] != null)
                answertoggles[3].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(worldNode_.AnswerD);
        }

        if (data.roleId == GameGlobal.Data.roleData.RoleID)
        {
            if (data.rightAnswer > 0 && data.rightAnswer < 5)
            {
                for (int i = 0; i < answertoggles.Length; i++)
                {
                    if (answertoggles[i] == null)
                        continue;
                    answertoggles[i].onValueChanged.RemoveAllListeners();
                    answertoggles[i].isOn = (i == (data.rightAnswer - 1));
                    answertoggles[i].GetComponent<Image>().raycastTarget = false;
                }

            }
            else
            {
                NKDebugTool.LogError("服务器没把出题者答案传过来");
            }
        }
        else if (data.rightAnswer == -1)
        {
            if (worldmyAnswer - 1 != -1 && currentWorldAnswer != null)
            {
                for (int i = 0; i < answertoggles.Length; i++)
                {
                    if ( answertoggles[i] == null)
                        continue;
                    answertoggles[i].onValueChanged.RemoveAllListeners();
                    answertoggles[i].isOn = (i == (worldmyAnswer - 1));
                    answertoggles[i].GetComponent<Image>().raycastTarget = false;
                }
            }
            else
            {
                for (int i = 0; i < answertoggles.Length; i++)
                {
                    if (answertoggles[i] == null)
                        continue;
                    int index = i;
                    answertoggles[i].onValueChanged.AddListener
                        ((ison) =>
                        {
                            if (ison)
                            {
                                // Below the required level the click is refused with a hint. The
                                // toggle stays on and the listener stays attached, so no request
                                // is sent.
                                if (GameGlobal.Data.roleData.Level >= worldLevel)
                                {
                                    for (int j = 0; j < answertoggles.Length; j++)
                                    {
                                        answertoggles[j].GetComponent<Image>().raycastTarget = false;
                                    }
                                    worldmyAnswer = index + 1;
                                    currentWorldAnswer = answertoggles[index];
                                    GameNetworkManager.Request_AnswerWorldProblem(worldmyAnswer);
                                    MainUI_ChatBox.instance.ResetWorldAnwser();
                                }
                                else
                                {
                                    HintMsgView.Hint(GameGlobal.GetLang(string.Format("{0}级开启世界问答", worldLevel)));
                                }

                            }
                        }
                        );
                }
            }
        }
        else if (data.rightAnswer > 0 && data.rightAnswer < 5)
        {
            MainUI_ChatBox.instance.ResetWorldAnwser();
            for (int i = 0; i < answertoggles.Length; i++)
            {
                if (answertoggles[i] == null)
                    continue;
                answertoggles[i].onValueChanged.RemoveAllListeners();
                answertoggles[i].isOn = (i == (data.rightAnswer - 1));
                answertoggles[i].GetComponent<Image>().raycastTarget = false;
            }
        }

        // Whole seconds left, truncated. For example, 45.9 s left gives 45, and the slider and
        // countdown both start from that.
        long lastTime1 = (GlobalMethod.worldAnswerEndTime.Ticks - TeldeRia.Util.TimeManager.GetCorrectDateTime().Ticks) / 10000000;
        if (sld_answer != null)
        {
            sld_answer.value = (float)lastTime1 / data.allTime;
            worldTw = sld_answer.DOValue(0.0f, lastTime1, false).SetEase(Ease.Linear);
            worldTw.OnComplete(() =>
            {
                worldmyAnswer = 0;
                if (scl_chat != null)
                    scl_chat.elasticity = 0;
                GlobalMethod.worldAnswerData = null;
                currentWorldAnswer = null;

                if (contentChatTop != null)
                    contentChatTop.gameObject.SetActive(false);
                if (gameObject.activeInHierarchy)
                {
                    StopCoroutine("Setscl_chatElasticity");
                    StartCoroutine(Setscl_chatElasticity());
                }
            
                if (this.worldTw != null)
                {
                    this.worldTw.Pause();
                    DG.Tweening.Tween tw = this.worldTw;
                    tw.Kill(false);
                    this.worldTw = null;
                }

            });
        }
        WorldAnswerTick();
    }
    /// <summary>
    /// World version of GuildAnswerTick. It uses the same rounding and the same 60 and 3600 format
    /// thresholds.
    /// </summary>
    private void WorldAnswerTick()
    {

        if (this.worldTimerTw != null)
        {
            this.worldTimerTw.Pause();
            DG.Tweening.Tween tw = this.worldTimerTw;
            tw.Kill(false);
            this.worldTimerTw = null;
        }
        if (JudageWorldAnswerIsDo())
        {
            long lastTime1 = (GlobalMethod.worldAnswerEndTime.Ticks - TeldeRia.Util.TimeManager.GetCorrectDateTime().Ticks) / 10000000;

            float cd = lastTime1;
            float last_time = lastTime1;


            this.worldTimerTw = DOTween.To(() => cd, x => cd = x, 0, cd);

            this.worldTimerTw.OnUpdate(() =>
            {
                if (last_time < 0)
                {
                    if (txt_answerLeftTime != null)
                        txt_answerLeftTime.text = String.Empty;
                }
                else if ((int)last_time + 1 < 60)
                {
                    if (txt_answerLeftTime != null)
                        txt_answerLeftTime.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}"), ((int)last_time + 1) % 60);
                }
                else if ((int)last_time + 1 < 3600 && (int)last_time + 1 > 60)
                {
                    if (txt_answerLeftTime != null)
                        txt_answerLeftTime.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}:{1:D2}"), ((int)last_time + 1) / 60, ((int)last_time + 1) % 60);
                }
                last_time -= UnityEngine.Time.deltaTime;
            });
            this.worldTimerTw.OnComplete(() =>
            {
                if (this.worldTimerTw != null)
                {
                    this.worldTimerTw.Pause();
                    DG.Tweening.Tween tw = this.worldTimerTw;
                    tw.Kill(false);
                    this.worldTimerTw = null;
                }
            });
        }
    }
    /// <summary>
    /// Waits one frame and then for end of frame, so the hidden top panel's layout change applies
    /// before the scroll view regains its 0.1 elasticity.
    /// </summary>
    IEnumerator Setscl_chatElasticity()
    {
        yield return null;
        yield return new WaitForEndOfFrame();
        scl_chat.elasticity = 0.1f;
    }
    /// <summary>
    /// Coroutine form of the world countdown, updating every 0.5 s from
    /// GlobalMethod.worldAnswerEndTime.
    /// </summary>
    IEnumerator WorldAnswerCoroutineUpdate()
    {
        WaitForSeconds waitSec05 = new WaitForSeconds(0.5f);
        if (!JudageWorldAnswerIsDo())
        {
            yield return null;
        }
        else
        {
            while (GlobalMethod.worldAnswerEndTime > GameGlobal.GetCorrectDateTime())
            {
                yield return waitSec05;

                TimeSpan ts = GlobalMethod.worldAnswerEndTime - GameGlobal.GetCorrectDateTime();
                if (ts.Minutes > 0)
                {
                    txt_answerLeftTime.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}:{1:D2}"), ts.Minutes, ts.Seconds);
                }
                else
                {
                    txt_answerLeftTime.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}"), ts.Seconds);
                }
            }
        }
    }
    #endregion

    #region 设置频道
    /// <summary>
    /// Maps a tab to a display channel and a send mode: 0 World, 1 Faction, 2 Team, 3 Private, 4
    /// All, 5 Battle, 6 System. Battle and System hide the input bar. Running quizzes are shown
    /// again on World and Faction.
    /// </summary>
    private void SetChannel(int i)
    {
        // Records the channel being left so RefreshChatAndriod can hide that channel's cached
        // rows.
        lastChannel = ChatChannelIndex;
        LastChannelIndex = i;
        GlobalMethod.PlayUISound("ui_4", "ui");
        obj_bottom.SetActive(true);
        contentChatTop.gameObject.SetActive(false);
        switch (i)
        {
            case 0:
                ChatChannelIndex = ChatChannelIndexes.World;
                SetSendMode(1);
                if (JudageWorldAnswerIsDo())
                {
                    contentChatTop.gameObject.SetActive(true);
                    WorldAnswerChatTop(GlobalMethod.worldAnswerData);
                }
                break;
            case 1:
                ChatChannelIndex = ChatChannelIndexes.Faction;
                SetSendMode(2);
                if (JudageGuildAnswerIsDo())
                {
                    contentChatTop.gameObject.SetActive(true);
                    GuildAnswerChatTop(guildAnswerData);
                }
                break;
            case 2:
                ChatChannelIndex = ChatChannelIndexes.Team;
                SetSendMode(3);
                break;
            case 3:
                ChatChannelIndex = ChatChannelIndexes.Private;
                SetSendMode(4);
                break;
            case 4:
                ChatChannelIndex = ChatChannelIndexes.All;
                SetSendMode(0);
                break;
            case 5:
                ChatChannelIndex = ChatChannelIndexes.Battle;
                obj_bottom.SetActive(false);
                break;
            case 6:
                ChatChannelIndex = ChatChannelIndexes.System;
                obj_bottom.SetActive(false);
                break;
        }
        // bInit is true only during this RefreshChat, so switching to a channel not scrolled to
        // the bottom still resets the unread counter.
        bInit = true;
        RefreshChat();
        bInit = false;
    }

    /// <summary>
    /// Handler for SetChannelFromOutside. Turning toggle i on fires its listener, which runs
    /// SetChannel when i differs from lastIndex.
    /// </summary>
    private void SetToggleIsOn(int i)
    {
        for (int m = 0; m < toggles.Length; m++)
        {
            toggles[i].isOn = false;
        }
        toggles[i].isOn = true;
    }

    /// <summary>
    /// Refreshes only when the new message's type matches the channel on display. The Private
    /// channel has no case here, so it refreshes for every type.
    /// </summary>
    private void RefreshChatWithType(ChatTypeIndexes cti)
    {
        switch (ChatChannelIndex)
        {
            case ChatChannelIndexes.All:
                if (cti != ChatTypeIndexes.Map)
                    return;
                break;
            case ChatChannelIndexes.World:
                if (cti != ChatTypeIndexes.World)
                    return;
                break;
            case ChatChannelIndexes.Faction:
                if (cti != ChatTypeIndexes.Faction)
                    return;
                break;
            case ChatChannelIndexes.Team:
                if (cti != ChatTypeIndexes.Team)
                    return;
                break;
            case ChatChannelIndexes.System:
                if (cti != ChatTypeIndexes.System)
                    return;
                break;
            case ChatChannelIndexes.Battle:
                if (cti != ChatTypeIndexes.Battle)
                    return;
                break;

        }
        RefreshChat();
    }

    /// <summary>
    /// Channel whose list is displayed. SetChannel changes it, and it selects the GameChatLogic
    /// list in RefreshChat.
    /// </summary>
    private ChatChannelIndexes ChatChannelIndex = ChatChannelIndexes.World;
    /// <summary>
    /// Starts as Null so the first refresh creates an empty cache entry for it and hides nothing.
    /// </summary>
    private ChatChannelIndexes lastChannel = ChatChannelIndexes.Null;
    /// <summary>
    /// Does nothing while the view is inactive. It picks the GameChatLogic list for the displayed
    /// channel and renders it through RefreshChatAndriod.
    /// </summary>
    private void RefreshChat(bool isChangeChanel = false)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        // Measured before any rows are added, because new rows change the content height and would
        // make the check fail.
        bool bAtBottom = isAtBottom();

        List<ChatTextItem> needHandleChatTextItemList = null;
        switch (ChatChannelIndex)
        {
            case ChatChannelIndexes.All:
                needHandleChatTextItemList = GameChatLogic.MapChatTextList;
                break;
            case ChatChannelIndexes.World:
                needHandleChatTextItemList = GameChatLogic.WorldChatTextList;
                break;
            case ChatChannelIndexes.Faction:
                needHandleChatTextItemList = GameChatLogic.FactionChatTextList;
                break;
            case ChatChannelIndexes.Team:
                needHandleChatTextItemList = GameChatLogic.TeamChatTextList;
                break;
            case ChatChannelIndexes.Private:
                needHandleChatTextItemList = GameChatLogic.PrivateChatTextList;
                break;
            case ChatChannelIndexes.System:
                needHandleChatTextItemList = GameChatLogic.SystemChatTextList;
                break;
            case ChatChannelIndexes.Battle:
                needHandleChatTextItemList = GameChatLogic.BattleChatTextList;
                break;

        }

        // A channel with no list, such as Null, destroys the scroll view's children.
        if (needHandleChatTextItemList == null)
        {
            scl_chat.transform.DestroyChildren();
            return;
        }
        GameChatLogic.CheckAndHandleMessage();
        RefreshChatAndriod(needHandleChatTextItemList, bAtBottom, isChangeChanel, ChatChannelIndex);
    }

    /// <summary>
    /// Count behind the unread-messages button. It is reset when the view is at the bottom, when
    /// the button is clicked, or during a channel switch.
    /// </summary>
    private int unreadCount = 0;
    /// <summary>
    /// Shows the button with the count when it is above zero and hides it otherwise. activeSelf is
    /// checked before SetActive to skip redundant calls.
    /// </summary>
    private void UpdateMoreMsgBtn()
    {
        if (unreadCount > 0)
        {
            if (!btn_moreMsg.gameObject.activeSelf)
            {
                btn_moreMsg.gameObject.SetActive(true);
            }
            txt_moreMsg.text = string.Format(GameGlobal.GetLang("{0}条未读消息"), unreadCount);
        }
        else
        {
            if (btn_moreMsg.gameObject.activeSelf)
            {
                btn_moreMsg.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// For each channel, maps every message object to the row showing it. Rows of all channels
    /// share one content transform, and rows of inactive channels are only hidden.
    /// </summary>
    private Dictionary<ChatChannelIndexes, Dictionary<ChatTextItem, GameObject>> cacheChatItemObjDic =
         new Dictionary<ChatChannelIndexes, Dictionary<ChatTextItem, GameObject>>();
    /// <summary>
    /// Rows whose messages left their channel's list. They are cleared and reused in first-in,
    /// first-out order before any new row is created.
    /// </summary>
    private List<GameObject> noUsedItemList = new List<GameObject>();
    private List<ChatTextItem> removeChatItemsList = new List<ChatTextItem>();
    /// <summary>
    /// Hides the previous channel's rows, moves rows whose message left the list into the pool,
    /// then makes sure each message in the list has a visible row. For example, with rows cached
    /// for m1..m5 and a list of m2..m6, m1's row is cleared, and it becomes m6's row moved to the
    /// end.
    /// </summary>
    private void RefreshChatAndriod(List<ChatTextItem> chatTextItemList, bool bAtBottom, bool isChangeChanel, ChatChannelIndexes ccType)
    {
        
        if (!cacheChatItemObjDic.ContainsKey(ccType))
        {
            cacheChatItemObjDic[ccType] = new Dictionary<ChatTextItem, GameObject>();
        }

        if (!cacheChatItemObjDic.ContainsKey(lastChannel))
        {
            cacheChatItemObjDic[lastChannel] = new Dictionary<ChatTextItem, GameObject>();
        }
        if (lastChannel != ccType)
        {
            foreach (var keyPair in cacheChatItemObjDic[lastChannel])
            {
                if (keyPair.Value.activeSelf)
                {
                    keyPair.Value.gameObject.SetActive(false);
                }
            }
            lastChannel = ccType;
        }


        // Removals are gathered and applied after the loop, because a Dictionary cannot be changed
        // while foreach is running over it.
        foreach (var keyPair in cacheChatItemObjDic[ccType])
        {
            if (!chatTextItemList.Contains(keyPair.Key))
            {
                noUsedItemList.Add(keyPair.Value);
                removeChatItemsList.Add(keyPair.Key);
                keyPair.Value.GetComponent<ChatViewTextItem>().ClearContent();
            }
        }
        for (int i = 0; i < removeChatItemsList.Count; i++)
        {
            cacheChatItemObjDic[ccType].Remove(removeChatItemsList[i]);
        }
        removeChatItemsList.Clear();

        for (int j = 0; j < chatTextItemList.Count; j++)
        {
            if (cacheChatItemObjDic[ccType].ContainsKey(chatTextItemList[j]))
            {
                if (!cacheChatItemObjDic[ccType][chatTextItemList[j]].activeSelf)
                {
                    cacheChatItemObjDic[ccType][chatTextItemList[j]].gameObject.SetActive(true);
                }
            }
            else
            {
                GameObject newItemObj = null;
                if (noUsedItemList.Count > 0)
                {
                    newItemObj = noUsedItemList[0];
                    noUsedItemList.RemoveAt(0);
                    // A reused row is moved to the end of the content, so new messages appear
                    // below the ones already shown.
                    newItemObj.transform.SetAsLastSibling();
                }
                else
                {
                    newItemObj = UnityEngine.Object.Instantiate(prefabChatItem);
                    newItemObj.transform.SetParent(scl_chat.content.transform);
                    newItemObj.transform.localScale = Vector3.one;
                    newItemObj.transform.localPosition = Vector3.zero;
                    newItemObj.AddComponent<ChatViewTextItem>();
                    newItemObj.SetActive(true);
                }

                cacheChatItemObjDic[ccType][chatTextItemList[j]] = newItemObj;

                HandleTextOrVoiceAndriod(chatTextItemList[j], newItemObj.GetComponent<ChatViewTextItem>());
            }
        }

        // Unlike RefreshChat2, this path does not add to unreadCount, so the more-messages button
        // shows only a count left from earlier.
        if (bAtBottom)
        {
            unreadCount = 0;
            UpdateMoreMsgBtn();
            StartCoroutine(scrollToBottom());
        }
        else
        {
            if (bInit)
            {
                unreadCount = 0;
            }
            UpdateMoreMsgBtn();
        }

    }




    /// <summary>
    /// Waits one frame so the layout includes the new rows before jumping to the bottom (0).
    /// </summary>
    IEnumerator scrollToBottom()
    {
        yield return null;
        scl_chat.verticalNormalizedPosition = 0;
    }

    /// <summary>
    /// Text containing filtered words from another player is skipped, so its row stays empty. Your
    /// own messages and those with FromRoleID -1 are shown. Voice text is run through
    /// ReplaceDirtyWord, and the cleaned text is written back into the shared ChatTextItem.
    /// </summary>
    private void HandleTextOrVoiceAndriod(ChatTextItem chatItem, ChatViewTextItem textItemTemplet)
    {
        if (chatItem.ChatType == ChatType.TextOrSymbol)
        {
            if (GlobalMethod.IncludeReplaceFilterFileds(chatItem.TextMsg))
            {
                if (chatItem.FromRoleID != GameGlobal.Data.RoleID && chatItem.FromRoleID != -1)
                {
                    return;
                }

            }

        }
        else if (chatItem.ChatType == ChatType.Voice)
        {
            string srcStr = chatItem.TextMsg;
            GlobalMethod.ReplaceDirtyWord(srcStr, ref srcStr, true);
            chatItem.TextMsg = srcStr;
        }

        textItemTemplet.SetContent(chatItem);



    }

    private List<ChatTextItem> needAddList = new List<ChatTextItem>();
    private List<GameObject> needDeleteList = new List<GameObject>();
    private List<ChatTextItem> needUpdateList = new List<ChatTextItem>();
    private List<ChatViewTextItem> shownChatViewTextItemList = new List<ChatViewTextItem>();
    private List<ChatTextItem> shownItemList = new List<ChatTextItem>();
    private string[] NamePrefix = new string[] { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j" };
    private List<GameObject> noUsePrefabs = new List<GameObject>();

    /// <summary>
    /// Rebuilds from the children currently under the content. Rows whose message left the list are
    /// cleared, scaled to zero and moved under the scroll rect into noUsePrefabs. Each message is
    /// then updated in place or given a pooled row, and every newly shown one adds to unreadCount.
    /// </summary>
    private void RefreshChat2(List<ChatTextItem> chatTextItemList, bool bAtBottom, bool isChangeChanel)
    {
        needAddList.Clear();
        needDeleteList.Clear();
        needUpdateList.Clear();
        shownChatViewTextItemList.Clear();
        shownItemList.Clear();
        int count = scl_chat.content.transform.childCount;
        #region 当前scl中显示的已经存在的
        for (int i = 0; i < count; i++)
        {
            //找到所有的ChatViewTextItem，	根据现在scl中显示的内容，当数据更新的时候来决定有没有新增item
            if (scl_chat.content.transform.GetChild(i) == null)
            {
                continue;
            }
            ChatViewTextItem textItem = scl_chat.content.transform.GetChild(i).GetComponent<ChatViewTextItem>();
            if (textItem != null)
            {
                if (chatTextItemList.Contains(textItem.chatTextItem))
                {
                    needUpdateList.Add(textItem.chatTextItem);
                }
                else
                {
                    needDeleteList.Add(textItem.gameObject);
                }
                shownChatViewTextItemList.Add(textItem);
                shownItemList.Add(textItem.chatTextItem);
            }
        }
        count = needDeleteList.Count;
        for (int i = count - 1; i >= 0; i--)
        {
            GameObject itemObj = needDeleteList[i];
            ChatViewTextItem itemTemplet = itemObj.GetComponent<ChatViewTextItem>();
            itemTemplet.ClearContent();
            //put to not use list
            noUsePrefabs.Add(itemObj);
            itemObj.transform.localScale = Vector3.zero;
            itemObj.transform.SetParent(scl_chat.transform);
        }
        #endregion

        #region handle new add or not prefab message
        count = chatTextItemList.Count;
        // With more than 30 messages on a channel switch, the list is walked in three consecutive
        // thirds. Each third is handled the same way, so the result matches a single pass in
        // order.
        if (isChangeChanel && count > 30)
        {
            int oneThird = count / 3;
            for (int j = 0; j < oneThird; j++)
            {
                ChatTextItem chatItem = chatTextItemList[j];
                if (!shownItemList.Contains(chatItem))
                {
                    HandleTextOrVoice(chatTextItemList[j], j);
                    unreadCount += 1;
                }
                else
                {
                    int findResult = FindTextItem(shownChatViewTextItemList, chatItem);
                    if (findResult != -1)
                    {
                        HandleTextOrVoice(chatTextItemList[j], j, true, shownChatViewTextItemList[findResult]);
                    }
                }
            }
            #region 延迟添加也就是意味着为添加过的给移动到后边去
            for (int l = oneThird; l < oneThird * 2; l++)
            {
                ChatTextItem chatItem = chatTextItemList[l];
                if (!shownItemList.Contains(chatItem))
                {
                    HandleTextOrVoice(chatTextItemList[l], l);
                    unreadCount += 1;
                }
                else
                {
                    int findResult = FindTextItem(shownChatViewTextItemList, chatItem);
                    if (findResult != -1)
                    {
                        HandleTextOrVoice(chatTextItemList[l], l, true, shownChatViewTextItemList[findResult]);
                    }
                }
            }
            for (int k = oneThird * 2; k < count; k++)
            {
                ChatTextItem chatItem = chatTextItemList[k];
                if (!shownItemList.Contains(chatItem))
                {
                    HandleTextOrVoice(chatTextItemList[k], k);
                    unreadCount += 1;
                }
                else
                {
                    int findResult = FindTextItem(shownChatViewTextItemList, chatItem);
                    if (findResult != -1)
                    {
                        HandleTextOrVoice(chatTextItemList[k], k, true, shownChatViewTextItemList[findResult]);
                    }
                }
            }
            #endregion
        }
        else
        {
            for (int j = 0; j < count; j++)
            {
                ChatTextItem chatItem = chatTextItemList[j];
                if (!shownItemList.Contains(chatItem))
                {
                    HandleTextOrVoice(chatTextItemList[j], j);
                    unreadCount += 1;
                }
                else
                {
                    int findResult = FindTextItem(shownChatViewTextItemList, chatItem);
                    if (findResult != -1)
                    {
                        HandleTextOrVoice(chatTextItemList[j], j, true, shownChatViewTextItemList[findResult]);
                    }
                }
            }
        }

        if (bAtBottom)
        {
            unreadCount = 0;
            UpdateMoreMsgBtn();
            StartCoroutine(scrollToBottom());
        }
        else
        {
            if (bInit)
            {
                unreadCount = 0;
            }
            UpdateMoreMsgBtn();
        }
        #endregion

        //clear

        needAddList.Clear();
        needDeleteList.Clear();
        needUpdateList.Clear();
        shownChatViewTextItemList.Clear();

    }

    private void HandleTextOrVoice(ChatTextItem chatItem, int index, bool bExist = false, ChatViewTextItem textItemTemplet = null)
    {
        // The row name is a letter for each block of ten indexes followed by the index. For
        // example, index 23 gives "c23".
        string pre = NamePrefix[index / NamePrefix.Length] + index;
        if (chatItem.ChatType == ChatType.TextOrSymbol)
        {
            if (GlobalMethod.IncludeReplaceFilterFileds(chatItem.TextMsg))
            {
                if (chatItem.FromRoleID != GameGlobal.Data.RoleID && chatItem.FromRoleID != -1)
                {
                    return;
                }

            }

        }
        else if (chatItem.ChatType == ChatType.Voice)
        {
            string srcStr = chatItem.TextMsg;
            GlobalMethod.ReplaceDirtyWord(srcStr, ref srcStr, true);
            chatItem.TextMsg = srcStr;
        }

        if (bExist && textItemTemplet != null)
        {
            textItemTemplet.SetContent(chatItem);
            textItemTemplet.gameObject.name = pre + "ChatBoxTextItemEx";
        }
        else
        {
            GameObject itemObj = GetNoUseObj();
            textItemTemplet = itemObj.GetComponent<ChatViewTextItem>();
            if (null == textItemTemplet)
            {
                textItemTemplet = itemObj.AddComponent<ChatViewTextItem>();
            }
            textItemTemplet.gameObject.SetActive(true);
            textItemTemplet.SetContent(chatItem);
            textItemTemplet.gameObject.name = pre + "ChatBoxTextItemEx";
            textItemTemplet.transform.SetParent(scl_chat.content.transform);
            textItemTemplet.transform.localScale = Vector3.one;
            textItemTemplet.transform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// Takes the oldest row from noUsePrefabs, or instantiates the prefab when the pool is empty.
    /// HandleTextOrVoice parents and scales the row afterwards.
    /// </summary>
    private GameObject GetNoUseObj()
    {
        if (noUsePrefabs.Count > 0)
        {
            GameObject itemObj = noUsePrefabs[0];
            noUsePrefabs.RemoveAt(0);
            return itemObj;
        }
        GameObject newItem = GameObject.Instantiate(prefabChatItem);
        return newItem;
    }
    /// <summary>
    /// Linear search by reference equality. It returns the position of the row showing textItem, or
    /// -1.
    /// </summary>
    private int FindTextItem(List<ChatViewTextItem> itemList, ChatTextItem textItem)
    {
        int result = -1;
        int count = itemList.Count;
        for (int i = 0; i < count; i++)
        {
            if (itemList[i].chatTextItem == textItem)
            {
                result = i;
                break;
            }
        }
        return result;
    }


    #region 输入框相关
    /// <summary>
    /// Assigns the input text with bCorrect cleared, so the onValueChanged handler's doWordLimit
    /// returns at once for this change.
    /// </summary>
    private void setInputTextHandly(string txt)
    {
        bCorrect = false;
        ipf_textMsg.text = txt;
        bCorrect = true;
    }
    /// <summary>
    /// 增加表情
    /// </summary>
    /// <param name="eid">表情的ID</param>
    private void AddEmoji(int eid)
    {
        GlobalMethod.PlayUISound("ui_0", "ui");
        string oldInput = ipf_textMsg.text;
        string targetStr = oldInput + GameChatLogic.ChatSymbolDict[eid].ShowName;

        setInputTextHandly(targetStr);
        if (doWordLimit())
        {
            setInputRightShow();
        }
        else
        {
            ipf_textMsg.text = oldInput;
            setInputRightShow();
        }


    }
    /// <summary>
    /// Switches the input to the formatted overlay, hiding the raw text component, and anchors long
    /// text to the right so its end stays in view.
    /// </summary>
    private void setInputRightShow()
    {
        RefreshShowText();
        txt_show.gameObject.SetActive(true);
        ipf_textMsg.textComponent.gameObject.SetActive(false);
        if (txt_show.preferredWidth > nMaskWidth)
        {
            txt_show.alignment = TextAnchor.MiddleRight;
        }
        else
        {
            txt_show.alignment = TextAnchor.MiddleLeft;
        }
    }
    /// <summary>
    /// 刷新输入框右侧显示
    /// </summary>
    private void RefreshShowText()
    {
        if (SendChatChannelID == (int)ChatChannelIndexes.Private)
        {
            txt_show.text = getPriteChatShowText();
        }
        else
        {
            txt_show.text = ipf_textMsg.text;
        }
    }
    /// <summary>
    /// 获取私聊输入整理过的字符串
    /// </summary>
    /// <returns>The priteChat show text.</returns>
    private string getPriteChatShowText()
    {
        string _input = ipf_textMsg.text;
        string _show = string.Empty;
        if (!string.IsNullOrEmpty(_input) && _input[0] == '\\')
        {
            int index = _input.IndexOf(" ");
            if (index < 0)
            {
                index = _input.Length;
            }
            var name = _input.Substring(1, index - 1);
            _show = "<color=blue> " + name + "</color>" + _input.Substring(index);
        }
        else
        {
            _show = _input;
        }
        return _show;
    }
    /// <summary>
    /// 获取私聊数据中的玩家名字和消息
    /// </summary>
    /// <param name="str">私聊输入框的文本</param>
    /// <param name="roleName">玩家名字</param>
    /// <param name="msgTxt">消息</param>
    private void getPrivateRoleAndMsg(string str, out string roleName, out string msgTxt)
    {
        if (!string.IsNullOrEmpty(str) && str[0] == '\\')
        {
            int index = str.IndexOf(" ");
            if (index < 0)
            {
                index = str.Length;
            }
            roleName = str.Substring(1, index - 1);
            msgTxt = str.Substring(index);
        }
        else
        {
            roleName = string.Empty;
            msgTxt = str;
        }
    }
    #endregion

    #region 发送消息给服务器
    /// <summary>
    /// Channel captured when the recording started, or -1 when none is pending. sendMsg and
    /// CanSendVoice consume it, and resetVoiceState or a cancelled recording clear it.
    /// </summary>
    private int voiceSendChannel = -1;

    private void btnSendCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        sendMsg(ChatType.TextOrSymbol, string.Empty);
    }

    /// <summary>
    /// Clears the input first and puts the text back on every rejection except the whitespace
    /// check. For text it handles two console commands, resolves the channel and its gates, saves
    /// history, swaps item and pet labels for links, stamps the cooldown, sends, and may claim a
    /// red packet.
    /// </summary>
    private void sendMsg(ChatType chattype, string speMsg = "")
    {
        string msgContent = ipf_textMsg.text;
        ipf_textMsg.text = string.Empty;

        if (chattype == (int)ChatType.TextOrSymbol)
        {
            // A message is rejected only if it contains a space and every character is a space.
            // For example, "   " is dropped but " a" is sent, and other whitespace such as tabs
            // does not count.
            bool speace = true;
            if (msgContent.Contains(" "))
            {
                for (int i = 0; i < msgContent.Length; i++)
                {
                    if (msgContent[i] != ' ')
                    {
                        speace = false;
                        break;
                    }
                }
            }
            else
            {
                speace = false;
            }
            if (string.IsNullOrEmpty(msgContent) || speace)
            {
                return;
            }
            // "-map N" loads scene N instead of chatting. Convert.ToInt16 throws FormatException
            // if the rest is not a number.
            if (msgContent.IndexOf("-map ") == 0)
            {
                int nID = Convert.ToInt16(msgContent.Remove(0, 5));
                WorldSystem.Instance.LoadScene(nID, 60000, 80000, 0, () =>
                 {

                 });

                return;
            }
            else if (msgContent.IndexOf("-pos ") == 0)
            {
                int nX = Convert.ToInt16(msgContent.Split(' ')[1]);
                int nZ = Convert.ToInt16(msgContent.Split(' ')[2]);
                GameSystem.UpdateGameObjectLocalPosition(WorldSystem.Instance.PlayerSelfId, nX, 70f, nZ);
                return;
            }
        }

        string toRoleName = string.Empty;
        ChatTypeIndexes curChatType = ChatTypeIndexes.Map;

        #region 聊天选择的界面
        int sendMode = SendChatChannelID;
        // A voice message goes to the channel captured at record start. The value is cleared so
        // the next voice send captures anew.
        if (chattype == ChatType.Voice && voiceSendChannel != -1)
        {
            sendMode = voiceSendChannel;
            voiceSendChannel = -1;
        }
        switch (sendMode)
        {
            case (int)ChatChannelIndexes.All:
                curChatType = ChatTypeIndexes.Map;
                long nowTick = TeldeRia.Util.TimeManager.GetCorrectLocalTime() / 1000;
                long subTime = nowTick - lastCurrentTick;
                if (subTime < worldCurrentInterval)
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("您的发言太快了，请过{0}秒后再发言"), worldCurrentInterval - subTime));
                    ipf_textMsg.text = msgContent;
                    return;
                }
                break;
            case (int)ChatChannelIndexes.World:
                curChatType = ChatTypeIndexes.World;
                if (GameGlobal.Data.roleData.Level < 30)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("达到30级才可以在世界频道发言"));
                    ipf_textMsg.text = msgContent;
                    return;
                }
                long nowTick1 = TeldeRia.Util.TimeManager.GetCorrectLocalTime() / 1000;

                long subTime1 = nowTick1 - lastWorldTick;
                if (subTime1 < worldCurrentInterval)
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("您的发言太快了，请过{0}秒后再发言"), worldCurrentInterval - subTime1));
                    ipf_textMsg.text = msgContent;
                    return;
                }
                break;
            case (int)ChatChannelIndexes.Faction:
                curChatType = ChatTypeIndexes.Faction;
                if (GameGlobal.Data.roleData.Faction <= 0)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("您没有公会"));
                    ipf_textMsg.text = msgContent;
                    return;
                }
                break;
            case (int)ChatChannelIndexes.Team:
                curChatType = ChatTypeIndexes.Team;
                if (GameGlobal.Data.roleData.TeamID <= 0)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("您没有组队"));
                    ipf_textMsg.text = msgContent;
                    return;
                }
                break;
            case (int)ChatChannelIndexes.Private:
                curChatType = ChatTypeIndexes.Private;
                // msgContent is replaced by the text after the recipient name, so the history
                // below saves only the message part.
                getPrivateRoleAndMsg(msgContent, out toRoleName, out msgContent);
                break;

        }
        #endregion

        #region 历史文本保存
        // Only text is saved to history. A match earlier in the list shifts entries before it by
        // one and clears slot 0. The new entry is then appended with its goods selection, and the
        // oldest is dropped to keep five.
        if (chattype == (int)ChatType.TextOrSymbol)
        {
            for (int i = 0; i < 5; i++)
            {
                if (ChatView.lst_historyText[i].word == msgContent)
                {
                    for (int j = i; j > 0; j--)
                    {
                        ChatView.lst_historyText[j] = ChatView.lst_historyText[j - 1];
                    }

                    ChatView.lst_historyText[0].word = string.Empty;
                    ChatView.lst_historyText[0].goodsD = null;
                    ChatView.lst_historyText[0].goodsName = string.Empty;
                    break;
                }
            }
            HistoryItem hi = new HistoryItem(msgContent);
            hi.goodsD = choseGoods;
            hi.goodsName = goodsShowName;
            ChatView.lst_historyText.Add(hi);
            if (ChatView.lst_historyText.Count > 5)
            {
                ChatView.lst_historyText.RemoveAt(0);
            }
        }
        #endregion


        string msg = string.Empty;
        if (chattype == ChatType.Voice)
        {
            msg = speMsg;
        }
        else if (chattype == (int)ChatType.TextOrSymbol)
        {
            msg = msgContent;
        }
        // Every ASCII colon in the outgoing text becomes a full-width colon before sending.
        msg = msg.Replace(":", "：");
        if (chattype == ChatType.Voice)
        {

            long nTick = TeldeRia.Util.TimeManager.GetCorrectLocalTime() / 1000;
            switch (sendMode)
            {
                case (int)ChatChannelIndexes.All:
                    lastCurrentTick = nTick;
                    break;
                case (int)ChatChannelIndexes.World:
                    lastWorldTick = nTick;
                    break;
            }
            HintMsgView.Hint(GameGlobal.GetLang("录音发送成功"));
            GameNetworkManager.SendChat((int)curChatType, GameGlobal.FormatRoleName(GameGlobal.Data.roleData), toRoleName, msg, chattype, 0, 0);
        }
        else
        {
            bool hasGoodsMsg = false;
            if (goodsShowName != String.Empty && choseGoods != null)
            {


                // The item link uses the key GoodsShow_<roleId>_<item id> and is colored by the
                // item's quality. The display name uses the raw title, while the input label from
                // addGoods uses the GetLang title.
                GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(choseGoods.GoodsID);
                string goodKey = string.Format("GoodsShow_{0}_{1}", GameGlobal.Data.RoleID, choseGoods.Id);
                string goodsName = string.Empty;
                
                if (choseGoods.Forge_level > 0)
                {
                    goodsName = string.Format("[{0} +{1}]", gn.Title, choseGoods.Forge_level);
                }
                else
                {
                    goodsName = string.Format("[{0}]", gn.Title);
                }
                string showName = goodsName;
                string showText = string.Format("<a href={0}><color=#{1}>{2}</color></a>", goodKey, GetGoodsColor(gn.QualityID), showName);
                msg = msg.Replace(goodsShowName, showText);
                hasGoodsMsg = true;

            }

            bool hasPetMsg = false;
            if (petShowName != String.Empty && curPet != null)
            {
                string goodKey = string.Format("PetsShow_{0}_{1}", GameGlobal.Data.RoleID, curPet.CuPetData.ClientPetData.DbID);

                string goodsName = string.Format("[{0}]", curPet.CuPetData.ClientPetData.PetName);

                string showName = goodsName;
                string showText = string.Format("<a href={0}><color=#{1}>{2}</color></a>", goodKey, GetGoodsColor(curPet.CuPetData.ClientPetData.quality), showName);
                msg = msg.Replace(petShowName, showText);
                hasPetMsg = true;
            }
            // The client legality check applies only to plain text. On failure the processed
            // message goes back into the input and nothing is sent or stamped.
            if (chattype != ChatType.Voice && (!hasGoodsMsg) && (!hasPetMsg) && (!GlobalMethod.isLegalStringclient(msg)))
            {
                ipf_textMsg.text = msg;
                return;
            }


            long nTick = TeldeRia.Util.TimeManager.GetCorrectLocalTime() / 1000;
            switch (sendMode)
            {
                case (int)ChatChannelIndexes.All:
                    lastCurrentTick = nTick;
                    break;
                case (int)ChatChannelIndexes.World:
                    lastWorldTick = nTick;
                    break;
            }
            GameNetworkManager.SendChat((int)curChatType, GameGlobal.FormatRoleName(GameGlobal.Data.roleData), toRoleName, msg, chattype, 0, 0);
            //红包强制抢
            if (curChatType == ChatTypeIndexes.World)
            {
                if (GameGlobal.Data.RedWorld != null)
                {
                    for (int i = 0; i < GameGlobal.Data.RedWorld.Count; i++)
                    {
                        if (GameGlobal.Data.RedWorld[i].state == 1 && GameGlobal.Data.RedWorld[i].secondType == 2 && msg.Equals(GameGlobal.Data.RedWorld[i].content))
                        {
                            GameNetworkManager.RobRedPacket(GameGlobal.Data.RedWorld[i].dbID, 1);
                            return;
                        }
                    }
                }
            }
            else if (curChatType == ChatTypeIndexes.Faction)
            {
                if (GameGlobal.Data.RedSociety != null)
                {
                    for (int i = 0; i < GameGlobal.Data.RedSociety.Count; i++)
                    {
                        if (GameGlobal.Data.RedSociety[i].state == 1 && GameGlobal.Data.RedSociety[i].secondType == 2 && msg.Equals(GameGlobal.Data.RedSociety[i].content))
                        {
                            GameNetworkManager.RobRedPacket(GameGlobal.Data.RedSociety[i].dbID, 2);
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the same channel gates as sendMsg without sending. It also consumes voiceSendChannel,
    /// so a later voice sendMsg falls back to SendChatChannelID.
    /// </summary>
    public bool CanSendVoice()
    {
        int sendMode = SendChatChannelID;
        if (voiceSendChannel != -1)
        {
            sendMode = voiceSendChannel;
            voiceSendChannel = -1;
        }
        switch (sendMode)
        {
            case (int)ChatChannelIndexes.All:
                long nowTick = TeldeRia.Util.TimeManager.GetCorrectLocalTime() / 1000;
                long subTime = nowTick - lastCurrentTick;
                if (subTime < worldCurrentInterval)
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("您的发言太快了，请过{0}秒后再发言"), worldCurrentInterval - subTime));
                    return false;
                }
                break;
            case (int)ChatChannelIndexes.World:
                if (GameGlobal.Data.roleData.Level < 30)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("达到30级才可以在世界频道发言"));
                    return false;
                }
                long nowTick1 = TeldeRia.Util.TimeManager.GetCorrectLocalTime() / 1000;
                long subTime1 = nowTick1 - lastWorldTick;
                if (subTime1 < worldCurrentInterval)
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("您的发言太快了，请过{0}秒后再发言"), worldCurrentInterval - subTime1));
                    return false;
                }
                break;
            case (int)ChatChannelIndexes.Faction:
                if (GameGlobal.Data.roleData.Faction <= 0)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("您没有公会"));
                    return false;
                }
                break;
            case (int)ChatChannelIndexes.Team:
                if (GameGlobal.Data.roleData.TeamID <= 0)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("您没有组队"));
                    return false;
                }
                break;
        }
        return true;
    }
    #endregion

    #region 物品道具选择
    /// <summary>
    /// Pool of goods icons under scl_goods, reused by position. Extra icons are hidden instead of
    /// destroyed.
    /// </summary>
    private List<PackItem> lstPackItems = new List<PackItem>();
    string goodsShowName = string.Empty;
    /// <summary>
    /// Fills the goods tab from ConfigGoods.SortByType. The equip icon is turned on for weapons and
    /// magic weapons whose Using is above zero.
    /// </summary>
    private void refreshShowGoods()
    {
        List<GoodsData> myGoods = DataTableManager.Get<ConfigGoods>().SortByType();

        for (int i = 0; i < myGoods.Count; i++)
        {
            PackItem itemTemplet;
            if (lstPackItems.Count > i)
            {
                itemTemplet = lstPackItems[i];
                itemTemplet.gameObject.SetActive(true);
                itemTemplet.GoodInfo = myGoods[i];
                if (DataTableManager.Get<ConfigGoods>().IsWeapon(myGoods[i].GoodsID) || DataTableManager.Get<ConfigGoods>().IsMagicWeapon(myGoods[i].GoodsID))
                {
                    if (myGoods[i].Using > 0 && null != itemTemplet._equipeIcon)
                    {
                        itemTemplet._equipeIcon.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                itemTemplet = GlobalMethod.NEW<PackItem>(null);

                itemTemplet.transform.SetParent(scl_goods.content, false);
                itemTemplet.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                lstPackItems.Add(itemTemplet);
                itemTemplet.GoodInfo = myGoods[i];
                // The click handler is attached only when an icon is created. It reads s.GoodInfo
                // at click time, so a reused icon reports its current goods.
                itemTemplet.ClickItem = (s) =>
                {
                    addGoods(s.GoodInfo);
                };

                if (DataTableManager.Get<ConfigGoods>().IsWeapon(myGoods[i].GoodsID) || DataTableManager.Get<ConfigGoods>().IsMagicWeapon(myGoods[i].GoodsID))
                {
                    if (myGoods[i].Using > 0 && null != itemTemplet._equipeIcon)
                    {
                        itemTemplet._equipeIcon.gameObject.SetActive(true);
                    }
                }
            }
        }
        for (int i = myGoods.Count; i < lstPackItems.Count; i++)
        {
            lstPackItems[i].gameObject.SetActive(false);
        }

    }

    GoodsData choseGoods = null;
    /// <summary>
    /// Selects an item and puts its label, with +level when forged, into the input. It replaces the
    /// previous item label if that is still present, otherwise appends, and restores everything if
    /// the limit trimmed the text.
    /// </summary>
    private void addGoods(GoodsData gd)
    {
        GlobalMethod.PlayUISound("ui_0", "ui");
        choseGoods = gd;
        GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
        string oldshownName = goodsShowName;
        goodsShowName = string.Empty;
        if (gd.Forge_level > 0)
        {
            goodsShowName = string.Format("[{0} +{1}]", GameGlobal.GetLang(gn.Title), gd.Forge_level);
        }
        else
        {
            goodsShowName = string.Format("[{0}]", GameGlobal.GetLang(gn.Title));
        }

        string Input = ipf_textMsg.text;
        // When no item was chosen before, oldshownName is empty and Contains("") is true, so the
        // new label is appended.
        if (!Input.Contains(oldshownName))
        {
            oldshownName = string.Empty;
        }
        string targetStr = Input;
        if (oldshownName != String.Empty)
        {
            targetStr = Input.Replace(oldshownName, goodsShowName);
        }
        else
        {
            targetStr = Input + goodsShowName;
        }
        setInputTextHandly(targetStr);
        if (doWordLimit())
        {
            setInputRightShow();
        }
        else
        {
            ipf_textMsg.text = Input;
            setInputRightShow();
            choseGoods = null;
            goodsShowName = string.Empty;
        }

    }

    #endregion
    #region 装备右键查看

    /// <summary>
    /// Handles server message 365, registered in StartEx. A missing payload or goods ID 0 shows a
    /// hint. Otherwise the occupation is stored in EquipScoreMgr and the tips view is pushed for
    /// the chat display.
    /// </summary>
    private void showTip(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        GoodsByOccData gdp = e.protoObj as GoodsByOccData;
        if (gdp == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("该物品的信息已失效"));
            return;
        }
        if (gdp.goodsData == null || gdp.goodsData.GoodsID == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("查询物品信息失败"));
            return;
        }
        EquipScoreMgr.Share.otherOccupation = gdp.occupation;
        UISystem.Push(new TipsContext(new TipsData(gdp.goodsData, TipsSender.ChatDisplay)), false);
    }
    #endregion

    /// <summary>
    /// Set only while SetChannel refreshes, so RefreshChatAndriod resets unreadCount on a channel
    /// switch even when not at the bottom.
    /// </summary>
    bool bInit = false;
}
