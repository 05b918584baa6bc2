/// <summary>
/// Show pk view confirm view.
/// </summary>
using System.Collections;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using System.Collections.Generic;
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

/// <summary>
/// 系统Item.
/// </summary>
public class ShowPKViewConfirmContext : BaseContext
{
    public string Title;
    public string Content;
    public string[] BtnNames;
    public Action<int> Callback;
    public int CDNum;

    public ShowPKViewConfirmContext(string title, string content, string[] btnNames, Action<int> callback = null,int cdNum = 10) : base(UIType.ShowPKViewConfirmView)
    {
        Title = title;
        Content = content;
        BtnNames = btnNames;
        Callback = callback;
        CDNum = cdNum;
    }
}

/// <summary>
/// 创建界面.
/// </summary>
public class ShowPKViewConfirmView : PopupUIBaseView
{
    private Text txtTittle;
    private Text txtContent;
    private Button btnClose;
    private Button btnLeft;
    private Button btnRight;
    private Text txtLeftBtn;
    private Text txtRightBtn;
    private CountDownHelper cdHelper;
    private int m_CDNum;
    private int m_SelectTag;
    public string Title = string.Empty;
    public string Content = string.Empty;
    public string[] BtnNames;
    public Action<int> Callback;
    GameObject zhiyin;
    GameObject Shou;

    void Awake()
    {
        txtTittle = transform.Find("txt_title").GetComponent<Text>();
        txtContent = transform.Find("txt_content").GetComponent<Text>();
        txtLeftBtn = transform.Find("btn_1/Text").GetComponent<Text>();
        txtRightBtn = transform.Find("btn_2/Text").GetComponent<Text>();
        zhiyin = transform.Find("btn_1/zhiyin").gameObject;
        Shou = transform.Find("btn_1/Shou").gameObject;
        btnClose = transform.Find("btn_close").GetComponent<Button>();
        //隐藏关闭按钮
        btnClose.gameObject.SetActive(false);
        btnLeft = transform.Find("btn_1").GetComponent<Button>();
        btnRight = transform.Find("btn_2").GetComponent<Button>();
        // PKConfig is a comma-separated list with at least ten fields: an int NPC id, two strings,
        // then position x,y,z, euler angles x,y,z and one uniform scale. For example, a last field
        // of 1.5 gives a scale of (1.5, 1.5, 1.5). A short list or an unparsable number throws
        // here.
        string pkConfig = DataTableManager.Get<ConfigSystemParams>().Dict["PKConfig"].Value;
        string[] config = pkConfig.Split(',');
        npcId = int.Parse(config[0]);
        ani1 = config[1];
        ani2 = config[2];
        float posX = float.Parse(config[3]);
        float posY = float.Parse(config[4]);
        float posZ = float.Parse(config[5]);
        float rotAX = float.Parse(config[6]);
        float rotBY = float.Parse(config[7]);
        float rotCZ = float.Parse(config[8]);
        float scaleValue = float.Parse(config[9]);
        pos = new Vector3(posX, posY, posZ);
        rota = new Vector3(rotAX, rotBY, rotCZ);
        scale = Vector3.one * scaleValue;
        rolePoint = transform.Find("RolePoint");
        rolePoint.localPosition = pos;
        rolePoint.localScale = scale;
        rolePoint.localEulerAngles = rota;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // The cast assumes the context was built as ShowPKViewConfirmContext, which OpenView
        // always does.
        ShowPKViewConfirmContext tempContext = context as ShowPKViewConfirmContext;
        Title = tempContext.Title;
        Content = tempContext.Content;
        BtnNames = tempContext.BtnNames;
        Callback = tempContext.Callback;
        // Resetting to 0 means an automatic close at the end of the countdown reports 0 to the
        // callback, the same tag as the left button.
        m_SelectTag = 0;
        SetupCdNum(tempContext.CDNum);
        // SetUpContent runs after SetupCdNum, so the left label first shows BtnNames[0] and is
        // rewritten with the countdown text on the first per-second tick.
        SetUpContent();
        // The model is created only once and is reused when the view is entered again.
        if (roleTran == null )
        {
            CreatModel(rolePoint, npcId);
        }

        currentTime = Time.time;
    }

    public static IEnumerator TryOpenView(string title,string content, string[] btnNames, Action<int> callback = null)
    {
        // Opens immediately and ends after one step, so a caller can use it as a coroutine.
        OpenView(title, content, btnNames, callback);
        yield break;
    }

    /// <summary>
    /// 关闭倒计时
    /// </summary>
    /// <param name="cdNum"></param>
    private void SetupCdNum(int cdNum)
    {
        // Roles at level 30 or below also get the guide highlight and the hand animation on the
        // left button.
        if (GameGlobal.Data.roleData.Level <= 30)
        {
            zhiyin.SetActive(true);
            Shou.SetActive(true);
            ScaleTween2 handTween = Shou.GetComponent<ScaleTween2>();
            if (handTween != null)
            {
                handTween.OnStart();
            }
        }
        else
        {
            zhiyin.SetActive(false);
            Shou.SetActive(false);
        }
        m_CDNum = cdNum;
        cdHelper = CountDownHelper.Get(gameObject);
        SetupCDText(m_CDNum);
        // Each tick counts down and updates the label. For cdNum 10 the label goes from (10) to
        // (0) over ten ticks, and the view then closes itself.
        cdHelper.CallBackPerSec = ()=>
        {
            --m_CDNum;
            SetupCDText(m_CDNum);
            if (m_CDNum <= 0)
            {
                CloseView(true);
            }
        };
    }

    private void SetupCDText(int cdNum)
    {
        // The countdown is written onto the left button label, for example the localized 確定
        // followed by "(7)".
        txtLeftBtn.text = GameGlobal.GetLang("确定") + string.Format("({0})", cdNum);
    }

    public static IEnumerator TryOpenView(ShowPKViewConfirmContext context)
    {
        OpenView(context);
        yield break;
    }

    public static void OpenView(string title, string content,string[] btnNames,Action<int> callback = null)
    {
        OpenView(new ShowPKViewConfirmContext(title,content,btnNames,callback));
    }
    public static void OpenView(ShowPKViewConfirmContext context)
    {
        // Pending PK popups are cleared and auto-pathing is stopped before the view is pushed.
        PKTriggerManager.ClearPopUpAndStopAutoFindRoad();
        UISystem.Push(context, false);
    }

    private void SetUpContent()
    {
        // Content is passed through localization, but Title is shown as given.
        txtContent.text = GameGlobal.GetLang(Content);
        txtTittle.text = Title;
        if (BtnNames == null)
        {
            // With no button names, the buttons keep whatever visibility they had before.
            return;
        }
        switch(BtnNames.Length)
        {
            case 1:
                btnLeft.gameObject.SetActive(true);
                btnRight.gameObject.SetActive(false);
                //设置单个按钮在左边
                btnLeft.transform.localPosition = new Vector3(133f, btnLeft.transform.localPosition.y);
                txtLeftBtn.text = GameGlobal.GetLang(BtnNames[0]);
                break;
            case 2:
                btnLeft.gameObject.SetActive(true);
                btnRight.gameObject.SetActive(true);
                txtLeftBtn.text = GameGlobal.GetLang(BtnNames[0]);
                txtRightBtn.text = GameGlobal.GetLang(BtnNames[1]);
                break;
            // Zero buttons, or more than two, hide both buttons.
            default:
                btnLeft.gameObject.SetActive(false);
                btnRight.gameObject.SetActive(false);
                break;
        }
    }

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
    }

    public override void StartEx()
    {
        base.StartEx();
        RegisterBtnCallBack();
    }

    private void RegisterBtnCallBack()
    {
        btnClose.onClick.AddListener(OnBtnClose);
        btnLeft.onClick.AddListener(OnBtnLeft);
        btnRight.onClick.AddListener(OnBtnRight);
    }

    private void OnBtnClose()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        CloseView();
    }

    private void OnBtnLeft()
    {
        SelectBtnCallBack(0);
    }

    private void OnBtnRight()
    {
        SelectBtnCallBack(1);
    }

    private void SelectBtnCallBack(int tag)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        m_SelectTag = tag;
        CloseView();
    }

    private void CloseView(bool isCloseAuto = false)
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        // After popping, the ShowPKMessageBox entry in the popup queue is marked finished so the
        // queue can move on.
        UISystem.Pop(UIType.ShowPKViewConfirmView, true);
        UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.ShowPKMessageBox);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        if (Callback != null)
        {
            // The callback runs on exit, after the view is popped, with the tag of the button
            // pressed, or 0 after an automatic close.
            Callback(m_SelectTag);
        }
        // Destroying the helper stops further per-second ticks from acting on a closed view.
        Destroy(cdHelper);
        cdHelper = null;
    }
}
