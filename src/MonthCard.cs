/*
 * Drives the monthly card panel. With no card it shows a purchase button; with a card it shows the
 * remaining days, a claim or already-claimed button, and a renew button. Awake looks up the
 * month-card recharge entry for the current platform, wires the buttons, reads the daily crystal
 * amount from the system parameters and registers two activity tips. ReceiveMonthData is the entry
 * point for card state: it hides every button, then shows the ones that match the data. Buying and
 * renewing both notify the server and open platform payment for that recharge ID, while claiming
 * sends the role ID to the server.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonthCard : MonoBehaviour
{
    public static MonthCard instance;
    /// <summary>
    /// Starts as an empty node, so the explain text can still be formatted when the config has no
    /// monthcard entry.
    /// </summary>
    NodeSystemParams sysNode = new NodeSystemParams();
    Text txt_RemainDay, txt_Explain;
    Image img_Icon;
    Image titleImage;
    /// <summary>
    /// 充值月卡
    /// </summary>
    Button btn_ReCharge;
    Button btn_GetReward;
    Button btn_GetedReward;
    /// <summary>
    /// 单纯充值
    /// </summary>
    Button btn_Charge;
    private Text text_Charge;
    private Transform ChargeTipIcon;
    private Transform GetRewardTipIcon;
    YueKaData _cardData = null;
    /// <summary>
    /// Key of the daily amount in the system parameter table.
    /// </summary>
    const string monthcard = "monthcard";
    FundRecharge monthRecharge;
    void Awake()
    {
        instance = this;

        // May be null on a platform with no month-card entry; the charge button then falls back to
        // a fixed label.
        monthRecharge = DataTableManager.Get<ConfigRechargeAndrid>().GetRechargeByChannelAndType(SDKManager.Platform, (int)RechargeType.MonthRecharge);
        titleImage = transform.Find("Bg/TitleImage").GetComponent<Image>();
        txt_RemainDay = transform.Find("DayRemain").GetComponent<Text>();
        txt_Explain = transform.Find("Bg/Explain").GetComponent<Text>();
        img_Icon = transform.Find("img_Icon/Image").GetComponent<Image>();
        btn_ReCharge = transform.Find("btnContiner/ReCharge").GetComponent<Button>();
        btn_GetReward = transform.Find("btnContiner/GetReward").GetComponent<Button>();
        btn_GetedReward = transform.Find("btnContiner/GetedReward").GetComponent<Button>();
        btn_Charge = transform.Find("btnContiner/Charge").GetComponent<Button>();
        text_Charge = transform.Find("btnContiner/Charge/Text").GetComponent<Text>();
        if (monthRecharge != null)
            text_Charge.text = monthRecharge.BtnName;
        else
            text_Charge.text = "$4.99";

        ChargeTipIcon = transform.Find("btnContiner/Charge/ActivityTipIcon");
        GetRewardTipIcon = transform.Find("btnContiner/GetReward/ActivityTipIcon");
        btn_ReCharge.onClick.AddListener(() =>
        {
            BtnListerReNewCard1();
        });
        btn_GetReward.onClick.AddListener(() =>
        {
            BtnListerGetReward();
        });
        btn_Charge.onClick.AddListener(() =>
        {
            BtnListerReNewCard2();
        });
        ReadConfig();
        DateTime time = GameGlobal.GetCorrectDateTime();
        // Per-day, per-role key: year, month and day joined without padding, then '_' and the role
        // ID. It marks whether the charge tip was dismissed today.
        string prefs_key = string.Format("{0}{1}{2}_{3}", time.Year, time.Month, time.Day, GameGlobal.Data.roleData.RoleID);
        // GetInt returns 0 for a missing key, so the tip stays eligible until BtnListerReNewCard2
        // stores 1. The value is read once here and kept by the callback.
        int isOn = PlayerPrefs.GetInt(prefs_key);
        // Tip 3011 stays active only when the manager reports it active and it has not been
        // dismissed today; the outcome also toggles the charge button's marker.
        GameActivityTipsManager.RegActivityTipItem(3011, (int s, ActivityTipItem e) =>
        {
            //第一次进入月卡页显示tips
            if (isOn < 1 && e.IsActive)
            {
                e.IsActive = true;
            }
            else
            {
                e.IsActive = false;
            }
            if (ChargeTipIcon != null)
                ChargeTipIcon.gameObject.SetActive(e.IsActive);
        }, false);
        GameActivityTipsManager.RegActivityTipItem(3012, (int s, ActivityTipItem e) =>
        {
            if (GetRewardTipIcon != null)
                GetRewardTipIcon.gameObject.SetActive(e.IsActive);
        }, false);
        LanguagesManager.Instance.OnLoadSprite(titleImage, "dailyActivities", "NFuli_banner_yueka");
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }
    /// <summary>
    /// 读取配置文件
    /// </summary>
    void ReadConfig()
    {
        Dictionary<string, NodeSystemParams> dictSystemParams = DataTableManager.Get<ConfigSystemParams>().Dict;
        // A missing entry is logged and the empty default node is kept.
        if (dictSystemParams.ContainsKey(monthcard))
        {
            sysNode = dictSystemParams[monthcard];
        }
        else
        {
            NKDebugTool.LogError("No Find monthcard in SystemParas");
        }
        string expalin = string.Format(GameGlobal.GetLang("每日可领{0}水晶，持续30天"), sysNode.Value);
        txt_Explain.text = expalin;
        // Stays hidden until card data arrives.
        txt_Explain.gameObject.SetActive(false);
    }
    /// <summary>
    /// 接受月卡数据
    /// </summary>
    /// <param name="cardData"></param>
    public void ReceiveMonthData(YueKaData cardData)
    {
        // Updates that arrive while the panel is inactive are dropped, and the buttons keep their
        // last state.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        CloseAllUsingBtnAndTxt();
        InitMonthCardData(cardData);
    }
    /// <summary>
    /// 关闭所有按钮和文本
    /// </summary>
    private void CloseAllUsingBtnAndTxt()
    {
        btn_Charge.gameObject.SetActive(false);
        btn_GetedReward.gameObject.SetActive(false);
        btn_GetReward.gameObject.SetActive(false);
        btn_ReCharge.gameObject.SetActive(false);
        txt_RemainDay.gameObject.SetActive(false);
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="data"></param>
    void InitMonthCardData(YueKaData data)
    {
        _cardData = data;
        txt_Explain.gameObject.SetActive(true);
        // With no data, or with data showing no card, only the charge button is shown.
        if (_cardData == null || !_cardData.HasYueKa)
        {
            txt_RemainDay.transform.gameObject.SetActive(false);
            btn_Charge.transform.gameObject.SetActive(true);
        }
        else if (_cardData.HasYueKa)
        {
            txt_RemainDay.transform.gameObject.SetActive(true);
            txt_Explain.transform.gameObject.SetActive(false);
            //AwardInfo位从左往右对应顺序位置的1为已领取0为未领取
            char[] isGetAwardArray = _cardData.AwardInfo.ToCharArray();
            if (isGetAwardArray[_cardData.CurrDay - 1] == '1')
            {
                btn_GetedReward.transform.gameObject.SetActive(true);
                txt_RemainDay.text = string.Format(GameGlobal.GetLang("（剩余{0}天）"), _cardData.RemainDay - 1);
            }
            else
            {
                btn_GetReward.transform.gameObject.SetActive(true);
                txt_RemainDay.text = string.Format(GameGlobal.GetLang("（剩余{0}天）"), _cardData.RemainDay);
            }
            btn_ReCharge.transform.gameObject.SetActive(true);
        }
    }
    #region 按扭方法
    void BtnListerGetReward()
    {
        GlobalMethod.PlayUISound("lingqu", "ui");
        // Clears the claim tip both on screen and in the manager before the request is sent.
        if (GetRewardTipIcon.gameObject.activeSelf)
        {
            GetRewardTipIcon.gameObject.SetActive(false);
            GameActivityTipsManager.ActivityTipItemDict[3012].IsActive = false;
        }
        GameNetworkManager.SpriteGetMonthCard(GameGlobal.Data.CurrentSession.RoleID);
    }
    void BtnListerReNewCard1()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        // Both purchase paths tell the server that a recharge is starting before payment opens.
        GameNetworkManager.IntoRecharge(GameGlobal.Data.roleData.RoleID);
        Pay();
    }
    void BtnListerReNewCard2()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        // Dismissing the charge tip stores 1 under today's key, so the tip stays off for this role
        // for the rest of the day.
        if (ChargeTipIcon.gameObject.activeSelf)
        {
            ChargeTipIcon.gameObject.SetActive(false);
            DateTime time = GameGlobal.GetCorrectDateTime();
            string prefs_key = string.Format("{0}{1}{2}_{3}", time.Year, time.Month, time.Day, GameGlobal.Data.roleData.RoleID);
            PlayerPrefs.SetInt(prefs_key, 1);
            GameActivityTipsManager.ActivityTipItemDict[3011].IsActive = false;
        }
        GameNetworkManager.IntoRecharge(GameGlobal.Data.roleData.RoleID);
        Pay();
    }
    #endregion
    void Pay()
    {
        // Pays for the recharge entry found in Awake.
        SDKManager.Pay(monthRecharge.ID);
    }
}
