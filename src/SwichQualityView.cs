/*
 * Offers a performance-mode choice, queued as a popup a few seconds after a given guide group
 * starts. Opening the view preselects a mode from the device benchmark. The three toggles record
 * the chosen mode in chooseMode, and confirming writes it to the performance control and the
 * effect setting. Both confirm and close mark the popup as finished before popping the view, so
 * the popup queue can move on.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
using TeldeRia.Util;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
public class SwichQualityViewContext : UIFramework.BaseContext
{
    public SwichQualityViewContext():base(UIFramework.UIType.SwitchQualityView)
    {
        
    }
}

public class SwitchQualityView : GenSwitchQualityView
{
    /// <summary>
    /// The only guide group that triggers the popup.
    /// </summary>
    public static int guideGroup = 3005;

    /// <summary>
    /// Starts at HiUsage and changes only through the toggle callbacks, so confirming without
    /// touching a toggle applies HiUsage.
    /// </summary>
    private JalraNia.TeldeRiaEngine.TeldeRiaUtils.PerformanceTypes chooseMode = PerformanceTypes.HiUsage;

    public SwitchQualityView() 
    {
        
    }
    /// <summary>
    /// Any other guide group ID returns at once; a matching ID starts a one-shot timer that adds
    /// the popup to the queue.
    /// </summary>
    public static void CheckOpenSwichQualityView(int guideGroupId)
    {
        if (guideGroup != guideGroupId)
        {
            return;
        }
        NKTimer t = new NKTimer("SwichQualityViewTimer");
        // Times = 1 and a 3 s interval run the timer once; the end callback enqueues
        // a single popup request.
        t.Times = 1;
        t.Interval = TimeSpan.FromSeconds(3);
        t.EndCallBack += ((o, e) =>
        {
            PopupUIType viewType = PopupUIType.SwitchQualityView;
            UIPopupQueueManager.UIPopupStateEnum state = UIPopupQueueManager.UIPopupStateEnum.Normal;
            UIPopupQueueManager.UIPopupQueue popupUIQueue = new UIPopupQueueManager.UIPopupQueue(viewType, state, null, (obj) =>
            {
                UISystem.Push(new SwichQualityViewContext());
            });
            UIPopupQueueManager.Instance.AddPopup(popupUIQueue, true);
        });
        t.Start();
    }

    protected override void Awake()
    {
        base.Awake();
        _Button_Sure.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("确认");
        transform.Find("Text_Title").GetComponent<Text>().text = GameGlobal.GetLang("请选择性能模式");
        _Toggle_Low.transform.Find("Background/Label").GetComponent<Text>().text = GameGlobal.GetLang("极速:省电流畅");
        _Toggle_Middle.transform.Find("Background/Label").GetComponent<Text>().text = GameGlobal.GetLang("高清:平衡性能");
        _Toggle_High.transform.Find("Background/Label").GetComponent<Text>().text = GameGlobal.GetLang("完美:最强品质");
    }

    

    public override void OnPreEnter(UIFramework.BaseContext context)
    {
        base.OnPreEnter(context);
        // Benchmark level 3 preselects the high toggle, level 2 the middle toggle, and any other
        // value the low toggle.
        var hint = getPerformanceType();
        if (hint == PerformanceTypes.LowUsage)
        {
            _Toggle_Low.isOn = true;
        }
        else if (hint == PerformanceTypes.ZhongUsage)
        {
            _Toggle_Middle.isOn = true;
        }
        else if (hint == PerformanceTypes.HiUsage)
        {
            _Toggle_High.isOn = true;
        }
        GlobalMethod.StopChangeMap(false);
        
    }

    public override void StartEx()
    {
        base.StartEx();
        
    }

    protected override void OnClickButton_CloseCallBack()
    {
        GlobalMethod.PlayUISound("ui_08", "ui");
        // Marks the queued popup as finished before popping, the same as the confirm path.
        UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.SwitchQualityView);
        UISystem.Pop(UIFramework.UIType.SwitchQualityView, true);
    }

    protected override void OnClickButton_SureCallBack()
    {
        // Low mode always hides game effects, while the middle and high modes hide them only when
        // GameGlobal.ISLowMemory is set.
        if (chooseMode == PerformanceTypes.LowUsage)
        {
            GameGlobal.Data.SysSetting.HideGameEffect = true;
            NKPerformanceControl.PerformanceType = PerformanceTypes.LowUsage;
        }
        else if (chooseMode == PerformanceTypes.ZhongUsage)
        {
            GameGlobal.Data.SysSetting.HideGameEffect = GameGlobal.ISLowMemory;
            NKPerformanceControl.PerformanceType = PerformanceTypes.ZhongUsage;
        }
        else if (chooseMode == PerformanceTypes.HiUsage)
        {
            GameGlobal.Data.SysSetting.HideGameEffect = GameGlobal.ISLowMemory;
            NKPerformanceControl.PerformanceType = PerformanceTypes.HiUsage;
        }
        UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.SwitchQualityView);
        UISystem.Pop(UIFramework.UIType.SwitchQualityView, true);
    }

    protected override void OnClickToggle_HighCallBack(bool isOn)
    {
        GlobalMethod.PlayUISound("ui_10", "ui");
        if (isOn)
        {
            chooseMode = PerformanceTypes.HiUsage;
        }
    }

    protected override void OnClickToggle_MiddleCallBack(bool isOn)
    {
        GlobalMethod.PlayUISound("ui_10", "ui");
        if (isOn)
        {
            chooseMode = PerformanceTypes.ZhongUsage;
        }
    }

    protected override void OnClickToggle_LowCallBack(bool isOn)
    {
        GlobalMethod.PlayUISound("ui_10", "ui");

        if (isOn)
        {
            chooseMode = PerformanceTypes.LowUsage;
        }
    }


    PerformanceTypes getPerformanceType()
    {
        // Maps the benchmark result to a mode, with everything other than 3 or 2 falling back to
        // LowUsage.
        int hintLevel = GlobalMethod.BenchmarkSystem();
        if (hintLevel == 3)
        {
            return PerformanceTypes.HiUsage;
        }
        else if (hintLevel == 2)
        {
            return PerformanceTypes.ZhongUsage;
        }
        return PerformanceTypes.LowUsage;
    }
}
