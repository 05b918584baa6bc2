/*
 * Shows a popup with an NPC model and two buttons, then sends the player to a first-recharge or
 * daily-recharge screen, either at once or through a queued countdown popup. Awake wires the
 * buttons and places the model's anchor from a comma-separated system parameter. OnEnter stores
 * the task node, builds the model once and keeps map changes stopped during the first moments the
 * popup is open. Each button picks the next context from the recharge switch, the recharged total
 * and GlobalMethod.ShouchongType. Each button then restores the task, turns auto-finding back on
 * and pops this view.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TeldeRia.Common.Manager;
using TeldeRia.Client.Module.GUI;
public class TaskGoShopPopView : PopupUIBaseView { 

    #region 静态变量
    static public Action closeCallBack;

    #endregion

    private Button btn1;
    private Button btn2;
    private Button btn3;

    private Text txt_content;
    private Text title;

    private TaskNode taskNode;

    /// <summary>
    /// Runs once per instance, so the button labels, the listeners and the model anchor's transform
    /// are set up once, not on every OnEnter.
    /// </summary>
    private void Awake()
    {
        transform.Find("btn_1").gameObject.SetActive(false);
        btn1 = transform.Find("btn_1_new").GetComponent<Button>();
        transform.Find("btn_1_new/Text").GetComponent<Text>().text = GameGlobal.GetLang("毫无兴趣");

        btn2 = transform.Find("btn_2").GetComponent<Button>();
        transform.Find("btn_2/Text").GetComponent<Text>().text = GameGlobal.GetLang("先去看看");
        btn2.GetComponent<Image>().LoadSprite("spineCommon", "Nbuttn_yellow");
        btn3 = transform.Find("btn_3").GetComponent<Button>();

        transform.Find("btn_close").gameObject.SetActive(false);

        btn1.gameObject.SetActive(true);
        btn2.gameObject.SetActive(true);
        btn3.gameObject.SetActive(false);

        this.txt_content = transform.Find("txt_content").GetComponent<Text>();
        this.title = transform.Find("txt_title").GetComponent<Text>();

        title.text = GameGlobal.GetLang("新人福利");
        btn1.onClick.AddListener(btnAbandon);
        btn2.onClick.AddListener(btnPurchase);

        // Falls back to "LaBaConfig" when the first key is absent. The chosen value must hold at
        // least ten comma-separated fields: NPC id, two animation names, local position x/y/z,
        // Euler rotation x/y/z and a uniform scale.
        string key = "heihuangshouchongConfig";
        if (!DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey(key))
        {
            key = "LaBaConfig";
        }
        var s_heihuangshouchongConfig = DataTableManager.Get<ConfigSystemParams>().Dict[key].Value;
        string[] sValue = s_heihuangshouchongConfig.Split(',');
        npcId = int.Parse(sValue[0]);
        ani1 = sValue[1];
        ani2 = sValue[2];
        // The invariant culture makes "1.5" parse the same on devices whose locale uses a comma
        // decimal separator. For example, "3,a,b,0,1.5,0,0,180,0,2" gives npcId 3, pos (0,1.5,0),
        // rota (0,180,0) and scale (2,2,2).
        var posX = float.Parse(sValue[3], CultureInfo.InvariantCulture);
        var posY = float.Parse(sValue[4], CultureInfo.InvariantCulture);
        var posZ = float.Parse(sValue[5], CultureInfo.InvariantCulture);
        var rotaX = float.Parse(sValue[6], CultureInfo.InvariantCulture);
        var rotaY = float.Parse(sValue[7], CultureInfo.InvariantCulture);
        var rotaZ = float.Parse(sValue[8], CultureInfo.InvariantCulture);
        var _scale = float.Parse(sValue[9], CultureInfo.InvariantCulture);
        pos = new Vector3(posX, posY, posZ);
        rota = new Vector3(rotaX, rotaY, rotaZ);
        scale = Vector3.one * _scale;

        // The model is later created under RolePoint, so setting its position, scale and rotation
        // here places whatever model gets spawned.
        rolePoint = transform.Find("RolePoint");
        rolePoint.localPosition = pos;
        rolePoint.localScale = scale;
        rolePoint.localEulerAngles = rota;

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Removes the listeners added in Awake so the destroyed view's handlers are no longer
        // referenced by the buttons.
        btn1.onClick.RemoveListener(btnAbandon);
        btn2.onClick.RemoveListener(btnPurchase);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        GlobalMethod.StopChangeMap(true);
        // The view data must be a TaskNode; any other type makes this cast throw. The stored node
        // is handed back to TaskManager when either button is pressed.
        taskNode = (TaskNode)context.ViewType.Data;

        var str = GameGlobal.GetLang("本皇手中有一批极品好货，很适合新手使用。你我有缘，这些货就亏本卖给你吧？不过，千万不可让小叶子知道！");
        txt_content.text = str;
        // The model is built only while roleTran is null, so reopening the same instance reuses
        // the existing model.
        if (roleTran == null)
        {
            CreatModel(rolePoint, npcId);
        }
        currentTime = Time.time;
        // Started by name so both buttons can stop it with StopCoroutine("StopFindRoad"); Unity
        // only stops string-started coroutines by that string.
        StartCoroutine("StopFindRoad");
    }
    /// <summary>
    /// Calls StopChangeMap again at about 0.1 s, 0.6 s and 1.6 s after the popup opens, each time
    /// only while this popup is still open. This re-applies the stop that OnEnter set in case
    /// something else clears it shortly after.
    /// </summary>
    IEnumerator StopFindRoad()
    {
        yield return new WaitForSeconds(0.1f);
        if (UISystem.IsUIOpen(UIType.TaskGoShopPopView, true))
        {
            GlobalMethod.StopChangeMap(true);
        }
        yield return new WaitForSeconds(0.5f);
        if (UISystem.IsUIOpen(UIType.TaskGoShopPopView, true))
        {
            GlobalMethod.StopChangeMap(true);
        }
        yield return new WaitForSeconds(1f);
        if (UISystem.IsUIOpen(UIType.TaskGoShopPopView, true))
        {
            GlobalMethod.StopChangeMap(true);
        }
    }

    private void btnPurchase()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        StopCoroutine("StopFindRoad");
        // The accumulated-recharge threshold is read on every press. CZTaskID == 1 chooses the
        // threshold-based branch; any other value only looks at the first-recharge state.
        float _ShouchongMoney = float.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("FirstRechargeChangeAccumulative"));
        if (GameGlobal.Data.roleData.CZTaskID == 1)//首充开关
        {
            if (GlobalMethod.nRechargeMoney < _ShouchongMoney)
            {
                // NONE opens nothing. RechargeYiLingqv is replaced by NoRecharge, so a player
                // below the threshold sees the first-recharge view in its no-recharge state.
                switch (GlobalMethod.ShouchongType)
                {
                    case FirstRechargeType.NONE:
                        break;
                    case FirstRechargeType.NoRecharge:
                        UISystem.Push(new ShouChongFirstContent(GlobalMethod.ShouchongType, true), false);
                        break;
                    case FirstRechargeType.RechargeNoLingqv:
                        UISystem.Push(new ShouChongFirstContent(GlobalMethod.ShouchongType, true), false);
                        break;
                    case FirstRechargeType.RechargeYiLingqv:
                        UISystem.Push(new ShouChongFirstContent(FirstRechargeType.NoRecharge, true), false);
                        break;
                    default:
                        break;
                }
            }
            else
            {//满足累充金额，打开每日首充界面
                UISystem.Push(new ShouChongDailyContent(true), false);
            }
        }
        else
        {
            // With the switch off, only NoRecharge and RechargeNoLingqv open a screen; every other
            // state goes straight to closing the popup.
            switch (GlobalMethod.ShouchongType)
            {
                case FirstRechargeType.NoRecharge:
                case FirstRechargeType.RechargeNoLingqv:
                    UISystem.Push(new ShouChongFirstContent(GlobalMethod.ShouchongType, true), false);
                    break;
                default:
                    break;
            }
        }
        // Hands the task back and resumes auto-finding, which lets the pathing that StopChangeMap
        // held off continue once the popup closes.
        if (taskNode != null)
        {
            TaskManager.SetTaskInfo(taskNode);
            GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;
        }
        UISystem.Pop(UIType.TaskGoShopPopView, true);
    }

    /// <summary>
    /// Uses the same selection as btnPurchase but passes false and does not push the result. The
    /// chosen context, which may stay null, is queued inside a countdown popup that offers the
    /// player a second chance.
    /// </summary>
    private void btnAbandon()
    {
        float _ShouchongMoney = float.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("FirstRechargeChangeAccumulative"));
        BaseContext nextContext = null;
        if (GameGlobal.Data.roleData.CZTaskID == 1)//首充开关
        {
            if (GlobalMethod.nRechargeMoney < _ShouchongMoney)
            {
                switch (GlobalMethod.ShouchongType)
                {
                    case FirstRechargeType.NONE:
                        break;
                    case FirstRechargeType.NoRecharge:
                        nextContext = new ShouChongFirstContent(GlobalMethod.ShouchongType, false);
                        break;
                    case FirstRechargeType.RechargeNoLingqv:
                        nextContext = new ShouChongFirstContent(GlobalMethod.ShouchongType, false);
                        break;
                    case FirstRechargeType.RechargeYiLingqv:
                        nextContext = new ShouChongFirstContent(FirstRechargeType.NoRecharge, false);
                        break;
                    default:
                        break;
                }
            }
            else
            {//满足累充金额，打开每日首充界面
                nextContext = new ShouChongDailyContent(false);
            }
        }
        else
        {
            switch (GlobalMethod.ShouchongType)
            {
                case FirstRechargeType.NoRecharge:
                case FirstRechargeType.RechargeNoLingqv:
                    nextContext = new ShouChongFirstContent(GlobalMethod.ShouchongType, false);
                    break;
                default:
                    break;
            }
        }

        PopupCommonCountDownUIViewArg pcduiva = new PopupCommonCountDownUIViewArg();
        pcduiva.enterContext = nextContext;
        // The queued popup does not carry the context to the callback directly, so it travels in
        // PopupCommonCountDownUIViewArg and comes back in the args.
        UIPopupQueueManager.UIPopupQueue uipqueue = new UIPopupQueueManager.UIPopupQueue(PopupUIType.CommonCountDownUIView, UIPopupQueueManager.UIPopupStateEnum.None, pcduiva, PopupCommonCountDownUIViewCallBack);
        UIPopupQueueManager.Instance.AddPopup(uipqueue, false, true);


        StopCoroutine("StopFindRoad");
        if (taskNode != null)
        {
            TaskManager.SetTaskInfo(taskNode);
            GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;
        }
        GlobalMethod.PlayUISound("ui_5", "ui");
        UISystem.Pop(UIType.TaskGoShopPopView, true);
    }

    /// <summary>
    /// Called by the popup queue when the countdown popup's turn comes; it pushes the countdown
    /// view with the stored next context, a title key and a message key.
    /// </summary>
    private void PopupCommonCountDownUIViewCallBack(EventArgs args)
    {
        PopupCommonCountDownUIViewArg a = args as PopupCommonCountDownUIViewArg;
        UISystem.Push(new CommonCountDownUIContext(new CommonCountDownArg(a.enterContext, "新人福利", "这么便宜的事情，你真的要错过吗？本皇再给你一次考虑的机会。这次可要想好咯……", 0)), false);
    }



    /// <summary>
    /// EventArgs subclass so the next context can pass through the queue's EventArgs-typed
    /// callback.
    /// </summary>
    public class PopupCommonCountDownUIViewArg : EventArgs
    {
        public BaseContext enterContext;
    }
}
