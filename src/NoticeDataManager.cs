/*
 * Fetches the announcement list from the game server when the component wakes and decides whether
 * to show it automatically. Awake picks a language code, builds the request URL and starts the
 * request coroutine, whose parsed result backs NoticeData. CheckCanPushNotice compares that result
 * with the time and id kept in PlayerPrefs, which the notice view writes back through
 * RefreshNoticeTime and RefreshNoticeID once it opens. Until a request succeeds,
 * CheckCanPushNotice returns false.
 */
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NoticeDataManager : MonoBehaviour
{
    public enum Target
    {
        NoneTarget = 0,
        AndroidTestTarget,
        IphoneTestTarget,
        ReleaseTarget
    }

    public static NoticeDataManager Instance;
    private NoticeDataFormat m_NoticeData = null;

    //暂时先写死版本号
    private string m_Version = "1.0.0.1";
    private string m_channel_id = string.Empty;
    private string m_game_id = string.Empty;

    //用于切换语言 默认为中文 都有那些类型
    private string currentLang = "zh";
    string m_Platform = "haxy_androidNotice";
    //动态更新的本地保存公告信息的文件名
    string m_NoticeFileName = "NoticeFile.json";
    string m_NoticeUrl = "http://192.168.1.210"; //公告的服务器地址

    //这是请求公告的字符串
    string m_TargetNoticeUrl = string.Empty;

    string m_NoticeTimeKey = "m_NoticeTimeKey"; //存储公告推送时间的 key
    string m_NoticeIDKey = "m_NoticeIDKey"; //存储公告id的 key
    public Target m_UseTarget = Target.ReleaseTarget;

    public List<string> NoticeData
    {
        get
        {
            // Returns null rather than an empty list when nothing has loaded or the list is empty,
            // so callers must check for null before reading Count.
            List<string> _NoticeList = null;
            if (m_NoticeData != null && m_NoticeData.NoticeLists != null && m_NoticeData.NoticeLists.Count > 0)
                _NoticeList = m_NoticeData.NoticeLists;


            return _NoticeList;
        }
    }
    //这是作为备用的请求，当有环境问题请求不到的时候，就临时替换掉来请求
    private string TestURL = "http://debug.gameserver.example:8090/game/get_announce?game_id=YOUR_GAME_ID&channel_id=6000&version=1.0.0.1&lang=en";

    List<string> m_NoticeList = new List<string>();

    void Awake()
    {
        Instance = this;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
            m_Platform = "haxy_iosNotice";

        //先根据本地语言判断
        switch (GameGlobal.currentLanguage)
        {
            // Maps the game's language setting to the code sent in the request; for example Korean
            // becomes ko, and any unlisted setting falls back to zh.
            case "ChineseSimplified":
                currentLang = "zh";
                break;
            case "ChineseTraditional":
                currentLang = "zh_tw";
                break;
            case "Thai":
                currentLang = "th";
                break;
            case "English":
                currentLang = "en";
                break;
            case "Korean":
                currentLang = "ko";
                break;
            default:
                currentLang = "zh";
                break;
        }

        // The URL is built only here, so a later language change is not reflected when the request
        // is retried.
        m_TargetNoticeUrl = string.Format("{0}/game/get_announce?game_id={1}&channel_id={2}&version={3}&lang={4}",
       GameNetworkManager.m_NoticeIP, GameNetworkManager.GameId, SDKManager.Platform, m_Version, currentLang);

        GetNoticeDataFromServer(false);
    }

    /// <summary>
    /// 每次获取新的服务器list 从服务器请求公告信息
    /// </summary>
    /// <param name="isAuto"></param>
    public void GetNoticeDataFromServer(bool isAuto = false)
    {
        // StopCoroutine with a name only stops coroutines started by name, which is why both calls
        // use the string form; this keeps a retry from running alongside a request still in
        // flight.
        StopCoroutine("ReadFileFromLocal");
        StartCoroutine("ReadFileFromLocal");
    }
    //调用该方法就直接去打开
    public void PushNoticeAuto()
    {
        // Blocks touch before opening; OpenNoticeView releases the block itself when there is
        // nothing to show, and the view's OnEnter releases it otherwise.
        if (CheckCanPushNotice())
        {
            HintMsgView.ShowStopTouchForNotice(true);
            OpenNoticeView();
        }
    }

    /// <summary>
    /// 在登陆的时候
    /// 调用该方法获取是否应该推送公告的判断结果
    /// </summary>
    /// <returns></returns>
    public bool CheckCanPushNotice()
    {
        // Pushes when the stored time falls on another day of the year than now, or when the
        // server's notice id differs from the stored one. With nothing stored both defaults are 0,
        // so the time is tick 0 on day 1 and the id is compared with the string 0.
        bool _isPush = false;

        string _noticeTimeStr = PlayerPrefs.GetString(m_NoticeTimeKey, "0");
        string _noticeIdStr = PlayerPrefs.GetString(m_NoticeIDKey, "0");
        long _noticeOldTime = System.Convert.ToInt64(_noticeTimeStr);
        DateTime _dtNoticeTime = new DateTime(_noticeOldTime);
        // Before the request has finished there is nothing to compare, so no push.
        if (m_NoticeData == null) return false;
        string _newNoticeId = m_NoticeData.NoticeID;
        //是否进行推送是通过记录的时间和现在的时间是不是同一天来判断
        //获取现在的存小的时间
        if (IsNewDay(_dtNoticeTime, TimeManager.GetCorrectDateTime()) || _newNoticeId != _noticeIdStr)
        {
            _isPush = true;
        }

        return _isPush;
    }
    public void RefreshNoticeTime()
    {
        // The product is saved as a decimal string and read back in CheckCanPushNotice as DateTime
        // ticks.
        long _curTime = TimeManager.GetCorrectLocalTimeTick() * 10000;
        string _curTimeStr = _curTime.ToString();
        PlayerPrefs.SetString(m_NoticeTimeKey, _curTimeStr);
    }

    public void RefreshNoticeID()
    {
        if (m_NoticeData != null)
        {
            string _id = m_NoticeData.NoticeID.ToString();
            PlayerPrefs.SetString(m_NoticeIDKey, _id);
        }

    }

    //是否推送公告的判断方法
    public bool IsNewDay(DateTime dateTimeLeft, DateTime dateTimeRight)
    {
        // Only the day-of-year numbers are compared: day 40 against day 41 gives true, day 40
        // against day 40 gives false.
        bool _isNewDat = false;
        //如果判断结果确实是新的一天
        if (dateTimeLeft.DayOfYear != dateTimeRight.DayOfYear)
        {
            _isNewDat = true;
        }
        return _isNewDat;
    }


    /// <summary>
    /// 从本地读取资源文件 目前没有本地文件 直接从 http 获取
    /// </summary>
    /// <returns></returns>
    private IEnumerator ReadFileFromLocal()
    {
        {
            //服务器列表请求打点
            var messageContentList = new List<NKBaseSDK.MessageContent>();
            var messageContent = new NKBaseSDK.MessageContent("GetNoticeData", "GetNoticeData");
            messageContentList.Add(messageContent);
            NKBaseSDK.HitPoint("GetNoticeData", messageContentList);
        }

        WWW _www = new WWW(m_TargetNoticeUrl);
        yield return _www;
        // The touch blocker is hidden once the request ends, whether it failed or not.
        HintMsgView.ShowStopTouchView(false, 1.0f);
        // Any transport error opens the quit-or-retry dialog and leaves m_NoticeData unchanged.
        if (_www.error != null)
        {
            ShowNetError("当前设备网络环境异常，请检查！");
            yield break;
        }
        if (_www.isDone)
        {
            if (string.IsNullOrEmpty(_www.error))
            {
                //开始反序列化
                m_NoticeData = JsonUtility.FromJson<NoticeDataFormat>(_www.text);
            }
            else
            {
                ShowNetError("当前设备网络环境异常，请检查！");
                yield break;
            }
        }
        else if (!_www.isDone)
        {
            string _text = GameGlobal.GetLang("网络信号过差，请检查网络连接");
            HintMsgView.Hint(_text);
        }
    }

    private void ShowNetError(string content = "当前设备网络环境异常，请检查！")
    {
        string[] _hint = new string[2];
        _hint[0] = GameGlobal.GetLang("退出");
        _hint[1] = GameGlobal.GetLang("重试");
        HintMsgView.bMsgShowToTop = true;
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang(content), _hint, (i) =>
        {
            // Button 1 quits the game; button 2 calls GetNoticeDataFromServer, which restarts the
            // request coroutine and can lead back here on another failure.
            switch (i)
            {
                case 1:
                    SDKManager.QuitGame();
                    break;
                case 2:
                    GetNoticeDataFromServer();
                    break;
                default:
                    break;
            }
        });
    }

    //需要打开自动推送公告的窗口
    public void OpenNoticeView()
    {
        // Blocks touch before deciding, so the else branch must release both the notice blocker
        // and this one.
        HintMsgView.ShowStopTouchView(true, 1000);
        if (NoticeData != null && NoticeData.Count > 0)
        {
            UISystem.Push(new NoticeContext());
            //公告打点
            var messageContentList = new List<NKBaseSDK.MessageContent>();
            var messageContent = new NKBaseSDK.MessageContent("OpenNoticeView", "OpenNoticeView");
            messageContentList.Add(messageContent);
            NKBaseSDK.HitPoint("OpenNoticeView", messageContentList);
        }
        else
        {
            HintMsgView.ShowStopTouchForNotice(false);
            HintMsgView.ShowStopTouchView(false, 1f);
            string _text = GameGlobal.GetLang("网络信号过差，请检查网络连接");
            HintMsgView.Hint(_text);
        }
    }
}
