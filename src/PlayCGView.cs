/*
 * Plays a CG through PlayCGManager and shows a view over it whose close button, or the video-end
 * event subscribed in StartEx, ends playback. Open is static: it stores the skip-button flag in a
 * static field, starts the CG, and shows the view a tenth of a second later through a one-shot
 * timer. Close runs and clears the static end callback, resets MainGame.S_IsCGPlaying and closes
 * both the CG and the view.
 */
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using System;
using TeldeRia.Util;

class PlayCGView : BaseView
{
    private Button _Button_Close;

    /// <summary>
    /// Called at most once per Close and then cleared, so a caller must set it again before each
    /// playback it wants to be told about.
    /// </summary>
    public static Action PlayEndCallBack;

    private static bool s_IsShowSkipBtn = true;

    public PlayCGView()
    {
    }

    public static void Open(bool isShowSkipBtn, bool isLoop = false)
    {
        // Cleared before the timer shows the view, so OnEnable reads the skip flag kept here.
        MainGame.S_IsFirstCreateRole = false;
        s_IsShowSkipBtn = isShowSkipBtn;
        PlayCGManager.Instance.PlayCG(isLoop);
        var timer = new TeldeRia.Util.NKTimer("playCG");
        timer.Interval = TimeSpan.FromSeconds(0.1f);
        // The view is fetched on the first tick and the timer then disposes itself, so this runs
        // once per Open.
        timer.Tick = (sender, args) => 
        {
            UISystem.GetSingleUI(UIFramework.UIType.PlayCGView);
            timer.Dispose();
        };
        timer.Start();
        //设置CG播放状态
        MainGame.S_IsCGPlaying = true;
    }

    void Awake()
    {
        _Button_Close = transform.Find("ButtonClose").GetComponent<Button>();
        _Button_Close.onClick.AddListener(() =>
        {
            Close();
        });
    }

    void OnEnable()
    {
        if (null != _Button_Close)
        {
            //第一次捏脸时不提供跳过播放按钮。
            _Button_Close.gameObject.SetActive(s_IsShowSkipBtn);
        }
    }

    public override void StartEx()
    {
        base.StartEx();
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_VIDEO_PLAY_END, LogicEventName.GROUP_VIDEO, Close);
    }

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        PlayCGViewContext context1 = context as PlayCGViewContext;
        // The context's flag overrides what OnEnable set; a context that is not PlayCGViewContext
        // falls back to the flag passed to Open.
        _Button_Close.gameObject.SetActive(context1 != null ? context1.m_IsShowSkipButton : s_IsShowSkipBtn);
    }

    void Close()
    {
        if (PlayEndCallBack != null)
        {
            PlayEndCallBack();
            PlayEndCallBack = null;
        }
        MainGame.S_IsCGPlaying = false;
        PlayCGManager.Instance.CloseCG();
        UISystem.CloseDontDestroyView(UIFramework.UIType.PlayCGView);
    }
}
