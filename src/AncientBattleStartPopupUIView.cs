/*
 * Shows a two-button popup announcing the ancient battle, with an NPC model placed from a config
 * string. Confirming, or letting the 15-second confirm countdown run out, sends ApplyAncientBattle
 * with the key carried by AncientBattleStartPopupUIContext. Awake places the model anchor, OnEnter
 * fills the box through ShowMessageBox and creates the model once, and BtnCallBack closes the
 * popup and releases the popup queue. ShowMessageBox rewires its buttons and countdowns on every
 * call, so it can run again on the same view.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;

public class AncientBattleStartPopupUIContext : BaseContext
{
    /// <summary>
    /// Passed unchanged as the second argument of ApplyAncientBattle on confirm.
    /// </summary>
    public int key;

    public AncientBattleStartPopupUIContext(int _key)
        : base(UIType.AncientBattleStartPopupUIView)
    {
        key = _key;
    }
}

/// <summary>
/// 选择界面继承Popup界面 （用来判断是否弹出其他类型界面）
/// </summary>
public class AncientBattleStartPopupUIView : PopupUIBaseView
{
    private int key;

    private void Awake()
    {
        // The XianYuZhanChangConfig value holds ten comma-separated fields: NPC id, two animation
        // names, position x, y, z, rotation x, y, z, and a uniform scale.
        var str = DataTableManager.Get<ConfigSystemParams>().Dict["XianYuZhanChangConfig"].Value;
        string[] strs = str.Split(',');
        this.npcId = int.Parse(strs[0]);
        this.ani1 = strs[1];
        this.ani2 = strs[2];
        // Invariant culture parses a value like 1.5 the same way whatever the device locale.
        var px = float.Parse(strs[3], CultureInfo.InvariantCulture);
        var py = float.Parse(strs[4], CultureInfo.InvariantCulture);
        var pz = float.Parse(strs[5], CultureInfo.InvariantCulture);
        var rotax = float.Parse(strs[6], CultureInfo.InvariantCulture);
        var rotay = float.Parse(strs[7], CultureInfo.InvariantCulture);
        var rotaz = float.Parse(strs[8], CultureInfo.InvariantCulture);
        var size = float.Parse(strs[9], CultureInfo.InvariantCulture);

        this.pos = new Vector3(px, py, pz);
        this.rota = new Vector3(rotax, rotay, rotaz);
        // A size of 2 gives a scale of (2, 2, 2).
        this.scale = Vector3.one * size;
        this.rolePoint = base.transform.Find("RolePoint");
        this.rolePoint.localPosition = this.pos;
        this.rolePoint.localScale = this.scale;
        this.rolePoint.localEulerAngles = this.rota;
    }

    /// <summary>
    /// 界面被创建的时候的回调方法
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        key = (context as AncientBattleStartPopupUIContext).key;

        string[] str = new string[2];
        str[0] = GameGlobal.GetLang("取消");
        str[1] = GameGlobal.GetLang("确定");
        // The confirm button counts down for 15 seconds; when it ends, onBtn2 runs as if confirm
        // were pressed.
        ShowMessageBox(GameGlobal.GetLang("仙域战场"), GameGlobal.GetLang("仙域战场开启, 是否马上进入?"), str, BtnCallBack, "ancientBattleEnterNotify", false, 0, 15, true, true);
        // The model is created only if none exists yet, so re-entering reuses it.
        if (this.roleTran == null)
        {
            this.CreatModel(this.rolePoint, npcId);
        }
        this.currentTime = Time.time;
    }

    private void BtnCallBack(int index)
    {
        // Every button (1, 2 and close=4) closes the popup and releases the popup queue; only
        // index 2, the confirm, joins.
        UISystem.Pop(UIType.AncientBattleStartPopupUIView, true);
        UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.AncientBattleStartPopupUIView);
        if (index == 2)
        {
            GameNetworkManager.ApplyAncientBattle(2, key);
        }
    }

    public int ShowMessageBox(string title, string content, string[] btnNames, Action<int> callback, string singleTypeStr = "default", bool bChekcBox = false, int countDown1 = 0, int countDown2 = 0, bool isCommonCallBack = true, bool isShowClose = true)
    {
        // The box is this view's own GameObject, and its instance id is the return value.
        GameObject box = this.gameObject;
        box.transform.Find("txt_title").GetComponent<Text>().text = GameGlobal.GetLang(title);
        box.transform.Find("txt_content").GetComponent<Text>().text = GameGlobal.GetLang(content);

        Button btnClose = box.transform.Find("btn_close").GetComponent<Button>();
        btnClose.gameObject.SetActive(isShowClose);
        // Clearing first keeps a single close handler, so callback(4) fires once per click.
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(() =>
        {
            if (callback != null)
                callback(4);
            GlobalMethod.PlayUISound("ui_8", "ui");
        });
        GlobalMethod.PlayWindowPop(box.transform);

        Button btn1 = box.transform.Find("btn_1").GetComponent<Button>();
        Button btn2 = box.transform.Find("btn_2").GetComponent<Button>();
        // One name hides the second button; any count other than 1 or 2 shows both buttons with
        // their current labels.
        switch (btnNames.Length)
        {
            case 1:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(false);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                break;
            case 2:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                btn2.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[1]);
                break;
            default:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                break;
        }

        // When shown, the check box always starts unchecked.
        Toggle checkBox = box.transform.Find("Toggle").GetComponent<Toggle>();
        if (bChekcBox)
        {
            checkBox.gameObject.SetActive(true);
            checkBox.isOn = false;
        }
        else
        {
            checkBox.gameObject.SetActive(false);
        }

        UnityAction onBtn1 = () =>
        {
            // Each handler removes both countdowns first, so a timer cannot fire the callback
            // again after a click.
            ComponentExt.TryRemoveComponent<MsgBoxCountDown>(btn1);
            ComponentExt.TryRemoveComponent<MsgBoxCountDown>(btn2);
            GlobalMethod.PlayUISound("ui_8", "ui");
            if (callback != null)
                callback(1);
        };
        UnityAction onBtn2 = () =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            ComponentExt.TryRemoveComponent<MsgBoxCountDown>(btn1);
            ComponentExt.TryRemoveComponent<MsgBoxCountDown>(btn2);
            if (callback != null)
                callback(2);
        };

        btn1.onClick.RemoveAllListeners();
        btn2.onClick.RemoveAllListeners();
        btn1.onClick.AddListener(onBtn1);
        btn2.onClick.AddListener(onBtn2);

        // Countdowns left from an earlier call are removed before new ones are added. countDown1
        // ends in onBtn1, or in onBtn2 if isCommonCallBack is false; countDown2 always ends in
        // onBtn2.
        ComponentExt.TryRemoveComponent<MsgBoxCountDown>(btn1);
        ComponentExt.TryRemoveComponent<MsgBoxCountDown>(btn2);
        if (countDown1 > 0)
        {
            MsgBoxCountDown countDown = btn1.gameObject.AddComponent<MsgBoxCountDown>();
            countDown.SetContent(btn1.gameObject, countDown1, isCommonCallBack ? onBtn1 : onBtn2);
        }
        if (countDown2 > 0)
        {
            MsgBoxCountDown countDown = btn2.gameObject.AddComponent<MsgBoxCountDown>();
            countDown.SetContent(btn2.gameObject, countDown2, onBtn2);
        }

        return box.GetInstanceID();
    }
}
