/*
 * Runs a pet training screen with three toggle tabs: the xilian panel is filled here, while the
 * xiuwei and wuxing tabs share the PetWuxingManager object and differ only in which cost info they
 * show. Awake connects each toggle to the private SwitchPanel by its GameObject name and caches
 * child widgets found by path. A tab change hides the current panel, records TrainState and calls
 * SetCurrentImprovePanel, which refills the visible panel from PetManager.CurrentActionPet.
 * ResetCurrentPYPanel must run before any tab change or refresh, because currenPanel starts unset
 * and those paths use it without a null check.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PetTrainManager : MonoBehaviour
{
    public Transform PetXilianUI;
    public PetIntelligentManager PetWuxingManager;
    public List<Toggle> SwitchSets;
    public Transform XilianButton;

    /// <summary>
    /// Panel currently shown; both wuxing tabs point it at the same object, so switching between
    /// them hides and then re-shows that object.
    /// </summary>
    private GameObject currenPanel;
    private Transform leftItem;
    private PackItem rightItem;
    private Image leftItemIcon;
    private Text leftItemNum;
    /// <summary>
    /// Starts as xilian_btn, so a first on-event from that toggle returns early without touching
    /// currenPanel.
    /// </summary>
    private string _currentSelectButtonName = "xilian_btn";
    public PetTrainState TrainState = PetTrainState.XILIAN;
    Spine.Unity.SkeletonGraphic _skeleGraphic;
    private Text _unOpenTag;

    void Awake()
    {
        foreach (Toggle cuSw in SwitchSets)
        {
            // Each iteration captures its own cuSw, so every listener reports the name of the
            // toggle it was added to.
            cuSw.onValueChanged.AddListener((isOn) =>
                {
                    SwitchPanel(isOn, cuSw.gameObject.name);
                }
            );
        }
        XilianButton.GetComponent<Button>().onClick.AddListener(xilianEventCall);

        // These paths are fixed relative to this transform; if a child is missing, Find returns
        // null and the following GetComponent call throws.
        leftItem = transform.Find("PetXiLianUI/showPanel/leftinfo").transform;
        leftItemIcon = leftItem.Find("icon").GetComponent<Image>();
        leftItemNum = leftItem.Find("num").GetComponent<Text>();
        rightItem = PackItem.CreateSmithyIcon(transform.Find("PetXiLianUI/showPanel/rightinfo/packItem"), PackItemType.SmithyCostL);
        _skeleGraphic = transform.Find("PetXiLianUI/showPanel").GetComponent<Spine.Unity.SkeletonGraphic>();
        _unOpenTag = transform.Find("PetXiLianUI/UnOpenTag").GetComponent<Text>();
        LanguagesManager.Instance.SetTextsInChildren(transform);
        //消纬界面的icon
        LanguagesManager.Instance.OnLoadSprite(transform.Find("XWPanel/ui/currentpetinfo/lvframe/icon").GetComponent<Image>(), "pet", "N_tubiao");
    }

    void StartEX()
    {
    }

    public void OnExit()
    {
        if (PetWuxingManager != null)
        {
            PetWuxingManager.OnExit();
        }
    }

    public void SetCurrentImprovePanel()
    {
        if (currenPanel.gameObject.activeSelf == false)
            currenPanel.gameObject.SetActive(true);
        switch (TrainState)
        {
            case PetTrainState.XILIAN:
                SetCurrentXiLianItem();
                break;
            case PetTrainState.WUXING:
                PetWuxingManager.createCurrentPet3DModle();
                PetWuxingManager.SetCurrentImproveIntelligentPetInfo();
                // Each wuxing tab turns off the other tab's cost info before turning on its own,
                // because both tabs reuse one manager object.
                PetWuxingManager.SetCultivationCostInfo(false);
                PetWuxingManager.SetComprehendCostInfo(true);
                break;
            case PetTrainState.XIUWEI:
                PetWuxingManager.createCurrentPet3DModle();
                PetWuxingManager.SetCurrentImproveIntelligentPetInfo();
                PetWuxingManager.SetComprehendCostInfo(false);
                PetWuxingManager.SetCultivationCostInfo(true);
                break;
        }
    }

    public void SetCurrentXiLianItem()
    {
        if (_skeleGraphic != null)
        {
            _skeleGraphic.Play(true, 1);
        }
        // With no active pet, the icon and lock text are hidden, and the button stays visible but
        // cannot be clicked.
        if (PetManager.CurrentActionPet == null)
        {
            _unOpenTag.gameObject.SetActive(false);
            leftItemIcon.gameObject.SetActive(false);
            XilianButton.gameObject.SetActive(true);
            XilianButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            leftItemIcon.gameObject.SetActive(true);
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(leftItemIcon, "pet", PetManager.CurrentActionPet.PetIcon);
	    int[] _rostage = null;
            // When IsFunOpen reports the function closed, index 0 of _rostage is compared with the
            // pet stage and index 1 with its level, so the array must hold at least two entries.
            if ((PetManager.IsFunOpen(PetManager.PetFunc.XiLian,out _rostage)))
            {
                _unOpenTag.gameObject.SetActive(false);
                XilianButton.gameObject.SetActive(true);
                XilianButton.GetComponent<Button>().interactable = true;
            }
            else
            {
                // Stage is checked first, so a pet short on both stage and level sees only the
                // stage message; if neither is short, the text from an earlier call stays.
                if (_rostage[0] > PetManager.CurrentActionPet.ClientPetData.stage)
                {
                    _unOpenTag.text = string.Format("宠物达到{0}阶后开启", _rostage[0].ToString());
                }
                else if (_rostage[1] > PetManager.CurrentActionPet.ClientPetData.Level)
                {
                    _unOpenTag.text = string.Format("宠物达到{0}级后开启", _rostage[1].ToString());
                }
                _unOpenTag.gameObject.SetActive(true);
                XilianButton.gameObject.SetActive(false);
            }
        }
        // The cost item is refreshed whether or not a pet is active, and it always shows a count
        // of 1.
        rightItem.GoodInfo = GameGlobal.GetDummyGoodsData(PetManager.GetXilianItemId());
        rightItem.SetSmithyCount(1);
        rightItem.ShowName(false);
    }

    private void xilianEventCall()
    {
        GlobalMethod.PlayUISound("ui_1", "ui");
        UISystem.Push(new PetXilianContext());
    }

    public void RefreshCurrentPanelPetInfo()
    {
        SetCurrentImprovePanel();
    }

    /// <summary>
    /// Setting isOn raises the toggle's onValueChanged, which reaches the private SwitchPanel; only
    /// XiuWei at index 1 and WuXing at index 2 are handled, so the list order must match those
    /// tabs.
    /// </summary>
    public void SwitchPanel(PetSubState subState)
    {
        switch (subState)
        {
            case PetSubState.XiuWei:
                SwitchSets[1].isOn = true;
                break;
            case PetSubState.WuXing:
                SwitchSets[2].isOn = true;
                break;
            default:
                break;
        }
    }

    private void SwitchPanel(bool isOn, string branchname)
    {
        if (isOn)
        {
            // The training sound plays only when turning on xilian_btn from another state; every
            // other on-event plays ui_4, including reselecting the current tab, whose sound plays
            // before the duplicate check returns.
            if (branchname == "xilian_btn" && TrainState != PetTrainState.XILIAN)
            {
                GlobalMethod.PlayUISound("chongwupeiyang", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("ui_4", "ui");
            }

            if (branchname == _currentSelectButtonName) return;
            _currentSelectButtonName = branchname;
            currenPanel.gameObject.SetActive(false);
            // An unknown name leaves currenPanel as the panel just hidden, and
            // SetCurrentImprovePanel then re-activates it under the old TrainState.
            switch (branchname)
            {
                case "xilian_btn":
                    currenPanel = PetXilianUI.gameObject;
                    TrainState = PetTrainState.XILIAN;

                    break;
                case "xiuwei_btn":
                    currenPanel = PetWuxingManager.gameObject;
                    TrainState = PetTrainState.XIUWEI;

                    break;
                case "wuxing_btn":
                    currenPanel = PetWuxingManager.gameObject;
                    TrainState = PetTrainState.WUXING;
                    break;
                default:
                    break;
            }
            SetCurrentImprovePanel();
        }
    }

    public void ResetCurrentPYPanel()
    {
        if (currenPanel != null)
        {
            currenPanel.gameObject.SetActive(false);
        }
        // The xilian panel is activated here directly, so it is visible even when SwitchSets[0] is
        // already on and setting it raises no change event.
        currenPanel = PetXilianUI.gameObject;
        currenPanel.gameObject.SetActive(true);
        SwitchSets[0].isOn = true;
        // Index 0 is taken to be the xilian toggle, and every later toggle is turned off.
        for (int i = 1; i < SwitchSets.Count; i++)
        {
            SwitchSets[i].isOn = false;
        }
    }
}

public class PetContext : BaseContext
{
    public PetState State;
    public RolePetData PetRolePetData;
    public PetSubState SubState;
    /// <summary>
    /// Every argument has a default, so new PetContext() opens PetMainView in the Propety state
    /// with no pet data and no sub-state.
    /// </summary>
    public PetContext(PetState state = PetState.Propety, RolePetData rolePetData = null, PetSubState subState = PetSubState.None) : base(UIType.PetMainView)
    {
        State = state;
        PetRolePetData = rolePetData;
        SubState = subState;
    }
}

public class PetViewEventArgs : System.EventArgs
{
    /// <summary>
    /// Cooldown value carried with a pet view event.
    /// </summary>
    public int cdTime;
}
