/*
 * Implements a hold-to-talk voice chat button for the World, Team and Faction channels. A click
 * opens a channel picker, and a press starts a recording through the YunVa SDK. Pointer exit and
 * re-entry switch between the recording and cancel overlays, and release stops the recording. The
 * SDK's speech-stop callback sends the uploaded URL, length and recognised text as one chat
 * message. The isStart, isCancel and recordSeconds_ fields carry state from StartRecord through
 * the pointer handlers to StopRecord.
 */
using TeldeRiaBaseLogic = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using System;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network;
using JalraNia.TeldeRiaEngine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using YunvaIM;

public class MainUIChatRecord : MonoBehaviour
{
    private Button btn_banghui;
    private Button btn_team;
    private Button btn_world;
    private UIPressAndClick btn_cur;
    private Text text_cur;
    private GameObject btns;
    private GameObject obj_recording;
    private GameObject obj_canceling;

    /// <summary>
    /// Selected channel as a ChatType cast to int. Set to World in Awake and changed only by the
    /// picker buttons.
    /// </summary>
    private int curType;
    /// <summary>
    /// Minimum number of seconds between two World voice messages, parsed in Awake from a system
    /// parameter. int.Parse throws if the parameter is not numeric.
    /// </summary>
    private int worldCurrentInterval;
    private Boolean isCancel;
    private Boolean isStart;
    private Boolean bPermission = true;

    private string permissionStrAndroid = "未开启录音权限，无法发送语音，请前往设置中开启";
    private string permissionStrIOS = "该功能需要使用设备的麦克风\n\n请到设置->隐私->麦克风中允许该应用使用麦克风";

    /// <summary>
    /// realtimeSinceStartup of the last World send. It starts at 0, so the first World recording is
    /// blocked only while the game has run for less than the interval.
    /// </summary>
    private float lastVoiceTime;
    /// <summary>
    /// Elapsed recording time, advanced in 0.1-second steps by RecordTimeCount rather than read
    /// from a clock.
    /// </summary>
    private float recordSeconds_;
    private static Action<int> dud;
    private static Action<ImUploadFileResp> due;

    private void Awake()
    {
        btns = transform.Find("btns").gameObject;
        btn_cur = transform.Find("btn_cur/BG").GetComponent<UIPressAndClick>();
        text_cur = transform.Find("btn_cur/BG/Text").GetComponent<Text>();
        btn_banghui = transform.Find("btns/btn_banghui").GetComponent<Button>();
        btn_team = transform.Find("btns/btn_team").GetComponent<Button>();
        btn_world = transform.Find("btns/btn_world").GetComponent<Button>();
        obj_recording = transform.Find("obj_recording").gameObject;
        obj_canceling = transform.Find("obj_canceling").gameObject;
        btns.SetActive(false);
        obj_recording.SetActive(false);
        obj_canceling.SetActive(false);

        gameObject.SetActive(false);
        curType = (int)ChatType.World;
        btn_banghui.onClick.AddListener(
            delegate
            {
                curType = (int)ChatType.Faction;
                GlobalMethod.PlayUISound("ui_4", "ui");
                CloseBntsPanel();
            });
        btn_team.onClick.AddListener(
            delegate
            {
                curType = (int)ChatType.Team;
                GlobalMethod.PlayUISound("ui_4", "ui");
                CloseBntsPanel();
            });
        btn_world.onClick.AddListener(
            delegate
            {
                curType = (int)ChatType.World;
                GlobalMethod.PlayUISound("ui_4", "ui");
                CloseBntsPanel();
            });
        // The same UIPressAndClick drives both actions: a click opens the picker and a press
        // begins recording.
        btn_cur.Click += ShowBntsPanel;
        btn_cur.Press += StartRecord;
        // These pointer handlers act only while isStart is true, so pointer moves outside a
        // recording press are ignored.
        EventTriggerListener.Get(btn_cur.gameObject).onExit =
            delegate(GameObject o) { if (isStart) CancelRecord(); };
        EventTriggerListener.Get(btn_cur.gameObject).onEnter =
            delegate(GameObject o) { if (isStart) ResumeRecord(); };
        EventTriggerListener.Get(btn_cur.gameObject).onUp = delegate(GameObject o) { if (isStart) StopRecord(); };
        CloseBntsPanel();
        // Sets the button label before the first press, as the picker buttons do later through
        // CloseBntsPanel.
        worldCurrentInterval = int.Parse(GameGlobal.GetSystemParamByName("shijieliaotian"));
    }

    /// <summary>
    /// Marks the current recording for discard and shows the cancel overlay. StopRecord checks the
    /// flag when the pointer is released.
    /// </summary>
    private void CancelRecord()
    {
        NKDebugTool.Log("+++++CancelRecord++++++++");
        isCancel = true;
        obj_recording.SetActive(false);
        obj_canceling.SetActive(true);
    }

    private void ResumeRecord()
    {
        NKDebugTool.Log("+++++ResumeRecord++++++++");
        isCancel = false;
        obj_recording.SetActive(true);
        obj_canceling.SetActive(false);
    }

    /// <summary>
    /// Hides the picker, refreshes the channel label and shows the main button again. It is the
    /// reverse of ShowBntsPanel.
    /// </summary>
    private void CloseBntsPanel()
    {
        btns.SetActive(false);
        text_cur.text = GetTypeText();
        btn_cur.gameObject.SetActive(true);
    }

    /// <summary>
    /// Any curType other than Team or Faction falls back to the World label.
    /// </summary>
    private string GetTypeText()
    {
        switch (curType)
        {
            case (int)ChatType.World:
                return (GameGlobal.GetLang("世"));

            case (int)ChatType.Team:
                return (GameGlobal.GetLang("队"));

            case (int)ChatType.Faction:
                return (GameGlobal.GetLang("帮"));

            default:
                return (GameGlobal.GetLang("世"));
        }
    }

    /// <summary>
    /// The team button is shown only when the player is in a team.
    /// </summary>
    private void ShowBntsPanel()
    {
        if (TeamManager.IsHasTeam())
        {
            btn_team.gameObject.SetActive(true);
        }
        else
        {
            btn_team.gameObject.SetActive(false);
        }
        if (GameGlobal.Data.roleData.Faction > 0)
        {
            btn_banghui.gameObject.SetActive(true);
        }
        else
        {
            btn_banghui.gameObject.SetActive(true);
        }

        btns.SetActive(true);
        btn_cur.gameObject.SetActive(false);
    }

    /// <summary>
    /// isStart is set before the permission and rate checks. A later release therefore still
    /// reaches StopRecord even when recording never began.
    /// </summary>
    private void StartRecord()
    {
        isStart = true;
        isCancel = false;
        NKDebugTool.Log( @"++++StartRecord+++000+++");
        if (!SDKManager.IsAudioPermission())
        {
            bPermission = false;
        }
        else
        {
            bPermission = true;
        }
        if (!bPermission)
        {
            string[] btns = {GameGlobal.GetLang("关闭"), };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示： 麦克风被禁用"), GameGlobal.GetLang(permissionStrAndroid), btns,
                    delegate (int i) {  },
                    "microphoneRight", false, 0, 0, true, true);
            return;
        }
        NKDebugTool.Log(@"++++StartRecord+++111+++");
        // Example: with an interval of 30, lastVoiceTime 100 and now 120, the difference 20 is
        // less than 30, so a hint is shown and nothing is recorded. Team and Faction have no
        // limit.
        if (curType == (int)ChatType.World && (Time.realtimeSinceStartup - lastVoiceTime) < worldCurrentInterval)
        {
            HintMsgView.Hint(GameGlobal.GetLang("语音发送过快"));
            return;
        }
        NKDebugTool.Log(@"++++StartRecord+++222+++");
        obj_recording.SetActive(true);
        ChatView.SetMusicAndAudio();
        MonoSingleton<YunVaImSDK>.instance.RecordStopPlayRequest();
        LogicEvnetSystem.Publish("stopAllPlay", "ChatView");
        // The file name uses the current file time, so each recording gets its own .amr file in
        // persistent storage.
        string sameSoundWay = string.Format("{0}/{1}.amr", Application.persistentDataPath, DateTime.Now.ToFileTime());
        HintMsgView.Hint(GameGlobal.GetLang("开始录音"));
        MonoSingleton<YunVaImSDK>.instance.RecordStartRequest(sameSoundWay, 1, "");
        recordSeconds_ = 0;
        // Starts the 0.1-second tick that times the clip and enforces the length cap.
        InvokeRepeating("RecordTimeCount", 0f, 0.1f);
        
        
    }

    /// <summary>
    /// Each tick adds 0.1 seconds. After about 200 ticks (20 seconds) it stops the recording
    /// itself, so a held press cannot exceed that length.
    /// </summary>
    private void RecordTimeCount()
    {
        recordSeconds_ += 0.1f;
        if (recordSeconds_ >= 20)
        {
            StopRecord();
            recordSeconds_ = 0;
            CancelInvoke("RecordTimeCount");
        }
    }

    private void StopRecord()
    {
        isStart = false;
        NKDebugTool.Log("+++++stopRecord++++++++");
        // This is read before CancelInvoke. It is false when StartRecord returned early, so the
        // discard branch below does not stop an SDK recording that never started.
        bool recording = IsInvoking("RecordTimeCount");
        CancelInvoke("RecordTimeCount");
        obj_recording.SetActive(false);
        // Clips shorter than one second and cancelled clips stop the SDK recording without
        // sending anything, and restore music and audio.
        if (recording && (recordSeconds_ < 1 || isCancel))
        {
            MonoSingleton<YunVaImSDK>.instance.RecordStopRequest(delegate(ImRecordStopResp r) { },
                delegate(ImUploadFileResp u) { }, delegate(ImSpeechStopResp s) { });
            ChatView.ResetMusicAndAudio();
        }
        // When the clip is too short, the last recording is not sent, whether or not it was
        // cancelled.
        if (recordSeconds_ < 1)
        {
            HintMsgView.Hint( GameGlobal.GetLang( "您说话时间过短"));
            return;
        }
        if (isCancel)
        {
            return;
        }

        // The first callback writes this local and the speech-stop callback reads it. A message is
        // sent only if the record-stop result has set it to at least 1 by then.
        uint voiceLength = 0;
        HintMsgView.Hint(GameGlobal.GetLang("录音结束"));
        MonoSingleton<YunVaImSDK>.instance.RecordStopRequest(delegate(ImRecordStopResp data1)
        {
            if (data1.result == 0)
            {
                NKDebugTool.Log("vchat record success");
                // The SDK time is in milliseconds and uses integer division. For example, 2500
                // gives 2, while 900 leaves 0 and leads to the too-short hint.
                if (data1.time >= 1000)
                {
                    voiceLength = data1.time/1000;
                }
            }
            else
            {
                NKDebugTool.Log("vchat record failed " + data1.msg + " result: " + data1.result);
            }

            ChatView.ResetMusicAndAudio();
        },
        delegate (ImUploadFileResp data2)
        {
           
        },
        delegate (ImSpeechStopResp data3)
        {
            CancelInvoke("resetVoiceState");
            if (data3.result == 0)
            {
                NKDebugTool.Log("vchat upload success");
                if (voiceLength >= 1)
                {
                    string translationClean = data3.text;
                    // The message packs the URL, the whole-second length and the recognised text,
                    // separated by the "//#length//#" and "//#translation//#" markers.
                    sendMsg(ChatType.Voice,  data3.url + "//#length//#" + voiceLength + "//#translation//#" + translationClean);
                    NKDebugTool.Log("vchat upload success " + data3.url + "//#length//#" + voiceLength + "//#translation//#" + data3.text + "[filter]" + translationClean);
                }
                else if (voiceLength < 1) 
                {
                    HintMsgView.Hint(GameGlobal.GetLang("您说话时间过短"));
                }
            }
            else
            {
                NKDebugTool.Log("vchat upload failed " + data3.msg + " result: " + data3.result);
            }

            // Resets the length so a later callback on this closure cannot reuse it.
            voiceLength = 0;
            HintMsgView.HideNetWaiting();
        });
    }

    /// <summary>
    /// The channel comes from curType, not from the chattype argument. An unknown curType stays on
    /// World, and only World sends update lastVoiceTime for the rate limit.
    /// </summary>
    private void sendMsg(ChatType chattype, string speMsg = "")
    {
        string myguildname = "";
        int channel = (int)TeldeRiaBaseLogic.ChatTypeIndexes.World;
        switch (curType)
        {
            case (int)ChatType.World:
                channel = (int)TeldeRiaBaseLogic.ChatTypeIndexes.World;
                lastVoiceTime = Time.realtimeSinceStartup;
                break;
            case (int)ChatType.Team:
                channel = (int)TeldeRiaBaseLogic.ChatTypeIndexes.Team;
                break;
            case (int)ChatType.Faction:
                channel = (int)TeldeRiaBaseLogic.ChatTypeIndexes.Faction;
                break;
        }
        string temp = speMsg;
        // Every ASCII colon in the assembled string is replaced with the full-width colon before
        // it is sent.
        temp = temp.Replace(":", ("："));
        NKDebugTool.Log(channel + "+++++sendMsg+++++" + temp);
        GameNetworkManager.SendChat(channel, GameGlobal.FormatRoleName(GameGlobal.Data.roleData), myguildname, temp,
           TeldeRiaBaseLogic.ChatType.Voice, 0, 0);
    }
}
