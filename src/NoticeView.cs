/*
 * Shows the loaded announcement in a scrolling view: NoticeContext lets UISystem open it under
 * UIType.NoticeView, OnPreEnter fills three text fields from NoticeDataManager.NoticeData, and
 * OnEnter records the time and id so the same notice is not pushed again that day. Both buttons
 * just close the view.
 */
using DG.Tweening;
using TeldeRia;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class NoticeContext : BaseContext
{
    public NoticeContext() : base(UIType.NoticeView)
    {
    }
}

public class NoticeView : BaseView
{
    private Text txtNoticeTitle;
    private Text txtNoticeContent;
    private Text txtNoticeEnd;
    private Button btnOK;
    private Button btnClose;

    private static string jsonTest = string.Empty;
    /// <summary>
    /// Static, so it keeps the last list reference after the view closes.
    /// </summary>
    private static List<string> content = new List<string>();

    void Awake()
    {
        txtNoticeTitle = transform.Find("ScrollView/Viewport/Content/TextNotice").GetComponent<Text>();
        txtNoticeContent = transform.Find("ScrollView/Viewport/Content/TextNotice (1)").GetComponent<Text>();
        txtNoticeEnd = transform.Find("ScrollView/Viewport/Content/TextNotice (2)").GetComponent<Text>();
        btnClose = transform.Find("FixedObject/Btn_Close").GetComponent<Button>();
        btnOK = transform.Find("FixedObject/Btn_Ok").GetComponent<Button>();
    }

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        content = NoticeDataManager.Instance.NoticeData;
        // Expects at least three entries, used as title, body and closing line, with a line break
        // added between them.
        txtNoticeTitle.text = content[0] + "\n";
        txtNoticeContent.text = content[1];
        txtNoticeEnd.text = "\n" + content[2];
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Releases the touch block set by PushNoticeAuto before the shown notice is recorded as
        // seen.
        HintMsgView.ShowStopTouchForNotice(false);
        NoticeDataManager.Instance.RefreshNoticeTime();
        NoticeDataManager.Instance.RefreshNoticeID();
    }
    private void CloseView()
    {
        UISystem.CloseView(UIType.NoticeView);
    }

    public override void StartEx()
    {
        btnOK.onClick.AddListener(CloseView);
        btnClose.onClick.AddListener(CloseView);
        // Sounds play on pointer down, before the click listener closes the view.
        EventTriggerListener.Get(btnOK.gameObject).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(btnClose.gameObject).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }
}
