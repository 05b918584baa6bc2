/*
 * Shows the sign-up and entry popup for the three-floor activity. Awake wires the tip buttons and
 * places the NPC model anchor from a ten-field system config. OnPreEnter takes a
 * WorldBossNotifyContext and checks the corrected clock to see whether the current minute falls in
 * the sign-up window, the entry window or after it. It then sets button labels, sprites and
 * schedule texts, and OnEnter creates the NPC model once. The enroll and enter click handlers read
 * those time flags and the context's btnState1 to choose between a hint, a confirmation box or a
 * direct network request.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Util;

public class WorldBossNotifyView : PopupUIBaseView
{
    private Button btnClose;
    private Button btnEnRoll;
    private Button btnEnter;
    private Image imgEnRoll;
    private Image imgEnter;
    private Text txtTime1;
    private Text txtTime2;
    private Text txtTime3;
    private Text txtTime4;
    private Text textContent;
    private Text textContentTip;
    private Button openTipBtn;
    private Button closeTipBtn;

    /// <summary>
    /// Minutes since midnight, filled by OnPreEnter from the context text; 20:10 gives 20 * 60 + 10
    /// = 1210.
    /// </summary>
    public int m_iSignTime = 0;
    public int m_iEnterTime = 0;
    public int m_iEnterEndTime = 0;
    /// <summary>
    /// At most one of these three flags is true, because OnPreEnter clears all three and then sets
    /// one through an if / else-if chain. They are a snapshot of the time when the view opened and
    /// are not refreshed while it stays open.
    /// </summary>
    public bool m_bSign = false;
    public bool m_bEnter = false;
    public bool m_bEnterEnd = false;

    /// <summary>
    /// Copied from the context on each OnPreEnter; it holds -1 until the first open.
    /// </summary>
    private long endTime = -1;

    private void Awake()
    {
        btnClose = transform.Find("ImageBg/Btn_Close").GetComponent<Button>();
        btnEnRoll = transform.Find("ImageBg/Btn_enRoll").GetComponent<Button>();
        imgEnRoll = transform.Find("ImageBg/Btn_enRoll").GetComponent<Image>();
        btnEnter = transform.Find("ImageBg/Btn_enter").GetComponent<Button>();
        imgEnter = transform.Find("ImageBg/Btn_enter").GetComponent<Image>();

        txtTime1 = transform.Find("Tip/textTimeContent1").GetComponent<Text>();
        txtTime2 = transform.Find("Tip/textTimeContent2").GetComponent<Text>();
        txtTime3 = transform.Find("Tip/textTimeContent3").GetComponent<Text>();
        txtTime4 = transform.Find("Tip/textTimeContent4").GetComponent<Text>();

        textContent = transform.Find("ImageBg/textContent").GetComponent<Text>();
        // The main body and the tip panel both get the same localized description text.
        textContent.text = GameGlobal.GetLang("青铜仙殿共分为三层，持有<color=#71D3AAFF>银钥匙</color>可以进入第二层，<color=#71D3AAFF>金钥匙</color>可以进入第三层，击杀<color=#71D3AAFF>副本中的怪物，首领</color>可掉落钥匙，击杀<color=#71D3AAFF>拥有钥匙的玩家</color>也会掉落钥匙，青铜仙殿活动开始后，只要在副本中，每10秒即可获得<color=#71D3AAFF>巨额经验</color>。");

        textContentTip = transform.Find("Tip/textContent").GetComponent<Text>();
        textContentTip.text = GameGlobal.GetLang("青铜仙殿共分为三层，持有<color=#71D3AAFF>银钥匙</color>可以进入第二层，<color=#71D3AAFF>金钥匙</color>可以进入第三层，击杀<color=#71D3AAFF>副本中的怪物，首领</color>可掉落钥匙，击杀<color=#71D3AAFF>拥有钥匙的玩家</color>也会掉落钥匙，青铜仙殿活动开始后，只要在副本中，每10秒即可获得<color=#71D3AAFF>巨额经验</color>。");

        openTipBtn = transform.Find("ImageBg/btn_tip").GetComponent<Button>();
        // The Tip panel itself is the close button, so a tap anywhere on it hides it; OpenTip and
        // CloseTip only toggle its active state.
        closeTipBtn = transform.Find("Tip").GetComponent<Button>();

        openTipBtn.onClick.AddListener(OpenTip);
        closeTipBtn.onClick.AddListener(CloseTip);

        // The value is comma-separated: field 0 is the NPC id, 1 and 2 are animation names, 3-5
        // the local position, 6-8 the Euler rotation and 9 a uniform scale. Fewer than ten fields
        // or a non-numeric number field throws here and stops Awake. float.Parse follows the
        // current culture, so a scale field of 1.5 needs a culture that reads "." as the decimal
        // point.
        string config = DataTableManager.Get<ConfigSystemParams>().Dict["QingTongXianDianConfig"].Value;
        string[] configs = config.Split(',');
        npcId = int.Parse(configs[0]);
        ani1 = configs[1];
        ani2 = configs[2];
        float posX = float.Parse(configs[3]);
        float posY = float.Parse(configs[4]);
        float posZ = float.Parse(configs[5]);
        float rotX = float.Parse(configs[6]);
        float rotY = float.Parse(configs[7]);
        float rotZ = float.Parse(configs[8]);
        float scaleValue = float.Parse(configs[9]);
        pos = new Vector3(posX, posY, posZ);
        rota = new Vector3(rotX, rotY, rotZ);
        scale = Vector3.one * scaleValue;
        // RolePoint is the anchor that OnEnter passes to CreatModel, so its transform is set here
        // before any model exists.
        rolePoint = transform.Find("RolePoint");
        rolePoint.localPosition = pos;
        rolePoint.localScale = scale;
        rolePoint.localEulerAngles = rota;
    }

    void OpenTip()
    {
        closeTipBtn.gameObject.SetActive(true);
    }

    void CloseTip()
    {
        closeTipBtn.gameObject.SetActive(false);
    }

    WorldBossNotifyContext currentContext = null;

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);

        m_bSign = false;
        m_bEnter = false;
        m_bEnterEnd = false;

        // The context must be a WorldBossNotifyContext; any other type yields null and the next
        // line throws.
        currentContext = context as WorldBossNotifyContext;

        endTime = currentContext.endTime;

        int min = 0;
        DateTime now = TimeManager.GetCorrectDateTime();
        min = now.Hour * 60 + now.Minute;

        // strContent1 has the form "h&sign-h&enter", each "hour&minute" read as minutes of the
        // day like the current time. For "20&10-20&20": sign = 20:10, enter = 20:20, enter end = 20:23.
        string[] strTime = currentContext.strContent1.Split('-');
        string[] sign = strTime[0].Split('&'), enter = strTime[1].Split('&');
        m_iSignTime = int.Parse(sign[0]) * 60 + int.Parse(sign[1]);
        m_iEnterTime = int.Parse(enter[0]) * 60 + int.Parse(enter[1]);
        m_iEnterEndTime = m_iEnterTime + 3;
        // With sign 20:10, enter 20:20, end 20:23: 20:15 is sign-up, 20:20–20:23 (both ends
        // included) is entry, and 20:24+ is ended. Before 20:10 all three flags stay false.
        if (min >= m_iSignTime && min < m_iEnterTime)
        {
            m_bSign = true;
        }
        else if (min >= m_iEnterTime && min <= m_iEnterEndTime)
        {
            m_bEnter = true;
        }
        else if (min > m_iEnterEndTime)
        {
            m_bEnterEnd = true;
        }

        // When btnState1 is false, the enroll button is disabled with the enrolled label and the
        // enter button gets the blue sprite. When it is true, the enroll button stays clickable
        // and the enter button gets the Nbuttn_h sprite.
        if (!currentContext.btnState1)
        {
            btnEnRoll.interactable = false;
            btnEnRoll.GetComponentInChildren<Text>().text = GameGlobal.GetLang("已报名");
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(imgEnter, "spineCommon", "Nbuttn_blue");

        }
        else
        {
            btnEnRoll.GetComponentInChildren<Text>().text = GameGlobal.GetLang("立即报名");
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(imgEnter, "spineCommon", "Nbuttn_h");

            // Outside the sign-up window the enroll button also gets the Nbuttn_h sprite but stays
            // interactable, so onEnRoll answers a click with a hint.
            if (!m_bSign)
            {
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(imgEnRoll, "spineCommon", "Nbuttn_h");
            }
        }

        // The '&' characters become ':' for display, so "20&10-20&20" shows as 20:10-20:20.
        string time1 = string.Format(GameGlobal.GetLang("<color=#DFAC54FF>报名时间：{0}</color>"), currentContext.strContent1.Replace('&', ':'));
        string time2 = string.Format(GameGlobal.GetLang("<color=#DFAC54FF>第一层：{0}</color>"), currentContext.strContent2.Replace('&', ':'));
        string time3 = string.Format(GameGlobal.GetLang("<color=#DFAC54FF>第二层：{0}</color>"), currentContext.strContent3.Replace('&', ':'));
        string time4 = string.Format(GameGlobal.GetLang("<color=#DFAC54FF>第三层：{0}</color>"), currentContext.strContent4.Replace('&', ':'));
        txtTime1.text = time1;
        txtTime2.text = time2;
        txtTime3.text = time3;
        txtTime4.text = time4;
    }

    public override void OnEnter(BaseContext context)
    {
        if (roleTran == null)
        {
            // The model is created only while roleTran is null, so reopening the view reuses the
            // existing model.
            CreatModel(rolePoint, npcId);
        }

        currentTime = Time.time;
    }

    public override void StartEx()
    {
        btnClose.onClick.AddListener(CloseView);
        btnEnRoll.onClick.AddListener(onEnRoll);
        btnEnter.onClick.AddListener(onEnterFuBen);
    }

    private void CloseView()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");

        // Hiding the tip here means the next open starts with the tip panel closed.
        CloseTip();

        UISystem.CloseView(UIType.WorldBossNotifyView);
    }

    private void onEnRoll()
    {
        // A disabled enroll button, set in OnPreEnter or updateBtnRollState, makes the click do
        // nothing.
        if (btnEnRoll.IsInteractable())
        {
            long nowTimeTick = TimeManager.GetCorrectLocalTimeTick();
            // If the user is still unenrolled but outside the sign-up window, the click is refused
            // with a hint before the payment prompt can open.
            if (currentContext.btnState1 && !m_bSign)
            {
                HintMsgView.Hint(GameGlobal.GetLang("报名时间已结束,无法继续报名"));
                return;
            }

            GlobalMethod.PlayUISound("ui_5", "ui");

            List<string> strList = new List<string>();
            strList.Add(GameGlobal.GetLang("取消"));
            strList.Add(GameGlobal.GetLang("确定"));

            // The prompt shows the enrollment cost from the context. Only answer 2 sends the
            // enrollment request; answer 1 just plays the cancel sound and any other value is
            // ignored.
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), string.Format(GameGlobal.GetLang("您确定要花费{0}金币报名青铜仙殿吗\n(如果您的队友也报名了的话，将极有可能被分配到同一个场景)"), currentContext.nEnRollMoney), strList.ToArray(), (i) =>
            {
                switch (i)
                {
                    case 1:
                        GlobalMethod.PlayUISound("ui_8", "ui");
                        break;
                    case 2:
                        GlobalMethod.PlayUISound("ui_5", "ui");
                        GameNetworkManager.enrollWorldBoss();
                        break;
                    default:
                        break;
                }
            });
        }
    }

    private void onEnterFuBen()
    {
        // On the btnState1-false path, entry is refused during the sign-up window and otherwise
        // goes ahead only while the enter button is interactable.
        if (!currentContext.btnState1)
        {
            if (m_bSign)
            {
                HintMsgView.Hint(GameGlobal.GetLang("活动尚未开始，无法进入"));
                return;
            }

            if (btnEnter.IsInteractable())
            {
                GlobalMethod.PlayUISound("ui_3", "ui");
                // Inside the YiTiaoLong scene a confirmation warning about leaving the team is
                // shown first, and only its answer 2 sends the enter request; elsewhere the
                // request is sent directly.
                if(GameGlobal.GetMapSceneUIClass(-1) == TeldeRia.Common.Enum.SceneUIClasses.YiTiaoLong)
                {
                    List<string> strList = new List<string>();
                    strList.Add(GameGlobal.GetLang("取消"));
                    strList.Add(GameGlobal.GetLang("立即前往"));

                    HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("离开一条龙副本会退出当前队伍并放弃本轮任务，是否离开？"), strList.ToArray(), (i) =>
                    {
                        switch (i)
                        {
                            case 1:
                                GlobalMethod.PlayUISound("ui_8", "ui");
                                break;
                            case 2:
                                GlobalMethod.PlayUISound("ui_5", "ui");
                                GameNetworkManager.enterWorldBoss();
                                break;
                            default:
                                break;
                        }
                    });
                }else{
                    GameNetworkManager.enterWorldBoss();
                }
            }
        }
        else
        {
            // With btnState1 true, entry is always refused here; the hint text depends on whether
            // the sign-up window is still open.
            if (m_bSign)
            {
                HintMsgView.Hint(GameGlobal.GetLang("活动尚未开始，无法进入"));
                return;
            }

            if (!m_bSign)
            {
                HintMsgView.Hint(GameGlobal.GetLang("报名时间已结束，你尚未报名，无法进入"));
                return;
            }
        }
    }

    public void updateBtnRollState(bool state)
    {
        // Only the enroll button changes; currentContext.btnState1 keeps its value, so onEnRoll
        // and onEnterFuBen still branch on the state from when the view opened.
        if (state)
        {
            btnEnRoll.interactable = true;
            btnEnRoll.GetComponentInChildren<Text>().text = GameGlobal.GetLang("立即报名");
        }
        else
        {
            btnEnRoll.interactable = false;
            btnEnRoll.GetComponentInChildren<Text>().text = GameGlobal.GetLang("已报名");
        }
    }

    public void updateBtnEnterState(bool state)
    {
        // onEnterFuBen checks this interactable flag only on its btnState1-false path.
        if (state)
        {
            btnEnter.interactable = true;
        }
        else
        {
            btnEnter.interactable = false;
        }
    }
}
