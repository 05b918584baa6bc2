/*
 * Drives a cinematic overlay kept as one lazily created instance: Init loads the UIMovieRoot
 * prefab hidden and caches its panels and text labels, Reset stores an NKMovieInfo and arranges
 * the panels for its movie type, and Update, called each frame, animates the Flara bars. Init must
 * run before Reset or OnClose, since Clear dereferences the cached objects without null checks.
 * Reset must run before Update, which reads the stored info. OnShow and OnClose toggle the root's
 * visibility.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 电影UI
/// </summary>
public class NKMovieUI
{
    public enum MovieType 
    { 
        None = 0, //无
        Cleaning = 1, //清屏
        Standard = 2,  //常速
        Flara = 3, //Flara
    }

    /// <summary>
    /// Created on first access to Instance; the constructor is public, so other instances can also
    /// be made.
    /// </summary>
    private static NKMovieUI _instance;
    private MovieType _movieState;

    public GameObject m_uiObj;
    public bool m_bInited = false;
    GameObject _bottomObj;
    GameObject _upObj;
    GameObject _flaraBottomObj;
    GameObject _flaraUpObj;
    GameObject _flaraBaseObj;
    Text _nameText;
    Text _dialogText;
    Text _dialogEnglish;

    NKMovieInfo _movieInfo;

    /// <summary>
    /// Half of the info's Flara step time; each half is one sweep of the bars, either inward or
    /// back.
    /// </summary>
    float _fHalfFlataTime;
    /// <summary>
    /// Time inside the current half sweep; it drives the interpolation fraction and is zeroed at
    /// each direction change.
    /// </summary>
    float _currFlaraHalfTime;
    float _currFlaraTime;
    float _currFlaraWaitTime;

    /// <summary>
    /// False while the bars move inward from their resting positions, true while they return.
    /// </summary>
    bool _bMoveBack;

    enum FlaraState 
    {
        flara,
        wait,
    }

    FlaraState _flaraState;

    /// <summary>
    /// Sweep distance factor: 1 until the first Flara phase ends, then a random value in [0.5, 1]
    /// picked at each phase end.
    /// </summary>
    float _fMoveScale = 1f;

    public static NKMovieUI Instance {
        get
        {
            if (_instance == null)
                _instance = new NKMovieUI();
            return _instance;
        }
    }

    public NKMovieUI() 
    {
    }

    // 初始化.
    public void Init()
    {
        if (this.m_uiObj == null)
        {
            // m_bInited turns true only here, and a second Init call keeps the existing prefab and
            // cached objects.
            this.m_uiObj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UIMovieRoot")) as GameObject;
            this.m_uiObj.SetActive(false);
            this.m_bInited = true;
            _bottomObj = m_uiObj.transform.Find("UIMovieCamera/Bottom").gameObject;
            _upObj = m_uiObj.transform.Find("UIMovieCamera/Up").gameObject;
            _flaraBottomObj = m_uiObj.transform.Find("Flara/Bottom").gameObject;
            _flaraUpObj = m_uiObj.transform.Find("Flara/Up").gameObject;
            _flaraBaseObj = m_uiObj.transform.Find("Flara").gameObject;
            _dialogText = m_uiObj.transform.Find("UIMovieCamera/Bottom/Text_Dialog").gameObject.GetComponent<Text>();
            _dialogEnglish = m_uiObj.transform.Find("UIMovieCamera/Bottom/Text_Dialog_Eng").gameObject.GetComponent<Text>();
            _nameText = m_uiObj.transform.Find("UIMovieCamera/Bottom/Text_Name").gameObject.GetComponent<Text>();
        }
    }

    public void Reset(NKMovieInfo info)
    {
        Clear();
        _movieInfo = info;

        if (_movieInfo.m_movieType == MovieType.Standard)
        {
            _resetStandard();
        }
        else if (_movieInfo.m_movieType == MovieType.Flara)
        {
            _resetFlara();
        }

        // Timers restart so the next Update begins an inward sweep; _fMoveScale keeps its previous
        // value.
        _flaraState = FlaraState.flara;
        // For example, a step time of 2 gives halves of 1.
        _fHalfFlataTime = info.m_fFlaraStepTime / 2f;
        _currFlaraHalfTime = 0f;
        _currFlaraTime = 0f;
        _currFlaraWaitTime = 0f;
        _bMoveBack = false;
    }

    public void SetTextDialog(string text)
    {
        // A dash splits the two languages: "A-B" sets the dialog to "A" and the English label to
        // "B". Parts after the second are dropped, and text with no dash leaves the English label
        // unchanged.
        string[] tl = text.Split('-');
        if (_dialogText != null)
        {
            if (tl.Length > 1)
            {
                _dialogText.text = tl[0];
                _dialogEnglish.text = tl[1];
            }
            else
            {
                _dialogText.text = text;
            }
        }
    }

    public void SetTextName(string text)
    {
        if (_nameText != null)
        {
            _nameText.text = text;
        }
    }

    //更新
    public void Update()
    {
        // Only Standard and Flara have per-frame work; None and Cleaning do nothing here.
        if (_movieInfo.m_movieType == MovieType.Standard)
        {
            _updateStandard();
        }
        else if (_movieInfo.m_movieType == MovieType.Flara)
        {
            _updateFlara();
        }
    }

    //销毁
    public void Destroy()
    {
    }

    //显示.
    public void OnShow()
    {
        m_uiObj.SetActive(true);
    }

    //关闭.
    public void OnClose()
    {
        Clear();
        m_uiObj.SetActive(false);
    }

    //清理
    void Clear()
    {
        _dialogText.text = string.Empty;
        _dialogEnglish.text = string.Empty;
        _nameText.text = string.Empty;

        // Resting layout: Flara bars 700 units off center above and below, bottom panel at -540.
        _flaraBottomObj.transform.localPosition = new Vector3(0, -700, 0);
        _flaraUpObj.transform.localPosition = new Vector3(0, 700, 0);
        _bottomObj.transform.localPosition = new Vector3(0, -540, 0);
        _upObj.transform.localPosition = new Vector3(0, 700, 0);
    }

    void _resetStandard()
    {
        _bottomObj.transform.transform.localPosition = new Vector3(0, -540, 0);
        if (_flaraBaseObj != null)
        {
            // Standard turns the NKCameraRolling component off, _resetFlara turns it on, and other
            // types leave it as it was.
            NKCameraRolling c = _flaraBaseObj.GetComponent<NKCameraRolling>();
            c.enabled = false;
        }
        
    }

    void _resetFlara()
    {
        _bottomObj.transform.transform.localPosition = new Vector3(0, -540, 0);
        if (_flaraBaseObj != null)
        {
            NKCameraRolling c = _flaraBaseObj.GetComponent<NKCameraRolling>();
            c.enabled = true;
        }
    }

    void _updateFlara()
    {
        if (_flaraState == FlaraState.flara)
        {
            _currFlaraTime += Time.deltaTime;
            _currFlaraHalfTime += Time.deltaTime;
            // When the step time passes, the phase switches to wait with a new scale, and the bars
            // stay where the last frame put them.
            if (_currFlaraTime > _movieInfo.m_fFlaraStepTime)
            {
                _flaraState = FlaraState.wait;
                _currFlaraTime = 0f;
                _fMoveScale = UnityEngine.Random.Range(0.5f, 1f);
            }
            else if (_currFlaraHalfTime > _fHalfFlataTime)
            {
                _bMoveBack = !_bMoveBack;
                _currFlaraHalfTime = 0f;
            }
            else
            {
                if (!_bMoveBack)
                {
                    // Inward sweep: with scale 1, half time 1 and 0.5 s elapsed, the bottom bar
                    // goes to -700 + 500 * 0.5 = -450 and the top bar to 450.
                    _flaraBottomObj.transform.localPosition = new Vector3(0, -700, 0) + new Vector3(0, 500 * _fMoveScale, 0) * (_currFlaraHalfTime / _fHalfFlataTime);
                    _flaraUpObj.transform.localPosition = new Vector3(0, 700, 0) + new Vector3(0, -500 * _fMoveScale, 0) * (_currFlaraHalfTime / _fHalfFlataTime);
                }
                else
                {
                    // The return sweep uses the reversed fraction, so 0.5 s in gives -700 + 500 *
                    // 0.5 = -450 again, now heading back toward -700.
                    _flaraBottomObj.transform.localPosition = new Vector3(0, -700, 0) + new Vector3(0, 500 * _fMoveScale, 0) * (1f - _currFlaraHalfTime / _fHalfFlataTime);
                    _flaraUpObj.transform.localPosition = new Vector3(0, 700, 0) + new Vector3(0, -500 * _fMoveScale, 0) * (1f - _currFlaraHalfTime / _fHalfFlataTime);
                }
            }
        }
        else if (_flaraState == FlaraState.wait)
        {
            // After m_fFlaraWaitTime seconds the flara phase resumes; the half-sweep timer and
            // direction carry over from before the wait.
            _currFlaraWaitTime += Time.deltaTime;
            if (_currFlaraWaitTime > _movieInfo.m_fFlaraWaitTime)
            {
                _flaraState = FlaraState.flara;
                _currFlaraWaitTime = 0f;
            }
        }
    }

    /// <summary>
    /// Standard mode has no per-frame animation.
    /// </summary>
    void _updateStandard()
    {
        
    }
}
