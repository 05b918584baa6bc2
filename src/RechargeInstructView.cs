/*
 * Shows recharge instructions as two pages, a direct card page and a zhifubao page, switched by
 * two toggles. Each page has its own ScrollRectHelper, driven by a next and a previous button.
 * Awake finds the widgets by hierarchy path, wires all handlers and then selects the card page.
 * The content class below opens this view through UIType.RechargeInstructView.
 */
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Context handed to the UI system so it opens RechargeInstructView.
/// </summary>
public class RechargeInstructViewContent : BaseContext
{
    public RechargeInstructViewContent()
        : base(UIType.RechargeInstructView)
    { }
}
public class RechargeInstructView : BaseView
{
    private Toggle directCardRecharge,zhifubaoRecharge;
    private Transform directCardTrans, zhifubaoTrans;
    private Button NextPageBtn1, LastPageBtn1;
    private Button NextPageBtn2, LastPageBtn2, CloseBtn;
    private ScrollRectHelper directScrollRectHelper, zhifubaoScrollRectHelper;
    private void Awake()
    {
        this.directCardRecharge = this.transform.Find("TopObj/Toggles/Toggle (1)").GetComponent<Toggle>();
        this.zhifubaoRecharge = this.transform.Find("TopObj/Toggles/Toggle (2)").GetComponent<Toggle>();
        this.directCardTrans = this.transform.Find("ContentObj/CreditContentPage");
        this.zhifubaoTrans = this.transform.Find("ContentObj/ZhifubaoContentPage");
        this.CloseBtn = this.transform.Find("Btn_Close").GetComponent<Button>();

        this.directScrollRectHelper = this.transform.Find("ContentObj/CreditContentPage/Scroll View").GetComponent<ScrollRectHelper>();
        this.NextPageBtn1 = this.transform.Find("ContentObj/CreditContentPage/NextPageBtn").GetComponent<Button>();
        this.LastPageBtn1 = this.transform.Find("ContentObj/CreditContentPage/LastPageBtn").GetComponent<Button>();

        this.zhifubaoScrollRectHelper = this.transform.Find("ContentObj/ZhifubaoContentPage/Scroll View").GetComponent<ScrollRectHelper>();
        this.NextPageBtn2 = this.transform.Find("ContentObj/ZhifubaoContentPage/NextPageBtn").GetComponent<Button>();
        this.LastPageBtn2 = this.transform.Find("ContentObj/ZhifubaoContentPage/LastPageBtn").GetComponent<Button>();
        this.CloseBtn.onClick.AddListener(closeBtnCallBack);
        this.NextPageBtn1.onClick.AddListener(CreditNextPageBtnCallBack);
        this.LastPageBtn1.onClick.AddListener(CreditLastPageBtnCallBack);
        this.NextPageBtn2.onClick.AddListener(ZhifubaoNextPageBtnCallBack);
        this.LastPageBtn2.onClick.AddListener(ZhifubaoLastPageBtnCallBack);

        this.directCardRecharge.onValueChanged.AddListener(DirectCardRechargeCallBack);
        this.zhifubaoRecharge.onValueChanged.AddListener(ZhifubaoRechargeCallBack);
        // Both toggles are forced off before the card toggle is set on, so the last assignment is
        // always a change. That change fires DirectCardRechargeCallBack, which shows the card page
        // and resets its scroll.
        directCardRecharge.isOn = false;
        zhifubaoRecharge.isOn = false;
        directCardRecharge.isOn = true;
    }
    /// <summary>
    /// Ignores the off event, so only the toggle being switched on decides which page is visible.
    /// The page's scroll is reset each time it is shown.
    /// </summary>
    public void DirectCardRechargeCallBack(bool ison)
    {
        if (ison)
        {
            zhifubaoTrans.gameObject.SetActive(false);
            directCardTrans.gameObject.SetActive(true);
            directScrollRectHelper.reset();
        }
    }
    public void ZhifubaoRechargeCallBack(bool ison)
    {
        if (ison)
        {
            directCardTrans.gameObject.SetActive(false);
            zhifubaoTrans.gameObject.SetActive(true);
            
            zhifubaoScrollRectHelper.reset();
        }
    }
    /// <summary>
    /// Each paging button only forwards to the scroll helper of its own page.
    /// </summary>
    public void CreditNextPageBtnCallBack()
    {
        directScrollRectHelper.BtnRightGo();
    }
    public void CreditLastPageBtnCallBack()
    {
        directScrollRectHelper.BtnLeftGo();
    }
    public void ZhifubaoNextPageBtnCallBack()
    {
        zhifubaoScrollRectHelper.BtnRightGo();
    }
    public void ZhifubaoLastPageBtnCallBack()
    {
        zhifubaoScrollRectHelper.BtnLeftGo();
    }
    /// <summary>
    /// Calls UISystem.Pop with no view type, unlike QuickPurchaseView, which pops by its UIType.
    /// </summary>
    private void closeBtnCallBack()
    {
        UISystem.Pop();
    }
}
