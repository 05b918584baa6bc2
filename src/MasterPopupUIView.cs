/*
 * Shows a popup after a level-up that suggests finding a master, with a configured NPC model
 * beside it. Awake reads the placement of the model anchor from system params. OnEnter fills the
 * message box and builds the model once. ShowMessageBox wires the close, cancel and confirm
 * buttons to one callback that receives an index. BtnCallBack closes the popup, then either sends
 * a refusal request or opens the find-master panel, and a checkbox stores the player's choice to
 * skip this popup on the running game.
 */
using UnityEngine;
using TeldeRia;
using TeldeRia.Common.Manager;
using UnityEngine.UI;
using UnityEngine.Events;
using TeldeRia.Common.Data;
using UIFramework;
using System;
using System.Globalization;

public class MasterPopupUIContext : UIFramework.BaseContext
{
    public MasterPopupUIContext()
        : base(UIFramework.UIType.MasterPopupUIView) { }
}

public class MasterPopupUIView : PopupUIBaseView
{
    static UnityAction<bool> eck;

    private void Awake()
    {
        // BaiShiConfig must hold at least 10 comma-separated fields: npc id, two animation names,
        // position xyz, rotation xyz and a uniform scale. Fewer or malformed fields throw here.
        // Floats are parsed with the invariant culture, so '.' is the decimal separator.
        string str = DataTableManager.Get<ConfigSystemParams>().Dict["BaiShiConfig"].Value;
        string[] strs = str.Split(',');
        this.npcId = int.Parse(strs[0]);
        this.ani1 = strs[1];
        this.ani2 = strs[2];
        float x = float.Parse(strs[3], CultureInfo.InvariantCulture);
        float y = float.Parse(strs[4], CultureInfo.InvariantCulture);
        float z = float.Parse(strs[5], CultureInfo.InvariantCulture);
        float rx = float.Parse(strs[6], CultureInfo.InvariantCulture);
        float ry = float.Parse(strs[7], CultureInfo.InvariantCulture);
        float rz = float.Parse(strs[8], CultureInfo.InvariantCulture);
        float sl = float.Parse(strs[9], CultureInfo.InvariantCulture);
        this.pos = new Vector3(x, y, z);
        this.rota = new Vector3(rx, ry, rz);
        this.scale = Vector3.one * sl;

        this.rolePoint = this.transform.Find("RolePoint");
        // Places the model anchor from the parsed config before any model is created on it.
        this.rolePoint.localPosition = this.pos;
        this.rolePoint.localScale = this.scale;
        this.rolePoint.localEulerAngles = this.rota;
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        // The displayed level counts each rebirth as 100 levels: Level 50 with ChangeLifeCount 2
        // shows 250.
        int lv = GameGlobal.Data.roleData.Level + GameGlobal.Data.roleData.ChangeLifeCount * 100;
        string body = GameGlobal.GetLang("恭喜您等级提升至") + lv + GameGlobal.GetLang("级，是否需要寻找一个师傅带您快速提升实力？出师后，您将获得大量游戏奖励");
        string[] btns = { GameGlobal.GetLang("以后再说"), GameGlobal.GetLang("我要拜师") };
        ShowMessageBox(GameGlobal.GetLang("推荐拜师"), body, btns, BtnCallBack, "default", true);
        // The model is kept across re-entries and built only when none exists yet.
        if (this.roleTran == null)
            CreatModel(rolePoint, npcId);
        currentTime = Time.time;
    }

    void BtnCallBack(int index)
    {
        // Pops the popup before acting, so the find-master panel is pushed without it underneath.
        UISystem.Pop(UIFramework.UIType.MasterPopupUIView, true);
        // Close and Cancel both count as a refusal and send the same request; any other index only
        // closes the popup.
        if (index == (int)MessageBoxType.Cancel || index == (int)MessageBoxType.Close)
        {
            GameNetworkManager.Request_REPULSE_MASTERPUSH();
        }
        if (index == (int)MessageBoxType.OK)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            UISystem.Push(new MasterViewSubmitContext(MasterViewSubmit.PanelType.FindMaster), false);
        }
    }

    public int ShowMessageBox(string title, string content, string[] btnNames, System.Action<int> callback, string singleTypeStr = "default", bool bChekcBox = false, int countDown1 = 0, int countDown2 = 0, bool isCommonCallBack = true, bool isShowClose = true)
    {
        // Fills this view's own GameObject instead of creating a box, so every call rewrites the
        // same title, content and buttons.
        var box = base.gameObject;
        box.transform.Find("txt_title").GetComponent<Text>().text = GameGlobal.GetLang(title);
        box.transform.Find("txt_content").GetComponent<Text>().text = GameGlobal.GetLang(content);
        Button btnClose = box.transform.Find("btn_close").GetComponent<Button>();
        btnClose.gameObject.SetActive(isShowClose);
        // Listeners are cleared before adding, so repeated calls do not stack callbacks; the close
        // button reports MessageBoxType.Close.
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(() =>
        {
            if (callback != null)
                callback((int)MessageBoxType.Close);
            GlobalMethod.PlayUISound("ui_8", "ui");
        }); GlobalMethod.PlayWindowPop(box.transform);
        Button btn_1 = box.transform.Find("btn_1").GetComponent<Button>();
        Button btn_2 = box.transform.Find("btn_2").GetComponent<Button>();
        // One name shows only btn_1, and two names label both buttons; any other count shows both
        // buttons without changing their labels.
        switch (btnNames.Length)
        {
            case 1:
                btn_1.gameObject.SetActive(true);
                btn_2.gameObject.SetActive(false);
                btn_1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                break;
            case 2:
                btn_1.gameObject.SetActive(true);
                btn_2.gameObject.SetActive(true);
                btn_1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                btn_2.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[1]);
                break;
            default:
                btn_1.gameObject.SetActive(true);
                btn_2.gameObject.SetActive(true);
                break;
        }

        var checkbox = box.transform.Find("Toggle").GetComponent<Toggle>();
        // The checkbox is reset to unchecked whenever it is shown, and its change handler stores
        // the value in noShowBaishiPop.
        if (bChekcBox)
        {
            checkbox.gameObject.SetActive(true);
            checkbox.isOn = false;
        }
        else
        {
            checkbox.gameObject.SetActive(false);
        }

        checkbox.onValueChanged.AddListener((isShow) =>
        {
            MainGame.currentMainGame.noShowBaishiPop = isShow;
        });

        // btn_1 is the cancel button and btn_2 the confirm button; each removes both countdowns,
        // so a timed auto-click cannot fire after a manual one.
        UnityAction callback1 = () =>
        {
            btn_1.TryRemoveComponent<MsgBoxCountDown>();
            btn_2.TryRemoveComponent<MsgBoxCountDown>();
            GlobalMethod.PlayUISound("ui_8", "ui");
            
            if (callback != null)
                callback((int)MessageBoxType.Cancel);
        };

        UnityAction callback2 = () =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            btn_1.TryRemoveComponent<MsgBoxCountDown>();
            btn_2.TryRemoveComponent<MsgBoxCountDown>();
            if (callback != null)
                callback((int)MessageBoxType.OK);
        };

        btn_1.onClick.RemoveAllListeners();
        btn_2.onClick.RemoveAllListeners();
        btn_1.onClick.AddListener(callback1);
        btn_2.onClick.AddListener(callback2);

        // Drops countdowns left from a previous call before adding new ones.
        btn_1.TryRemoveComponent<MsgBoxCountDown>();
        btn_2.TryRemoveComponent<MsgBoxCountDown>();

        // A btn_1 timer fires the cancel path, or confirm when isCommonCallBack is false; a btn_2
        // timer always confirms, and a value of zero or less adds no timer.
        if (countDown1 > 0)
        {
            var cd = btn_1.gameObject.AddComponent<MsgBoxCountDown>();

            cd.SetContent(btn_1.gameObject, countDown1, isCommonCallBack ? callback1 : callback2);
        }

        if (countDown2 > 0)
        {
            var cd = btn_2.gameObject.AddComponent<MsgBoxCountDown>();
            cd.SetContent(btn_2.gameObject, countDown2, callback2);
        }
        // The returned instance ID identifies this view's GameObject.
        return box.GetInstanceID();
    }
}
