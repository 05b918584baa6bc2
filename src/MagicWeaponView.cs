/// <summary>
/// Drives a tabbed screen with four panels, the Wear, Cast, Upgrade and Extract managers, each
/// bound to one toggle (PD, DZ, SJ, TL in that order). Awake finds every child by a fixed path and
/// loads the coin bar asynchronously, and StartEx wires the toggles to SwitchPanel. OnPreEnter
/// reads the requested tab and sub-state from the context, hides all panels, locks tabs whose
/// function is not open, then turns on the matching toggle and shows that panel. _currentViewState
/// and _currentPanel record which panel is visible, so switching hides the old one before showing
/// the new one.
/// </summary>
public class MagicWeaponView : UIFramework.BaseView
{
    private UnityEngine.UI.Toggle _btnPD;

    private UnityEngine.UI.Toggle _btnDZ;

    private UnityEngine.UI.Toggle _btnSJ;

    private UnityEngine.UI.Toggle _btnTL;

    private UnityEngine.UI.Text _textBtnPD;

    private UnityEngine.UI.Text _textBtnDZ;

    private UnityEngine.UI.Text _textBtnSJ;

    private UnityEngine.UI.Text _textBtnTL;

    private Spine.Unity.SkeletonGraphic _spineLeft;

    private UnityEngine.Transform _coinPoint;

    private CoinSpine _coinSpine;

    private MagicWeaponWearManager _wearManager;

    private MagicWeaponCastManager _castManager;

    private MagicWeaponUpgradeManager _upgradeManager;

    private MagicWeaponExtractManager _extractManager;

    /// <summary>
    /// Stays null until RefreshCurrentPanel first runs, so SwitchPanel relies on OnPreEnter having
    /// shown a panel before any tab change.
    /// </summary>
    private UnityEngine.GameObject _currentPanel;

    /// <summary>
    /// Overwritten from the context in OnPreEnter; the default matters only before the first entry.
    /// </summary>
    private MagicWeaponViewState _currentViewState = MagicWeaponViewState.Wear;

    /// <summary>
    /// Only the Cast panel consumes this, through RefreshCurrentPanel.
    /// </summary>
    private MagicWeaponViewSubState _currentViewSubState = MagicWeaponViewSubState.ChongZhu;

    public MagicWeaponView()
    {
    }

    private void Awake()
    {
        this._spineLeft = this.transform.Find("UIBody/TabSet").GetComponent<Spine.Unity.SkeletonGraphic>();
        this._coinPoint = this.transform.Find("UIBody/CoinPoint");
        this._wearManager = this.transform.Find("UIBody/PDPanel").GetComponent<MagicWeaponWearManager>();
        this._castManager = this.transform.Find("UIBody/DZPanel").GetComponent<MagicWeaponCastManager>();
        this._upgradeManager = this.transform.Find("UIBody/SJPanel").GetComponent<MagicWeaponUpgradeManager>();
        this._extractManager = this.transform.Find("UIBody/TLPanel").GetComponent<MagicWeaponExtractManager>();
        this._btnPD = this.transform.Find("UIBody/TabSet/Btn_PD").GetComponent<UnityEngine.UI.Toggle>();
        this._btnDZ = this.transform.Find("UIBody/TabSet/Btn_DZ").GetComponent<UnityEngine.UI.Toggle>();
        this._btnSJ = this.transform.Find("UIBody/TabSet/Btn_SJ").GetComponent<UnityEngine.UI.Toggle>();
        this._btnTL = this.transform.Find("UIBody/TabSet/Btn_TL").GetComponent<UnityEngine.UI.Toggle>();
        this._textBtnPD = this.transform.Find("UIBody/TabSet/Btn_PD/Label").GetComponent<UnityEngine.UI.Text>();
        this._textBtnDZ = this.transform.Find("UIBody/TabSet/Btn_DZ/Label").GetComponent<UnityEngine.UI.Text>();
        this._textBtnSJ = this.transform.Find("UIBody/TabSet/Btn_SJ/Label").GetComponent<UnityEngine.UI.Text>();
        this._textBtnTL = this.transform.Find("UIBody/TabSet/Btn_TL/Label").GetComponent<UnityEngine.UI.Text>();
        // The coin bar arrives in a callback, so _coinSpine can still be null after Awake returns;
        // its close action pops this view through OnClickClose.
        UIUtility.AysnAddCoinSpine(this._coinPoint, delegate(CoinSpine coinSpine)
        {
            this._coinSpine = coinSpine;
            this._coinSpine.SetMoneys(false, TeldeRia.Common.Data.GameGlobal.GetLang("法宝"), new UnityEngine.Events.UnityAction(this.OnClickClose), string.Empty);
        });
    }

    public override void StartEx()
    {
        // Each toggle reports both turning on and turning off; SwitchPanel ignores the off events,
        // so only the newly selected tab acts.
        this._btnPD.onValueChanged.AddListener(delegate(bool isOn)
        {
            this.SwitchPanel(isOn, MagicWeaponViewState.Wear);
        });
        this._btnDZ.onValueChanged.AddListener(delegate(bool isOn)
        {
            this.SwitchPanel(isOn, MagicWeaponViewState.Cast);
        });
        this._btnSJ.onValueChanged.AddListener(delegate(bool isOn)
        {
            this.SwitchPanel(isOn, MagicWeaponViewState.Upgrade);
        });
        this._btnTL.onValueChanged.AddListener(delegate(bool isOn)
        {
            this.SwitchPanel(isOn, MagicWeaponViewState.Extract);
        });
        // The click sound is attached to pointer-down on each tab, separately from the value
        // change.
        EventTriggerListener.Get(this._btnPD.gameObject, null).onDown = delegate (UnityEngine.GameObject o)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        };
        EventTriggerListener.Get(this._btnDZ.gameObject, null).onDown = delegate (UnityEngine.GameObject o)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        };
        EventTriggerListener.Get(this._btnSJ.gameObject, null).onDown = delegate (UnityEngine.GameObject o)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        };
        EventTriggerListener.Get(this._btnTL.gameObject, null).onDown = delegate (UnityEngine.GameObject o)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        };
    }

    private void Update()
    {
    }

    public override void OnPreEnter(UIFramework.BaseContext context)
    {
        base.OnPreEnter(context);
        // The item dictionary is initialised before any panel refreshes, since the panels shown
        // below read from the same MagicWeaponManager instance.
        MagicWeaponManager.Instance.InitItemDic();
        // The context is expected to be a MagicWeaponContext carrying the initial tab and
        // sub-state.
        MagicWeaponContext magicWeaponContext = context as MagicWeaponContext;
        this._currentViewState = magicWeaponContext.m_State;
        this._currentViewSubState = magicWeaponContext.m_SubState;
        // All four panels are hidden first, so only the one that RefreshCurrentPanel activates at
        // the end is visible.
        this._wearManager.gameObject.SetActive(false);
        this._castManager.gameObject.SetActive(false);
        this._upgradeManager.gameObject.SetActive(false);
        this._extractManager.gameObject.SetActive(false);
        // Runs before a toggle is turned on, so locked tabs are already non-interactable and show
        // their unlock rank.
        this.CheckFuncOpen();
        // _currentViewState already equals the target here, so the onValueChanged this triggers
        // reaches SwitchPanel and is ignored; this prevents SwitchPanel from touching the
        // still-null _currentPanel on first entry. If the toggle is already on, no event fires at
        // all.
        switch (this._currentViewState)
        {
            case MagicWeaponViewState.Wear:
                this._btnPD.isOn = true;
                break;
            case MagicWeaponViewState.Cast:
                this._btnDZ.isOn = true;
                break;
            case MagicWeaponViewState.Upgrade:
                this._btnSJ.isOn = true;
                break;
            case MagicWeaponViewState.Extract:
                this._btnTL.isOn = true;
                break;
        }
        // Shows the panel for the requested state; a state outside the four cases leaves every
        // panel hidden.
        this.RefreshCurrentPanel();
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        SpineExt.Play(this._spineLeft, "animation", false, false);
    }

    public override void PreExit()
    {
        base.PreExit();
        // Only the Wear panel gets an exit hook; the other three cases do nothing.
        switch (this._currentViewState)
        {
            case MagicWeaponViewState.Wear:
                this._wearManager.PreExit();
                break;
            case MagicWeaponViewState.Cast:
                break;
            case MagicWeaponViewState.Upgrade:
                break;
            case MagicWeaponViewState.Extract:
                break;
        }
        // Resets the tab-set animation so OnEnter can play it again on the next entry.
        SpineExt.ResetSpine(this._spineLeft);
    }

    /// <summary>
    /// Records the active panel in _currentPanel, shows it and asks its manager to redraw; only the
    /// Cast manager receives the sub-state.
    /// </summary>
    private void RefreshCurrentPanel()
    {
        switch (this._currentViewState)
        {
            case MagicWeaponViewState.Wear:
                this._currentPanel = this._wearManager.gameObject;
                this._currentPanel.SetActive(true);
                this._wearManager.RefreshCurrentPanel();
                break;
            case MagicWeaponViewState.Cast:
                this._currentPanel = this._castManager.gameObject;
                this._currentPanel.SetActive(true);
                this._castManager.RefreshCurrentPanel(this._currentViewSubState);
                break;
            case MagicWeaponViewState.Upgrade:
                this._currentPanel = this._upgradeManager.gameObject;
                this._currentPanel.SetActive(true);
                this._upgradeManager.RefreshCurrentPanel();
                break;
            case MagicWeaponViewState.Extract:
                this._currentPanel = this._extractManager.gameObject;
                this._currentPanel.SetActive(true);
                this._extractManager.RefreshCurrentPanel();
                break;
        }
    }

    /// <summary>
    /// Acts only when a toggle turns on for a different tab. For example, on Wear, tapping DZ gives
    /// (true, Cast): the Wear panel is hidden and the Cast panel is shown. Tapping PD again gives
    /// (true, Wear), which is ignored.
    /// </summary>
    private void SwitchPanel(bool isOn, MagicWeaponViewState state)
    {
        if (isOn && this._currentViewState != state)
        {
            // Clears the shared selected item id before the next panel refreshes, so it does not
            // inherit the previous tab's selection.
            MagicWeaponManager.Instance.CurrentSelectItemDbId = -1L;
            this._currentPanel.SetActive(false);
            this._currentViewState = state;
            this.RefreshCurrentPanel();
        }
    }

    /// <summary>
    /// The Wear tab is never checked; the other three are enabled or locked according to
    /// IsFuncOpen. For a locked tab, the rank it returns is shown as grey rich text: a baseRank of
    /// 30 gives "&lt;color=#787E84FF&gt;30" followed by the localized suffix.
    /// </summary>
    private void CheckFuncOpen()
    {
        // Reused across all three checks; each call refills it through the out parameter.
        int baseRank;
        if (MagicWeaponManager.Instance.IsFuncOpen(MagicWeaponFunc.Cast, out baseRank))
        {
            this._btnDZ.interactable = true;
            this._textBtnDZ.text = string.Format("<color=#FFFFFFFF>{0}</color>", TeldeRia.Common.Data.GameGlobal.GetLang("打造"));
        }
        else
        {
            this._btnDZ.interactable = false;
            this._textBtnDZ.text = string.Format("<color=#787E84FF>{0}{1}</color>", baseRank, TeldeRia.Common.Data.GameGlobal.GetLang("级开启"));
        }
        if (MagicWeaponManager.Instance.IsFuncOpen(MagicWeaponFunc.Upgrade, out baseRank))
        {
            this._btnSJ.interactable = true;
            this._textBtnSJ.text = string.Format("<color=#FFFFFFFF>{0}</color>", TeldeRia.Common.Data.GameGlobal.GetLang("升阶"));
        }
        else
        {
            this._btnSJ.interactable = false;
            this._textBtnSJ.text = string.Format("<color=#787E84FF>{0}{1}</color>", baseRank, TeldeRia.Common.Data.GameGlobal.GetLang("级开启"));
        }
        if (MagicWeaponManager.Instance.IsFuncOpen(MagicWeaponFunc.Extract, out baseRank))
        {
            this._btnTL.interactable = true;
            this._textBtnTL.text = string.Format("<color=#FFFFFFFF>{0}</color>", TeldeRia.Common.Data.GameGlobal.GetLang("提炼"));
        }
        else
        {
            this._btnTL.interactable = false;
            this._textBtnTL.text = string.Format("<color=#787E84FF>{0}{1}</color>", baseRank, TeldeRia.Common.Data.GameGlobal.GetLang("级开启"));
        }
    }

    private void OnClickClose()
    {
        // Pops this view from the UI stack. This method is reached through the coin bar's close
        // action set in Awake.
        UISystem.Pop(UIFramework.UIType.MagicWeaponView, true);
    }
}
