/*
 * Displays a task-section card with a title, name and description from the section data,
 * optionally playing its audio, and closes it itself after a countdown. OnEnter fills the text,
 * loads the background sprite if none is set, then either shows the card at once (when the section
 * background setting is enabled) or fades it in with a ticking timer. Once fully shown, Update
 * counts holdTime seconds down, and a body click or the countdown's end starts a timed fade-out.
 * That fade-out's end calls Close, which resets alpha, pops the view, reports the popup finished
 * and runs the guide's task-section step.
 */
using DG.Tweening;
using TeldeRia;
using System;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Util;
using TeldeRia.Common.Data;

public class TaskSectionView : BaseView
{
    Text _txtTitle;
    Text _txtName;
    Text _txtDesc;
    Image _imgbg;
    CanvasGroup _body;
    CanvasGroup _black;
    Transform _sectionBody;
    GameObject tip;
    Button _btnClose;
    private Action complete;
    /// <summary>
    /// Supplied through the context in OnEnter and read by SetPageInfo for text and audio.
    /// </summary>
    private TaskSectionNode _sectionData;
    private NKTimer sectionTimer;
    /// <summary>
    /// Gates the countdown in Update; set only once the card is fully visible.
    /// </summary>
    private bool _isWaitForClose;
    private float _closeCountDown;
    /// <summary>
    /// Set when a fade-out starts and cleared in OnEnter and Close, so a click during the
    /// countdown's expiry starts only one fade-out.
    /// </summary>
    private bool _isFadingOut;
    private float hideBlack = 0.6f;
    private float showWord = 1.2f;
    private float showBlack = 0.6f;
    private int holdTime = 20;//20s
    private float _fadeInTime = 0.3f;
    /// <summary>
    /// With 0.3 seconds over 50 ticks, each tick lasts 0.006 seconds and adds 0.02 alpha, reaching
    /// 1 after 50 ticks.
    /// </summary>
    private int _fadeInTickTimes = 50;
    private float _fadeOutTime = 0.3f;
    private int _fadeOutTickTimes = 50;



    // Use this for initialization  
    void Awake()
    {
        _sectionBody = transform.Find("SectionBody");
        _btnClose = _sectionBody.GetComponent<Button>();
        // Clicking anywhere on the section body starts the fade-out.
        _btnClose.onClick.AddListener(FadeOut);
        _imgbg = _sectionBody.Find("Bg").GetComponent<Image>();
        _txtTitle = _sectionBody.Find("Body/Title").GetComponent<Text>();
        _txtName = _sectionBody.Find("Body/NameBg/Name").GetComponent<Text>();
        _txtDesc = _sectionBody.Find("Body/Word1").GetComponent<Text>();
        _body = _sectionBody.Find("Body").GetComponent<CanvasGroup>();
        _black = _sectionBody.Find("Black").GetComponent<CanvasGroup>();
        tip = _sectionBody.Find("Body/tip").gameObject;
        _black.alpha = 0;
        _sectionBody.gameObject.SetActive(true);
    }

    public override void StartEx()
    {
        base.StartEx();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // The context must be a TaskSectionContent carrying sectionData, since both are used
        // without a null check.
        TaskSectionContent content = context as TaskSectionContent;
        _sectionData = content.sectionData;
        _isFadingOut = false;
        SetPageInfo();
        // Closing stays blocked until ShowWithoutFadeIn or OnFadeInEnd enables the button again.
        _btnClose.interactable = false;

        // In both branches a sprite kept from an earlier entry is reused, and only a missing one
        // is loaded before display starts.
        if (TaskSectionManager.SectionBgSetting.IsEnable)
        {
            if (_imgbg.sprite == null)
            {
                MeltaZoLoadAysnMgr.Instance.OnLoadSpriteCall(_imgbg, "Sworn", "bg_part", false, (MeltaZoLoadAysnReq b) =>
                {
                    ShowWithoutFadeIn();
                }, false);
            }
            else
            {
                ShowWithoutFadeIn();
            }
        }
        else
        {
            if (_imgbg.sprite == null)
            {
                MeltaZoLoadAysnMgr.Instance.OnLoadSpriteCall(_imgbg, "Sworn", "bg_part", false, (MeltaZoLoadAysnReq b) =>
                {
                    FadeIn();
                }, false);
            }
            else
            {
                FadeIn();
            }
        }
    }

    void Update()
    {
        if (_isWaitForClose)
        {
            // Counts down in scaled seconds, starting from holdTime, which is 20.
            _closeCountDown -= Time.deltaTime;
            if (_closeCountDown <= 0)
            {
                // The flag is cleared first so the countdown triggers FadeOut once.
                _isWaitForClose = false;
                FadeOut();
            }
        }
    }


    void ShowWithoutFadeIn()
    {
        _imgbg.gameObject.SetActive(true);
        _body.alpha = 1;

        _imgbg.color = new Color(_imgbg.color.r, _imgbg.color.g, _imgbg.color.b, 1f);
        NKSporeWave.Instance.StartWaveTaskSection();

        _closeCountDown = holdTime;
        _isWaitForClose = true;
        _btnClose.interactable = true;
    }

    void FadeIn()
    {
        NKSporeWave.Instance.StartWaveTaskSection();
        _imgbg.gameObject.SetActive(true);

        sectionTimer = new NKTimer("sectionTimer")
        {
            Times = _fadeInTickTimes,
            Interval = TimeSpan.FromSeconds(_fadeInTime / _fadeInTickTimes),
            Tick = OnFadeIn,
            EndCallBack = OnFadeInEnd,
        };
        sectionTimer.Start();
    }

    void OnFadeIn(object sender, EventArgs args)
    {
        var timer = sender as NKTimer;
        // Stops the fade-in timer when the view is destroyed or inactive.
        if (this == null || !(this.gameObject.activeInHierarchy))
        {
            timer.Dispose();
            return;
        }

        // Raises the background alpha from its current value, which Close resets to 0, so each
        // fade-in starts from transparent.
        _imgbg.color = new Color(_imgbg.color.r, _imgbg.color.g, _imgbg.color.b, _imgbg.color.a + 1f / _fadeInTickTimes);
        _body.alpha += 1f / _fadeInTickTimes;
    }

    void OnFadeInEnd(object sender, EventArgs args)
    {
        // Snaps both alphas to exactly 1 so that accumulated float steps do not leave them
        // slightly off.
        _imgbg.color = new Color(_imgbg.color.r, _imgbg.color.g, _imgbg.color.b, 1f);
        _body.alpha = 1;
        _btnClose.interactable = true;
        tip.gameObject.SetActive(true);

        _closeCountDown = holdTime;
        _isWaitForClose = true;
    }

    void FadeOut()
    {
        if (_isFadingOut)
        {
            return;
        }
        _isFadingOut = true;

        NKSporeWave.Instance.StartWaveTaskSection();

        NKTimer timer = new NKTimer("SectionViewFadeOut")
        {
            Times = _fadeOutTickTimes,
            Interval = TimeSpan.FromSeconds(_fadeOutTime / _fadeOutTickTimes),
            Tick = OnFadeOut,
            EndCallBack = OnFadeOutEnd,
        };
        timer.Start();
    }

    void OnFadeOut(object sender, EventArgs args)
    {
        var timer = sender as NKTimer;
        if (this == null)
        {
            timer.Dispose();
            return;
        }
        // The body fades 1.5 times faster, losing 0.03 per tick: from 1 it drops to 0.01 after 33
        // ticks and then stops, leaving Close to zero it.
        if (_body.alpha > 1.5 / _fadeOutTickTimes)
        {
            _body.alpha -= 1.5f / _fadeOutTickTimes;
        }
        // The background loses 0.02 per tick, reaching 0 after the 50th tick.
        _imgbg.color = new Color(_imgbg.color.r, _imgbg.color.g, _imgbg.color.b, _imgbg.color.a - 1f / _fadeOutTickTimes);
    }

    void OnFadeOutEnd(object sender, EventArgs args)
    {
        Close(sender, args);
    }

    void SetPageInfo()
    {
        _txtTitle.text = GameGlobal.GetLang(_sectionData.Name);
        _txtName.text = GameGlobal.GetLang(_sectionData.TextName);
        _txtDesc.text = GameGlobal.GetLang(_sectionData.TextDetails);
        // An empty audio key plays no sound.
        if (_sectionData.Audio != string.Empty)
        {
            GlobalMethod.PlayNPCSound(_sectionData.Audio, false, "npc");
        }
    }

    void ClickClose()
    {
        NKSporeWave.Instance.StartWaveTaskSection();
        // Fires one tick after 0.2 seconds, and that tick calls Close.
        NKTimer timer = new NKTimer("delayClose")
        {
            Times = 1,
            Interval = TimeSpan.FromSeconds(0.2f),
            Tick = Close
        };
        timer.Start();
    }

    void Close(object sender, EventArgs args)
    {
        // Switches off the setting that OnEnter checks when choosing between the instant display
        // and the fade-in.
        TaskSectionManager.SectionBgSetting.SetSectionBgEnable(false);
        if (complete != null)
        {
            complete();
        }

        // Resets the visuals before popping so the next entry starts hidden with the tip off.
        _body.alpha = 0;
        _imgbg.color = new Color(_imgbg.color.r, _imgbg.color.g, _imgbg.color.b, 0f);
        tip.gameObject.SetActive(false);
        UISystem.Pop(UIType.TaskSectionView, true);

        //special view for mission, so write this here 
        _isFadingOut = false;
        UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.TaskSectionView);

        // Runs after the popup is reported finished, as the last step of closing.
        UISystem.guideManager.GuideTaskSection();
    }

    void PlayAnim()
    {
    }
}
