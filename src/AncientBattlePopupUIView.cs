/*
 * Shows the ancient battlefield sign-up prompt as a popup with an NPC model, then routes the
 * player's answer. Awake reads the model's placement from a system parameter and caches the tips
 * text. OnEnter fills the box through ShowMessageBox and creates the model once. The button
 * handlers call BtnCallBack, which closes the popup, opens the battle screen on confirm and
 * reports the popup finished to the popup queue. OnExit hides the tips text again.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Enum;

public class AncientBattlePopupUIContext : UIFramework.BaseContext
{
    /// <summary>
    /// Binds this context to the AncientBattlePopupUIView UI type.
    /// </summary>
    public AncientBattlePopupUIContext() : base (UIFramework.UIType.AncientBattlePopupUIView)
    {
    }
}

public class AncientBattlePopupUIView : PopupUIBaseView
{
    private Text text_tips;

    public AncientBattlePopupUIView() 
    {
    }

    private void Awake()
    {
        // The parameter is a comma-separated list of at least ten fields: the NPC id, two strings
        // kept in ani1 and ani2, position x, y and z, rotation x, y and z, and one uniform scale.
        // For example, 1001,a,b,0,-1.5,3,0,180,0,1.2 puts the model at (0, -1.5, 3), turns it 180
        // degrees about y and scales it by 1.2 on every axis.
        string str = DataTableManager.Get<ConfigSystemParams>().Dict["XianYuZhanChangConfig"].Value;
        string[] param = str.Split(',');

        // npcId, ani1, ani2, pos, rota, scale and rolePoint are not declared in this class, which
        // is not partial, so they are inherited from PopupUIBaseView, as are roleTran, currentTime
        // and CreatModel.
        npcId = int.Parse(param[0]);
        ani1 = param[1];
        ani2 = param[2];
        
        // InvariantCulture keeps the decimal point fixed, so 1.2 parses the same on devices whose
        // locale uses a comma.
        float posX = float.Parse(param[3], CultureInfo.InvariantCulture);
        float posY = float.Parse(param[4], CultureInfo.InvariantCulture);
        float posZ = float.Parse(param[5], CultureInfo.InvariantCulture);

        float rotaX = float.Parse(param[6], CultureInfo.InvariantCulture);
        float rotaY = float.Parse(param[7], CultureInfo.InvariantCulture);
        float rotaZ = float.Parse(param[8], CultureInfo.InvariantCulture);

        float scaleN = float.Parse(param[9], CultureInfo.InvariantCulture);

        pos = new Vector3(posX, posY, posZ);
        rota = new Vector3(rotaX, rotaY, rotaZ);
        scale = Vector3.one * scaleN;

        rolePoint = transform.Find("RolePoint");
        rolePoint.localPosition = pos;
        rolePoint.localScale = scale;
        rolePoint.localEulerAngles = rota;

        text_tips = transform.Find("txt_tips").GetComponent<Text>();
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        string[] btnName = new string[] {
            GameGlobal.GetLang("取消"),GameGlobal.GetLang("确定")
        };
        ShowMessageBox(GameGlobal.GetLang("仙域战场"), GameGlobal.GetLang("仙域战场的报名开始了, 是否马上报名?"),
            btnName, BtnCallBack,
            "ancientBattleApplyNotify");
        // The model is created only while roleTran is null, so once roleTran is set, entering
        // again creates no second model.
        if(roleTran==null)
        {
            CreatModel(rolePoint, npcId);
        }
        // currentTime records the time at which the popup was entered.
        currentTime = Time.time;
    }

    public override void OnExit(UIFramework.BaseContext context)
    {
        base.OnExit(context);
        if(text_tips != null)
        {
            text_tips.gameObject.SetActive(false);
        }
    }

    private void BtnCallBack(int index)
    {
		// The popup is popped before the branch, so confirming replaces it with the battle screen.
		// ShowMessageBox sends 1 for the first button, 2 for the second and 4 for close; nothing
		// here sends 3.
		UISystem.Pop(UIFramework.UIType.AncientBattlePopupUIView);
		switch (index)
		{
			case 2:
				{
                    UISystem.Push(new AncientBattleContext(), false);
                    break;
				}
            case 1:
                {
                    //取消
                    break;
                }
            case 3:
                {
                    break;
                }
            case 4:
                {
                    break;
                }
		}
        // This runs for every index, so the popup queue is told the popup is done whether the
        // player confirmed, cancelled or closed.
        UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.AncientBattlePopupUIView);
    }

    /// <summary>
    /// Fills in the title, the content, the buttons, the optional checkbox and the countdowns, then
    /// returns the popup object's instance id. The callback receives 1, 2 or 4.
    /// </summary>
    public int ShowMessageBox(string title, string content, string[] btnNames, Action<int> callback, string singleTypeStr = "default", bool bChekcBox = false, int countDown1 = 0, int countDown2 = 0, bool isCommonCallBack = true, bool isShowClose = true)
    {
        GameObject go = base.gameObject;
        go.transform.Find("txt_title").GetComponent<Text>().text = GameGlobal.GetLang(title);
        go.transform.Find("txt_content").GetComponent<Text>().text = GameGlobal.GetLang(content);
        Button closebutton = go.transform.Find("btn_close").GetComponent<Button>();
        closebutton.gameObject.SetActive(isShowClose);
        // Clearing first keeps a single close handler, so callback(4) fires once per click.
        closebutton.onClick.RemoveAllListeners();
        closebutton.onClick.AddListener(delegate
        {
            if (callback != null)
            {
                callback(4);
            }
            GlobalMethod.PlayUISound("ui_8", "ui");
        });
        GlobalMethod.PlayWindowPop(go.transform);

        Button btn1 = go.transform.Find("btn_1").GetComponent<Button>();
        Button btn2 = go.transform.Find("btn_2").GetComponent<Button>();

        // Whenever the tips text exists, it is shown with a note about dungeon scenes, and OnExit
        // hides it again.
        if(text_tips!=null)
        {
            text_tips.text="("+GameGlobal.GetLang("副本场景中无法参加此活动")+")";
            text_tips.gameObject.SetActive(true);
        }

        int btnNamesLength = btnNames.Length;
        // One name shows only the first button, and two names label both buttons. Any other count
        // shows both buttons and leaves their labels unchanged.
        switch (btnNamesLength)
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
        Toggle tg_myToggle = go.transform.Find("Toggle").GetComponent<Toggle>();
        // The toggle is reset to off each time the box is shown.
        if (bChekcBox)
        {
            tg_myToggle.gameObject.SetActive(true);
            tg_myToggle.isOn = false;
        }
        else
        {
            tg_myToggle.gameObject.SetActive(false);
        }
        UnityEngine.Events.UnityAction callbackAction1 = delegate
        {
            // A click on either button clears the countdowns from both buttons before calling
            // back, so the countdowns are gone once the player has answered.
            btn1.TryRemoveComponent<MsgBoxCountDown>();
            btn2.TryRemoveComponent<MsgBoxCountDown>();
            GlobalMethod.PlayUISound("ui_8", "ui");
            if (callback != null)
            {
                callback(1);
            }
        };
        UnityEngine.Events.UnityAction callbackAction2 = delegate
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            btn1.TryRemoveComponent<MsgBoxCountDown>();
            btn2.TryRemoveComponent<MsgBoxCountDown>();
            if (callback != null)
            {
                callback(2);
            }
        };
        // Listeners and countdowns are cleared before new ones are added, so repeated calls on the
        // same popup do not stack handlers or timers.
        btn1.onClick.RemoveAllListeners();
        btn2.onClick.RemoveAllListeners();
        btn1.onClick.AddListener(callbackAction1);
        btn2.onClick.AddListener(callbackAction2);
        btn1.TryRemoveComponent<MsgBoxCountDown>();
        btn2.TryRemoveComponent<MsgBoxCountDown>();
        //倒计时逻辑
        if (countDown1 > 0)
        {
            // The first button's countdown is handed callbackAction1 by default, or
            // callbackAction2 when isCommonCallBack is false. The second button's countdown is
            // always handed callbackAction2.
            MsgBoxCountDown mbcd = btn1.gameObject.AddComponent<MsgBoxCountDown>();
            mbcd.SetContent(btn1.gameObject, countDown1, (isCommonCallBack == true ? callbackAction1 : callbackAction2));
        }
        if (countDown2 > 0)
        {
            MsgBoxCountDown mbcd = btn2.gameObject.AddComponent<MsgBoxCountDown>();
            mbcd.SetContent(btn2.gameObject, countDown2, callbackAction2);
        }
        return go.GetInstanceID();
    }
}
