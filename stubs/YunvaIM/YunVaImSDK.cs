// Stand-in for the Yunva voice chat SDK: there is no voice service or microphone here, so sign-in, recording and playback answer that they failed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace YunvaIM
{
    public class ImThirdLoginResp { public int result; public string msg; }
    public class ImRecordStopResp { public int result; public string msg; public uint time; }
    public class ImUploadFileResp { public int result; public string msg; public string fileurl; }
    public class ImSpeechStopResp { public int result; public string msg; public string text; public string url; }
    public class ImRecordFinishPlayResp { public int result; public string msg; }
    public class ImRecordVolumeNotify { public int v_volume; }

    public enum ProtocolEnum { IM_RECORD_VOLUME_NOTIFY }

    public static class EventListenerManager
    {
        static readonly Dictionary<ProtocolEnum, Action<object>> listeners = new Dictionary<ProtocolEnum, Action<object>>();
        /// <summary>
        /// Listeners are only stored here and never called, so no volume notification ever arrives,
        /// unlike the real SDK during a recording with volume enabled.
        /// </summary>
        public static void AddListener(ProtocolEnum protocol, Action<object> listener)
        {
            listeners.TryGetValue(protocol, out var l);
            listeners[protocol] = l + listener;
        }
    }

    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T theInstance;
        public static T instance
        {
            get
            {
                if (theInstance == null) theInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                return theInstance;
            }
        }
    }

    public class YunVaImSDK : MonoSingleton<YunVaImSDK>
    {
        const int Failed = -1;
        const string NoService = "no voice service";

        /// <summary>
        /// The response callback runs at once, before this call returns, rather than later when a
        /// voice server answers.
        /// </summary>
        public void YunVaOnLogin(string tt, string gameServerID, string[] wildCard, int readStatus, Action<ImThirdLoginResp> response)
        {
            response(new ImThirdLoginResp { result = Failed, msg = NoService });
        }
        public void RecordSetInfoReq(bool isOpenVolume) { }
        public void RecordStartRequest(string filePath, int speech, string ext) { }
        // Nothing was recorded, so the recording, its upload and its transcription each report failure.
        public void RecordStopRequest(Action<ImRecordStopResp> recordResponse, Action<ImUploadFileResp> uploadResponse, Action<ImSpeechStopResp> speechResponse)
        {
            recordResponse(new ImRecordStopResp { result = Failed, msg = NoService });
            uploadResponse(new ImUploadFileResp { result = Failed, msg = NoService });
            speechResponse(new ImSpeechStopResp { result = Failed, msg = NoService });
        }
        public void RecordStartPlayRequest(string filePath, string url, string ext, Action<ImRecordFinishPlayResp> response)
        {
            response(new ImRecordFinishPlayResp { result = Failed, msg = NoService });
        }
        public void RecordStopPlayRequest() { }
    }
}
