/*
 * Runs a push-to-talk voice chat button on the main UI. A short tap opens a channel picker when
 * the player has a team or a faction. Holding for more than half a second starts a recording
 * through the YunvaIM SDK, unless a recording was started less than 3 seconds earlier. Dragging
 * off the button marks the recording as cancelled, and dragging back resumes it. On release,
 * stopRecord asks the SDK to stop and upload, and the upload callback sends the file URL and
 * length as a voice message on the current channel. Game music and ambient sound are muted while
 * recording and restored when it stops.
 */
using UnityEngine.UI;
using UnityEngine;
using TeldeRia.Common;
using System;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Util;
using LitJson;
using TeldeRia.Client;
using TeldeRia.Client.Scene;
using TeldeRia.Common.EvnetSystem;

public class MainUIChatRecord2 : MonoBehaviour
{
    /// <summary>
    /// Recording state shared by the pointer handlers and stopRecord: 0 idle, 1 recording, 2
    /// recording that will be discarded on release.
    /// </summary>
    private int recordState = 0;

    private Transform tr_record;
    private GameObject obj_recording;
    private GameObject obj_canceling;

    private Text textCurChanel;
    private Button btn_world;
    private Button btn_faction;
    private Button btn_team;

    private GameObject btns;

    /// <summary>
    /// Current voice channel, set to 2 by btn_world, 3 by btn_faction and 4 by btn_team;
    /// ShowTextCur and sendMsg both switch on these three values.
    /// </summary>
    private int curChanl = 2;

    /// <summary>
    /// While isStartPress is set, Update adds frame time to pressTime and starts recording once it
    /// passes 0.5 seconds.
    /// </summary>
    private bool isStartPress;
    private float pressTime;

    float worldCurrentInterval = 0;

    //0.5s
    float statisticTime = 0.5f;

    /// <summary>
    /// Real time when the button went down; onUp compares the release against statisticTime to tell
    /// a tap from a hold.
    /// </summary>
    private float pressTime2;

    Image imageCurChanel;

    //语音按钮的cd时间
    float CDtimeRecord = 0f;
    /// <summary>
    /// Set when Update refuses a hold because of the cooldown. While it is true, every release
    /// returns early, so even taps do nothing until a later hold passes the cooldown and clears it.
    /// </summary>
    bool isCDtimeRecordIng = false;

    bool bPermission = true;
    string permissionStrAndroid = "未开启录音权限，无法发送语音，请前往设置中开启";
    string permissionStrIOS = "该功能需要使用设备的麦克风\n\n请到设置->隐私->麦克风中允许该应用使用麦克风";

    private int voiceSendChannel = -1;
    float tempTime = 0;

    private bool CloseGameMusic;
    private bool CloseGameAudio;
    /// <summary>
    /// Set when the 20-second cap has already stopped the recording, so the later release does not
    /// call stopRecord a second time.
    /// </summary>
    private bool isTimeOut;

    /// <summary>
    /// Looks up every child by fixed path, so renaming a child in the prefab makes Find or
    /// GetComponent fail here. It then wires the button handlers and puts the UI in its idle state.
    /// </summary>
    private void Awake()
    {
        tr_record = transform.Find("tr_record");
        textCurChanel = transform.Find("tr_record/Text").GetComponent<Text>();
        imageCurChanel = transform.Find("tr_record/icon").GetComponent<Image>();
        obj_recording = transform.Find("obj_recording").gameObject;
        obj_canceling = transform.Find("obj_canceling").gameObject;

        btns = transform.Find("btns").gameObject;
        btn_world = transform.Find("btns/btn_world").GetComponent<Button>();
        btn_faction = transform.Find("btns/btn_faction").GetComponent<Button>();
        btn_team = transform.Find("btns/btn_team").GetComponent<Button>();


        // The voice event re-runs the channel check, so a channel the player has lost falls back
        // to one they can use.
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_VOICE, LogicEventName.GROUP_UI, ChangeTxtTips);

        btn_world.onClick.AddListener(() =>
        {
            curChanl = 2;

            btns.SetActive(false);
            tr_record.gameObject.SetActive(true);

            ShowTextCur();
            GlobalMethod.PlayUISound("ui_4", "ui");
        });
        btn_faction.onClick.AddListener(() =>
        {
            curChanl = 3;

            btns.SetActive(false);
            tr_record.gameObject.SetActive(true);
            ShowTextCur();
            GlobalMethod.PlayUISound("ui_4", "ui");
        });
        btn_team.onClick.AddListener(() =>
        {
            curChanl = 4;

            btns.SetActive(false);
            tr_record.gameObject.SetActive(true);
            ShowTextCur();
            GlobalMethod.PlayUISound("ui_4", "ui");
        });

        // On desktop platforms only a hint is shown. Elsewhere this just starts the hold timer,
        // and Update decides whether recording begins.
        EventTriggerListener.Get(tr_record.gameObject).onDown = o =>
        {
            NKDebugTool.Log("+++++startRecord+++++");

            if (Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.WindowsEditor)
            {
                HintMsgView.Hint(GameGlobal.GetLang("桌面端暂未开放此功能，敬请期待"));
            }
            else
            {
                pressTime = 0;
                pressTime2 = Time.realtimeSinceStartup;
                isStartPress = true;
                GlobalMethod.PlayUISound("ui_4", "ui");
            }
        };
        // Example: a release 0.3 s after the press counts as a tap and opens the picker if a team
        // or faction exists. A release 0.8 s after the press ends the recording that Update
        // started at 0.5 s.
        EventTriggerListener.Get(tr_record.gameObject).onUp = o =>
        {
            if (isCDtimeRecordIng)
            {
                isStartPress = false;
                return;
            }

            NKDebugTool.Log("+++++stopRecord+++++");

            if (Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.WindowsEditor)
            {
            }
            else
            {
                isStartPress = false;

                if (Time.realtimeSinceStartup - pressTime2 < statisticTime)
                {
                    NKDebugTool.Log("+++++stopRecord+++1111111++");

                    bool has = false;
                    // The team and faction buttons are shown only for channels the player can use
                    // right now; the world button is always available.
                    if (TeamManager.IsHasTeam())
                    {
                        has = true;

                        btn_team.gameObject.SetActive(true);
                    }
                    else
                    {
                        btn_team.gameObject.SetActive(false);
                    }
                    if (GameGlobal.Data.CurrentSession.roleData.Faction != 0)
                    {
                        has = true;
                        btn_faction.gameObject.SetActive(true);
                    }
                    else
                    {
                        btn_faction.gameObject.SetActive(false);
                    }
                    if (has)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("点击切换语音频道，长按可发言"));
                        tr_record.gameObject.SetActive(false);
                        btns.SetActive(true);
                    }
                    else
                    {
                        NKDebugTool.Log("+++++stopRecord+++333++");
                        // The tap path with no other channel still calls stopRecord. With
                        // recordState 0 this only resets the UI and audio and asks the SDK to
                        // stop.
                        if (!isTimeOut)
                        {
                            stopRecord();
                        }
                    }
                }
                else
                {
                    NKDebugTool.Log("+++++stopRecord+++22222++");
                    if (!isTimeOut)
                    {
                        stopRecord();
                    }
                }
            }
        };
        // Leaving the button while recording switches to the cancel overlay. The release will then
        // discard the recording instead of sending it.
        EventTriggerListener.Get(tr_record.gameObject).onExit = o =>
        {
            NKDebugTool.Log("+++++cancelRecord+++++");
            cancelRecord();
        };
        EventTriggerListener.Get(tr_record.gameObject).onEnter = o =>
        {
            NKDebugTool.Log("+++++resumeRecord+++++");
            resumeRecord();
        };

        recordState = 0;
        obj_recording.SetActive(false);
        obj_canceling.SetActive(false);

        curChanl = 2;
        ShowTextCur();

        btns.SetActive(false);
        // The whole record button stays hidden when ChatView.closeYuyinBtn is set.
        if (ChatView.closeYuyinBtn)
        {
            tr_record.gameObject.SetActive(false);
        }
        else
        {
            tr_record.gameObject.SetActive(true);
        }
    }

    private void OnEnable()
    {
        //刷新当前频道展示
        ChangeTxtTips();
    }

    /// <summary>
    /// Moves curChanl off a channel the player cannot use. Starting from world, it prefers faction,
    /// then team. Example: a faction member on channel 2 becomes 3, while one on channel 4 with a
    /// team stays on 4.
    /// </summary>
    private void ChangeTxtTips()
    {
        if (curChanl == 4)
        {
            if (!TeamManager.IsHasTeam())
            {
                if (GameGlobal.Data.CurrentSession.roleData != null && GameGlobal.Data.CurrentSession.roleData.Faction != 0)
                {
                    curChanl = 3;
                    ShowTextCur();
                }
                else
                {
                    curChanl = 2;
                    ShowTextCur();
                }
            }
        }
        else if (curChanl == 3)
        {
            if (GameGlobal.Data.CurrentSession.roleData != null && GameGlobal.Data.CurrentSession.roleData.Faction == 0)
            {
                if (TeamManager.IsHasTeam())
                {
                    curChanl = 4;
                    ShowTextCur();
                }
                else
                {
                    curChanl = 2;
                    ShowTextCur();
                }
            }
        }
        else if (curChanl == 2)
        {
            if (GameGlobal.Data.CurrentSession.roleData != null && GameGlobal.Data.CurrentSession.roleData.Faction != 0)
            {
                curChanl = 3;
                ShowTextCur();
            }
            else if (TeamManager.IsHasTeam())
            {
                curChanl = 4;
                ShowTextCur();
            }
            else
            {
                curChanl = 2;
                ShowTextCur();
            }
        }
    }

    /// <summary>
    /// Each frame this turns a long press into a recording and closes the channel picker when a
    /// touch ends outside the record button.
    /// </summary>
    private void Update()
    {
        if (isStartPress)
        {
            pressTime += Time.deltaTime;
            if (pressTime > 0.5f)
            {
                isStartPress = false;
                pressTime = 0;

                //添加语音发言的频率控制
                if (Time.realtimeSinceStartup - CDtimeRecord < 3)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("操作频繁"));
                    isCDtimeRecordIng = true;
                    return;
                }
                else
                {
                    isCDtimeRecordIng = false;
                    CDtimeRecord = Time.realtimeSinceStartup;
                    startRecord();
                }
            }
        }

        if (Input.touchCount > 0)
        {
            // A touch ending anywhere outside tr_record hides the picker and brings the record
            // button back.
            if (Input.GetTouch(0).phase == TouchPhase.Ended && btns.activeInHierarchy)
            {
                if (RectTransformUtility.RectangleContainsScreenPoint(tr_record.GetComponent<RectTransform>(), Input.mousePosition, GameGlobal.UICamera))
                {
                    Debug.Log("+tr_record+");
                }
                else
                {
                    btns.SetActive(false);
                    tr_record.gameObject.SetActive(true);
                }
            }
        }

        if (obj_recording.activeInHierarchy || obj_canceling.activeInHierarchy)
        {
            if (Input.touchCount == 0)
            {
                tempTime += Time.deltaTime;
            }
            else
            {
                tempTime = 0;
            }
        }
        else
        {
            tempTime = 0;
        }
    }

    //当前频道展示
    private void ShowTextCur()
    {

        // Any value other than 2, 3 or 4 leaves the label and icon as they were.
        switch (curChanl)
        {
            case 2:
                textCurChanel.text = GameGlobal.GetLang("世");
                LanguagesManager.Instance.OnLoadSprite(imageCurChanel, "mainui", "NZ_yuyin_shi", false, false);
                break;
            case 3:
                textCurChanel.text = GameGlobal.GetLang("公");
                LanguagesManager.Instance.OnLoadSprite(imageCurChanel, "mainui", "NZ_yuyin_gong", false, false);
                break;
            case 4:
                textCurChanel.text = GameGlobal.GetLang("队");
                LanguagesManager.Instance.OnLoadSprite(imageCurChanel, "mainui", "NZ_yuyin_dui", false, false);
                break;
        }
    }

    private float recordSeconds_;

    /// <summary>
    /// Checks the platform permission, the microphone devices and the user authorization, and
    /// returns silently if any check fails. Only then does it enter state 1, mute game audio and
    /// start the SDK recording along with the 0.1-second tick.
    /// </summary>
    private void startRecord()
    {
        NKDebugTool.Log("+++++startRecord+++++");

        //Android检查权限
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android a denied permission returns here, after the request has been made.
            bPermission = AndroidPermissionMgr.CheckPermissionAndAsk("android.permission.RECORD_AUDIO");
            if (!bPermission)
            {
                return;
            }
        }

        //没有设备无法录制
        if (Microphone.devices == null || Microphone.devices.Length == 0)
        {
            return;
        }
        //无权限无法录制
        if (!Application.HasUserAuthorization(UserAuthorization.Microphone))
        {
            return;
        }

        if (!bPermission)
        {
            var btn = new string[] { GameGlobal.GetLang("关闭") };

            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示： 麦克风被禁用"), GameGlobal.GetLang(permissionStrAndroid), btn, (i) =>
            {
            }, "microphoneRight");
            return;
        }

        if (voiceSendChannel != -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("语音发送过快"));
            return;
        }

        isTimeOut = false;
        recordState = 1;
        obj_recording.SetActive(true);
        obj_canceling.SetActive(false);
        SetMusicAndAudio();
        // Stops any voice message currently playing through the SDK before the new recording
        // starts.
        YunvaIM.YunVaImSDK.instance.RecordStopPlayRequest();


        // The file name is the current local time in file-time ticks, so each recording gets its
        // own file under the persistent data path.
        string fileName = string.Format("{0}/{1}.amr", Application.persistentDataPath, System.DateTime.Now.ToFileTime());

        HintMsgView.Hint(GameGlobal.GetLang("开始录音"));

        YunvaIM.YunVaImSDK.instance.RecordStartRequest(fileName, 2, string.Empty);

        recordSeconds_ = 0f;

        InvokeRepeating("RecordTimeCount", 0f, 0.1f);
    }

    /// <summary>
    /// Silences background music, thunder, ambient sources and the player object's AudioSource for
    /// the length of the recording, and flags AudioResManager as recording.
    /// </summary>
    public void SetMusicAndAudio()
    {
        GameGlobal.BackgroundAudio43D.StopPlay();
        ThunderEffect.Share.StopAudio();

        AudioSourceLoader.Instance.PuaseAllEnvMusic(true);
        if (null != WorldSystem.Instance.PlayerSelf &&
            null != WorldSystem.Instance.PlayerSelf.GameObj)
        {
            WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<AudioSource>().Stop();
            WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<AudioSource>().clip = null;
        }

        ThunderEffect.Share.PlayAudio = false;

        AudioResManager.IsInRecord = true;
    }

    /// <summary>
    /// Undoes SetMusicAndAudio, restarting map music and ambient sound only when the player's
    /// settings have them switched on.
    /// </summary>
    public void ResetMusicAndAudio()
    {
        if (!GameGlobal.Data.SysSetting.CloseGameMusic)
        {
            GameGlobal.BackgroundAudio43D.PlayAudio(GameGlobal.GetMapMusicFileByCode(GameGlobal.Data.roleData.MapCode, false));
        }
        if (!GameGlobal.Data.SysSetting.CloseGameAudio)
        {
            AudioSourceLoader.Instance.PlayAllEnvMusic();
            if (RenderNKRain.Instance != null) RenderNKRain.Instance.PlayAudio();
        }

        ThunderEffect.Share.PlayAudio = true;

        AudioResManager.IsInRecord = false;
    }

    /// <summary>
    /// Called every 0.1 s by InvokeRepeating, so about 200 calls reach the 20-second cap. At the
    /// cap it sets isTimeOut and stops the recording itself.
    /// </summary>
    private void RecordTimeCount()
    {
        recordSeconds_ += 0.1f;

        //语音录制满20秒后停止录制
        if (recordSeconds_ >= 20)
        {
            isTimeOut = true;
            stopRecord();
            recordSeconds_ = 0;
            CancelInvoke("RecordTimeCount");
        }
    }

    /// <summary>
    /// Resolves the recording by recordState. State 1 keeps it for sending and only warns when it
    /// lasted under a second; state 2 discards it. The state is then reset to idle and the SDK is
    /// asked to stop and upload.
    /// </summary>
    private void stopRecord()
    {
        NKDebugTool.Log("+++++stopRecord+++++");

        CancelInvoke("RecordTimeCount");
        ResetMusicAndAudio();
        bool bSend = true;
        if (recordState == 1)
        {
            if (recordSeconds_ < 1)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您说话时间过短"));
            }
        }
        else if (recordState == 2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("已取消发送"));
            bSend = false;
        }
        else
        {
            voiceSendChannel = -1;
            recordState = 0;
            obj_recording.SetActive(false);
            obj_canceling.SetActive(false);
        }
        recordState = 0;
        obj_recording.SetActive(false);
        obj_canceling.SetActive(false);

        if (bSend)
        {
            // If the upload callback never arrives, resetVoiceState clears voiceSendChannel after
            // 10 seconds. A normal upload cancels this timer.
            Invoke("resetVoiceState", 10);
        }
        else
        {
            voiceSendChannel = -1;
        }

        // Captured by both SDK callbacks. The stop callback sets it and the upload callback reads
        // it, so a send depends on the stop callback running first.
        uint voiceLength = 0;

        //停止录音
        HintMsgView.Hint(GameGlobal.GetLang("录音结束"));
        YunvaIM.YunVaImSDK.instance.RecordStopRequest((data1) =>
        {
            if (data1.result == 0)
            {
                NKDebugTool.Log("weldaza record success");
                // The SDK reports the time in milliseconds and integer division rounds it down.
                // Example: 2500 becomes 2, and anything under 1000 leaves 0, so nothing is sent.
                if (data1.time >= 1000)
                {
                    voiceLength = data1.time / 1000;
                }
            }
            else
            {
                NKDebugTool.Log("weldaza record failed " + data1.msg + " result: " + data1.result);
                HintMsgView.Hint(GameGlobal.GetLang("录音失败尝试！"));
            }
        }, (data2) =>
        {
            if (data2.result != 0)
            {
                Debug.LogError("录音Error++data2++" + data2.result + "++" + data2.msg);
                HintMsgView.Hint(GameGlobal.GetLang("录音上传失败！"));
            }
            CancelInvoke("resetVoiceState");
            if (data2.result == 0)
            {
                NKDebugTool.Log("weldaza upload success");
                // A voice message is sent only if the upload succeeded, the recording lasted at
                // least one second and it was not cancelled. The payload joins the file URL with
                // #length# and the length in seconds.
                if (voiceLength >= 1 && bSend != false)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("录音开始发送"));
                    sendMsg(ChatType.Voice, data2.fileurl + "#length#" + voiceLength + "#translation#" + "              ");
                }
            }
            voiceLength = 0;
            HintMsgView.HideNetWaiting();
        }, (data3) =>
        {
        });
    }

    //按下语音按钮防止连续发言
    private void resetVoiceState()
    {
        voiceSendChannel = -1;
    }

    /// <summary>
    /// Only an active recording (state 1) can move to the cancel state; idle or already cancelled
    /// states are left alone.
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
    /// When the app goes to the background, an active recording is marked cancelled, so the next
    /// stopRecord discards it.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            cancelRecord();
        }
    }

    /// <summary>
    /// Moving back onto the button restores state 1, so a recording that was dragged off can still
    /// be sent.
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

    /// <summary>
    /// On the world channel, this enforces the send interval and a level of at least 30 before
    /// sending. Every ASCII colon in the payload is replaced with a full-width colon before it goes
    /// to GameNetworkManager.
    /// </summary>
    void sendMsg(ChatType chattype, string speMsg = "")
    {
        //添加全局聊天频率
        if (curChanl == 2)
        {
            // The interval is read once from the system parameter and cached. A value of 0 means
            // it has not been loaded, and int.Parse throws if the parameter is not numeric.
            if (worldCurrentInterval == 0)
            {
                worldCurrentInterval = int.Parse(GameGlobal.GetSystemParamByName("shijieliaotian"));
            }

            long nowTick = TimeManager.GetCorrectLocalTime() / 1000;
            // Example: with an interval of 30, a last send at 1000 and now at 1020, the gap of 20
            // is not over 30, so the hint asks the player to wait 10 seconds.
            if ((nowTick - ChatView.lastWorldTick) > worldCurrentInterval)//限制频率,单位秒
            {
                // The timestamp is stamped before the level check, so a player under level 30
                // still uses up the interval.
                ChatView.lastWorldTick = nowTick;
            }
            else
            {

                HintMsgView.Hint(string.Format(GameGlobal.GetLang("请等待{0}秒后再发言"), worldCurrentInterval - (nowTick - ChatView.lastWorldTick)));
                return;
            }

            if (GameGlobal.Data.roleData.Level < 30)
            {
                HintMsgView.Hint(GameGlobal.GetLang("达到30级才可以在世界频道发言"));
                return;
            }
        }

        string fromMsg = string.Empty;
        string SpeMsg = speMsg;
        SpeMsg = SpeMsg.Replace(":", "：");
        NKDebugTool.Log(curChanl + "+++++sendMsg+++++" + SpeMsg);
        GameNetworkManager.SendChat(curChanl, GameGlobal.FormatRoleName(GameGlobal.Data.roleData), fromMsg, SpeMsg, JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType.Voice, 0, 0);
        HintMsgView.Hint(GameGlobal.GetLang("语音发送成功"));
    }

    /// <summary>
    /// Runs the same world-channel interval and level checks as sendMsg and returns the result
    /// instead of sending. It loads the interval whatever the channel is.
    /// </summary>
    public bool CanSendVoice()
    {
        if (worldCurrentInterval == 0)
        {
            worldCurrentInterval = int.Parse(GameGlobal.GetSystemParamByName("shijieliaotian"));
        }

        //添加全局聊天频率
        if (curChanl == 2)
        {
            long nowTick = TimeManager.GetCorrectLocalTime() / 1000;
            if ((nowTick - ChatView.lastWorldTick) > worldCurrentInterval)//限制频率,单位秒
            {
                // A successful check stamps ChatView.lastWorldTick, so calling this uses up the
                // interval just as a send does.
                ChatView.lastWorldTick = nowTick;
            }
            else
            {

                HintMsgView.Hint(GameGlobal.GetLang(string.Format("请等待{0}秒后再发言", worldCurrentInterval - (nowTick - ChatView.lastWorldTick))));
                return false;
            }


            if (GameGlobal.Data.roleData.Level < 30)
            {
                HintMsgView.Hint(GameGlobal.GetLang("达到30级才可以在世界频道发言"));
                return false;
            }
        }

        return true;
    }
}
