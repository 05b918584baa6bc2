/*
 * Drives a top-bar panel of welfare shortcut buttons: each button plays the same UI click sound
 * and pushes its own screen onto UISystem, and the panel dismisses itself when a press lands
 * outside it. Awake resolves the child buttons under "Body" by fixed paths, and Start wires their
 * listeners, applies the stored big-gift visibility and then places the body according to how many
 * children are active. Open and Hide toggle this object and the companion box2 in opposite
 * directions, and Open also re-registers the big-gift tip icon. Update watches for presses only
 * while the panel is active and no context is on the ContextManager stack.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using UIFramework.Core;
using System;

public class MainUI_TopIcon_WelfareBtns : MonoBehaviour
{
    public Transform welfareRoot;

    public Button btn_Welfare;
    public GameObject box2;

    /// <summary>
    /// When false, SetAlive leaves box2 alone; the flag can only be set from outside through
    /// BcanShowBox2.
    /// </summary>
    bool bcanShowBox2 = true;

    public bool BcanShowBox2
    {
        set { bcanShowBox2 = value; }
    }

    private Button btnFund;

    private Button bigGiftBtn;
    private Button Welfare;
    private Button btnactive;
    private Button btnallactive;
    private Transform bigGiftTipIcon;


    private Transform[] childs;

    private void Awake()
    {
        body = transform.Find("Body");
        Welfare = transform.Find("Body/Welfare").GetComponent<Button>();
        btnFund = transform.Find("Body/BtnFund").GetComponent<Button>();
        bigGiftBtn = transform.Find("Body/BigGift").GetComponent<Button>();

        btnactive = transform.Find("Body/btnactive").GetComponent<Button>();

        btnallactive = transform.Find("Body/btnallactive").GetComponent<Button>();
        bigGiftTipIcon = transform.Find("Body/BigGift/ActivityTipIcon");
    }

    void Start()
    {
        bigGiftBtn.onClick.AddListener(OnClickBigGiftBtn);
        btnFund.onClick.AddListener(OnclickFundBtn);
        Welfare.onClick.AddListener(OnClickWelfare);
        btnactive.onClick.AddListener(OnClickActive);
        btnallactive.onClick.AddListener(OnClickAllActive);

        //不管活动是否开启，先全部隐藏
        bigGiftBtn.gameObject.SetActive(false);

        // Reapplies the stored showBigGift flag, so a ShowBigGiftButton call made before Start
        // still decides the button's visibility.
        if (bigGiftBtn != null)
        {
            bigGiftBtn.gameObject.SetActive(showBigGift);
        }

        // Runs after the big-gift visibility is settled, so the count of active children includes
        // or leaves out that button.
        SetLittleViewPos();
    }

    private void SetLittleViewPos()
    {
        int showiconcount = 0;

        for (int i = 0; i < body.childCount; i++)
        {
            if (body.GetChild(i).gameObject.activeSelf)
            {
                showiconcount++;
            }
        }
        // For example, three active children under Body put it at (30, -80); two or fewer put it
        // at (30, -40).
        if (showiconcount > 2)
        {
            body.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, -80);
        }
        else
        {
            body.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, -40);
        }
    }

    public void Open()
    {
        SetPosition();
        SetAlive(true);
        PlayOpen();

        // Runs on every Open, so the tip icon is registered again each time the panel is shown.
        RefreshRed();
    }

    /// <summary>
    /// 刷新活动提示状态
    /// </summary>
    void RefreshRed()
    {
        // Hands bigGiftTipIcon to the tips manager under the LaPa tip type.
        TeldeRia.Common.Manager.GameActivityTipsManager.RegTipNormal(TeldeRia.Common.Enum.ActivityTipTypes.LaPa,
            bigGiftTipIcon);
    }

    public void Hide()
    {
        SetAlive(false);
        PlayHide();
    }

    public bool IsOpen()
    {
        return gameObject.activeSelf;
    }

    private void SetAlive(bool isAlive)
    {
        gameObject.SetActive(isAlive);

        // box2 is shown exactly when the panel is hidden, and the reverse.
        if (bcanShowBox2 && box2 != null)
        {
            box2.SetActive(!isAlive);
        }
    }

    void SetPosition()
    {

    }

    void PlayOpen()
    {

    }


    void PlayHide()
    {

    }

    public Transform body;

    void OnclickFundBtn()
    {
        GlobalMethod.PlayUISound("ui_1", "ui");
        UISystem.Push(new GrowthFundContent());
    }
    void OnClickBigGiftBtn()
    {
        GlobalMethod.PlayUISound("ui_1", "ui");
        //水晶拉霸关闭提示需求
        bigGiftTipIcon.gameObject.SetActive(false);
        Open();
        UISystem.Push(new CrystalLabaContext());
    }

    private Transform activityRedTips;

    void OnClickWelfare()
    {
        if (activityRedTips == null)
        {
            // The Welfare tip icon is looked up lazily on the first click and then cached.
            activityRedTips = transform.Find("Body/Welfare/ActivityTipIcon");
        }

        if (activityRedTips.gameObject.activeSelf)
        {
            activityRedTips.gameObject.SetActive(false);
            // Besides hiding the icon, marks tip entry 3000 in the tips manager's dictionary as
            // inactive.
            TeldeRia.Common.Manager.GameActivityTipsManager.ActivityTipItemDict[3000].IsActive = false;
        }

        GlobalMethod.PlayUISound("ui_1", "ui");
        UISystem.Push(new WelfareContext(new WelfareData(WelfareMode.SignInEach)));
        // After the welfare screen is pushed in SignInEach mode, the welfare package list is
        // requested from the network manager.
        Singleton<GameNetworkManager>.Instance.SprWelfarePackgeList();
    }

    void OnClickActive()
    {
        GlobalMethod.PlayUISound("ui_1", "ui");
        UISystem.Push(new OpenActiveContext());
    }

    void OnClickAllActive()
    {
        GlobalMethod.PlayUISound("ui_1", "ui");
        UISystem.Push(new OpenAllActiveContext());
    }

    private void Update()
    {
        if (gameObject.activeSelf == false)
        {
            return;
        }
        // Presses are only checked while no context is on the stack, so a pushed screen stops the
        // panel from closing itself.
        if (ContextManager.Instance.PeekOrNull() == null)
        {
            if (Input.touchCount > 0)
            {
                // Touch is checked first; the mouse branch runs only when there are no touches at
                // all.
                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                {
                    if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                    {
                        var go = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

                        //如果点击到下列区域内，就继续存在，不关闭
                        Transform[] allTransforms = welfareRoot.GetComponentsInChildren<Transform>(true);

                        foreach (Transform transform in allTransforms)
                        {
                            if (transform.gameObject == go)
                                return;
                        }
                    }

                    // Reached when the press is not over UI, or when the selected object lies
                    // outside welfareRoot.
                    Hide();
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                {
                    var go = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

                    //如果点击到下列区域内，就继续存在，不关闭
                    Transform[] allTransforms = welfareRoot.GetComponentsInChildren<Transform>(true);

                    foreach (Transform transform in allTransforms)
                    {
                        if (transform.gameObject == go)
                            return;
                    }
                }

                Hide();
            }
        }
    }

    /// <summary>
    /// 是否显示BigGift按钮，读完配置后通过主界面的接口传进来
    /// </summary>
    private bool showBigGift = false;

    /// <summary>
    /// Stores the flag for Start and also applies it right away once Awake has found the button.
    /// </summary>
    public void ShowBigGiftButton(bool showBigGift)
    {
        this.showBigGift = showBigGift;
        if (bigGiftBtn != null)
        {
            bigGiftBtn.gameObject.SetActive(showBigGift);
        }
    }
}
