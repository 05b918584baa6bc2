/*
 * Shows a confirmation dialog with a gift card's number and password in a read-only input field.
 * ShowJDCardConfirm or OpenView pushes a GetJDCardConfirmContext, and OnEnter takes the callback
 * and card data from it and fills the field. StartEx wires the buttons. The left button copies the
 * field text to the clipboard and shows a hint, and the right button only dismisses. Both buttons
 * pop the view and then call Callback with 0 for the left button or 1 for the right.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia;
using UnityEngine.EventSystems;
using TeldeRia.Common;
using UIFramework;
using MimeRio.Component;
/// <summary>
/// 获取京东卡第一次确认提示
/// </summary>
public class GetJDCardConfirmView : UIFramework.BaseView
{
    private Text txtTittle;
    private Button btnClose;
    private Button btnLeft;
    private Button btnRight;
    private InputField inputField;
    public string Title = string.Empty;
    public string Content = string.Empty;
    private CountDownHelper cdHelper;
    public string[] BtnNames;
    public Action<int> Callback;
    private JDCardData m_JDCardData;
    void Awake()
    {
        txtTittle = transform.Find("txt_title").GetComponent<Text>();
        inputField = transform.Find("InputFieldCard").GetComponent<InputField>();
        // The field is display-only; the onEndEdit handler in RegisterBtnCallBack still rewrites
        // the text if it ends up changed.
        inputField.interactable = false;
        btnClose = transform.Find("btn_close").GetComponent<Button>();
        // With the close button hidden, btn_1 and btn_2 are the only visible ways to dismiss the
        // dialog and report a choice.
        btnClose.gameObject.SetActive(false);
        btnLeft = transform.Find("btn_1").GetComponent<Button>();
        btnRight = transform.Find("btn_2").GetComponent<Button>();
    }


    public static void ShowJDCardConfirm(JDCardData data, Action<int> callback = null)
    {
        // Null data pushes nothing, so the callback never fires.
        if (null != data)
        {
            var context = new GetJDCardConfirmContext(data,callback);
            UISystem.Push(context, false);
        }
    }
    /// <summary>
    /// 上下文环境
    /// </summary>
    /// <param name="context"></param>
    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        // The "as" cast yields null for any other context type, and the next line would then
        // throw.
        GetJDCardConfirmContext contextData = context as GetJDCardConfirmContext;
        Callback = contextData.Callback;
        m_JDCardData = contextData.jdCardData;
        // Must run after m_JDCardData is set from the context.
        SetUpCardIDAndPassWord();
    }
    /// <summary>
    /// 设置京东卡id和密码
    /// </summary>
    private void SetUpCardIDAndPassWord()
    {
        // For id "123" and key "abc", the field shows the localized card-number label plus "123",
        // a CRLF, then the password label plus "abc".
        string cardInfo = GameGlobal.GetLang("卡号：") + m_JDCardData.JDCardId + "\r\n";
        cardInfo += GameGlobal.GetLang("密码：") + m_JDCardData.JDCardKey;
        inputField.text = cardInfo;
    }
    /// <summary>
    /// 复制id和密码到剪切板上
    /// </summary>
    private void ClipIDAndPassWordd()
    {
        // Copies the whole field, labels and line break included, not just the bare id and key.
        ClipboardHelper.ClipBoard = inputField.text;
    }
    /// <summary>
    /// Unlike ShowJDCardConfirm, this pushes a prebuilt context without checking it or its card
    /// data.
    /// </summary>
    public static void OpenView(GetJDCardConfirmContext context)
    {
        var uiContext = context;
        UISystem.Push(uiContext, false);
    }

    public override void OnPreEnter(UIFramework.BaseContext context)
    {
        base.OnPreEnter(context);
    }

    public override void StartEx()
    {
        base.StartEx();
        RegisterBtnCallBack();
    }

    /// <summary>
    /// 注册按钮事件
    /// </summary>
    void RegisterBtnCallBack()
    {
		btnClose.onClick.AddListener(() => { GlobalMethod.PlayUISound("ui_8", "ui"); CloseView(); });
		btnLeft.onClick.AddListener(() => { SelectBtnCallBack(0); });
		btnRight.onClick.AddListener(() => { SelectBtnCallBack(1); });
		inputField.onEndEdit.AddListener((string str) =>
        {
            SetUpCardIDAndPassWord();//由于会被截断，还原京东卡id和密码
        });
    }
    /// <summary>
    /// 点击按钮回调
    /// </summary>
    /// <param name="tag"></param>
    private void SelectBtnCallBack(int tag)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Tag 0 (left button) copies the card text before closing; tag 1 only closes.
        if (tag == 0)//复制，关闭界面
        {
            ClipIDAndPassWordd();
            HintMsgView.Hint(GameGlobal.GetLang("卡号密码获得成功"));
        }
        // CloseView(false) does not invoke Callback, so the callback fires once, here, after the
        // view has been popped.
        CloseView(false);
        if (Callback != null)
        {
            Callback(tag);
        }
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="isCloseAuto"></param>
    private void CloseView(bool isCloseAuto = false)
    {
        // cdHelper is destroyed and cleared on every close.
        Destroy(cdHelper);
        cdHelper = null;

        if (Callback != null)
        {
            // Only an automatic close reports 0 from here; the button paths pass false and call
            // Callback themselves.
            if (isCloseAuto)
            {
                Callback(0);
            }
        }
        // After a button press this close sound plays in addition to the "ui_5" sound from
        // SelectBtnCallBack.
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.Pop(UIType.GetJDCardConfirmView, true);
    }

    public override void OnExit(UIFramework.BaseContext context)
    {
        base.OnExit(context);

      
    }

    public override void OnPause(UIFramework.BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(UIFramework.BaseContext context)
    {
        base.OnResume(context);
    }
}
