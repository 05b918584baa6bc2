/*
 * Drives the double-experience panel from a server DoubleExpData record. StartShow first lets
 * SetCommonPage choose the free-claim, buy or limit-reached section from the claim and buy counts.
 * It then switches on nowState to show a running countdown, a paused remaining time or an empty
 * state. Countdowns are delegated to DoubleExpDownTime on the time text and DoubleExpFreezeTime on
 * the freeze button, and the cost icon lookup is borrowed from DoubleExp_BuyPage. Start, buy and
 * free-claim clicks send SpriteRefreshDoubleExp with codes 2, 3 and 4 rather than changing counts
 * locally, so the sections only change when StartShow runs again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Util;

public class DoubleExp : MonoBehaviour
{
    /// <summary>
    /// Points at the panel whose Awake ran most recently.
    /// </summary>
    public static DoubleExp instance = null;
    private int useCount;
    private int canButCount;
    private int freeTime;
    private int freeCount;
    private string explain;
    private int freeze;
    private long theTime = 0;
    TeldeRia.Common.Data.DoubleExpData curDoubleData;
    private Text txt_ExpState;
    private Text txt_times;
    private Button btn_Start;
    private Button btn_BtnFreeze;
    private Text txt_BtnFreeze;
    private Image img_BtnFreeze;
    private Button BtnwenHao;
    private Button HelpViewMask;
    private Text Des;
    private Transform freeToGet;
    private Button btn_freeGet;
    private Transform Btn_Red;
    private Transform buyToGet;
    private Button btn_buyGet;
    private Text txt_canGetCount;
    private Text txt_CostCount;
    private Image img_MoneyIcon;
    private Text txt_Explain;
    private DoubleExpDownTime doubleTime;
    private DoubleExp_BuyPage buyPage;
    private Transform fillUpCount;
    private long freezeDt;
    /// <summary>
    /// Keyed by purchase number, looked up as buyNum + 1 for the next purchase; each value is an
    /// encoded cost decoded in SetBuyGetPage and BuyGetClick.
    /// </summary>
    private Dictionary<int, int> dicdoubleExpData = new Dictionary<int, int>();


    /// <summary>
    /// Resolved on first use from the time text, so Init must have set txt_times before any
    /// countdown call.
    /// </summary>
    private DoubleExpDownTime DoubleTime
    {
        get
        {
            if (doubleTime == null)
            {
                doubleTime = txt_times.GetComponent<DoubleExpDownTime>();
            }
            return doubleTime;
        }
    }

    /// <summary>
    /// Found on first use from the child named DoubleExp_BuyPage; SetBuyGetPage needs it for
    /// currency icons even while the page stays hidden.
    /// </summary>
    private DoubleExp_BuyPage BuyPage
    {
        get
        {
            if (buyPage == null)
            {
                buyPage = transform.Find("DoubleExp_BuyPage").GetComponent<DoubleExp_BuyPage>();
            }
            return buyPage;
        }
    }
    void Awake()
    {
        // Init caches the child references before anything else touches them.
        instance = this;
        Init();
        // freeCount caps free claims and canButCount caps purchases, both compared in
        // SetCommonPage; freeTime is the freeze cooldown in seconds used by SetStart.
        dicdoubleExpData = DataTableManager.Get<Configexperience>().DoubleExpDic;
        useCount = DataTableManager.Get<ConfigSystemParams>().useCount;
        canButCount = DataTableManager.Get<Configexperience>().canButCount;
        freeCount = DataTableManager.Get<ConfigSystemParams>().freeCount;
        freeTime = DataTableManager.Get<ConfigSystemParams>().freeTime;
        explain = ConfigWelfare.explain;

    }

    void Init()
    {

        // Every child is found by a fixed path; if a node is renamed in the prefab, Find returns
        // null and the chained GetComponent call throws.
        fillUpCount = transform.Find("GetPage/FillUpCount");

        freeToGet = transform.Find("GetPage/FreeToGet");
        btn_freeGet = freeToGet.Find("GetReward").GetComponent<Button>();
        BtnwenHao = transform.Find("BtnwenHao").GetComponent<Button>();
        HelpViewMask = transform.Find("HelpViewMask").GetComponent<Button>();
        Des = HelpViewMask.transform.Find("Des").GetComponent<Text>();
        Btn_Red = freeToGet.Find("GetReward/Red");
        buyToGet = transform.Find("GetPage/BuyToGet");
        btn_buyGet = buyToGet.Find("GetReward").GetComponent<Button>();
        txt_canGetCount = buyToGet.Find("GetReward/CouldGet").GetComponent<Text>();
        img_MoneyIcon = buyToGet.Find("GoodBg/Icon").GetComponent<Image>();
        txt_CostCount = buyToGet.Find("CostCount").GetComponent<Text>();


        btn_BtnFreeze = transform.Find("BtnFreeze").GetComponent<Button>();
        btn_Start = transform.Find("BtnStart").GetComponent<Button>();
        img_BtnFreeze = btn_BtnFreeze.gameObject.GetComponent<Image>();
        txt_BtnFreeze = transform.Find("BtnFreeze/CouldGet").GetComponent<Text>();

        txt_ExpState = transform.Find("ExpState").GetComponent<Text>();
        txt_times = transform.Find("times").GetComponent<Text>();
        txt_Explain = transform.Find("Explain").GetComponent<Text>();
        // The start button is only shown by SetPause; clicking it sends request code 2.
        btn_Start.onClick.AddListener(() =>
        {
            GetAwardByFree();
        }
        );
        BtnwenHao.onClick.AddListener(OpenHelpView);
        HelpViewMask.onClick.AddListener(CloseHelpView);
        // The config text holds line breaks as the literal characters backslash-r-backslash-n, so
        // they are replaced with real newlines after translation.
        string demo2 = DataTableManager.Get<ConfigSystemParams>().Dict["DoubleExpDes"].Value;
        if (demo2 != null)
        {
            demo2 = GameGlobal.GetLang(demo2);
            demo2 = demo2.Replace(@"\r\n", "\r\n");
            Des.text = demo2;
        }

        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    // Use this for initialization
    void Start()
    {
        // A missing or empty description leaves the prefab's explain text unchanged.
        string demo = DataTableManager.Get<ConfigSystemParams>().GetValueByName("description");

        if (demo != null && demo != string.Empty)
        {
            txt_Explain.text = GameGlobal.GetLang(demo);
        }
        // Registers the free-claim red dot with the tips manager; the free-claim click handler
        // also hides it directly.
        GameActivityTipsManager.RegTipNormal(ActivityTipTypes.DoubleExpericeLingQu, Btn_Red);
    }

    public void StartShow(TeldeRia.Common.Data.DoubleExpData doubleData)
    {
        // Data passed while the panel is inactive is dropped without being stored in
        // curDoubleData, so the panel keeps the old record until StartShow is called again.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        curDoubleData = doubleData;

        // A null record shows only the free-claim section and skips the state switch entirely.
        if (doubleData == null)
        {
            SetCouldGetFreePage();
            return;
        }

        // Must run before the state branch. It hides the time text and the freeze button, and
        // SetStart, SetPause and SetEmpty switch them back on as needed.
        SetCommonPage(doubleData);

        // A nowState other than 0, 1 or 2 leaves only the section chosen by SetCommonPage, with
        // the time text hidden.
        if (doubleData.nowState == 0)
        {
            SetStart(doubleData);
        }
        else if (doubleData.nowState == 1)
        {
            SetPause();
        }
        else if (doubleData.nowState == 2)
        {
            SetEmpty();
        }

        // Closes any buy confirmation left open from an earlier show.
        BuyPage.gameObject.SetActive(false);
    }


    void SetStart(TeldeRia.Common.Data.DoubleExpData doubleData)
    {
        txt_ExpState.text = GameGlobal.GetLang("剩余双倍经验时间");
        btn_Start.gameObject.SetActive(false);
        // Seconds left equal startTime plus sustained seconds, minus the current tick. For
        // example, sustained 3600 with startTime 600000 ms ago gives 3000.
        int Times = ReturnPastDouleTime(doubleData.sustained, doubleData.startTime);
        txt_times.gameObject.SetActive(true);
        DoubleTime.SetCountDountTime(Times);

        // The freeze cooldown is computed the same way from suspendTime. With freeTime 300 and the
        // last suspend 120000 ms ago, freeze is 180; a negative result means the cooldown is over.
        freeze = ReturnPastDouleTime(freeTime, doubleData.suspendTime);
        btn_BtnFreeze.gameObject.SetActive(true);
        // A freeze of exactly 0 matches neither branch and leaves the button's previous look and
        // interactable state.
        if (freeze < 0)
        {
            btn_BtnFreeze.interactable = true;
            txt_BtnFreeze.transform.gameObject.SetActive(false);
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img_BtnFreeze, "dailyActivities", "N_daojishi");
            // These positions match the ones DoubleExpFreezeTime sets when its countdown starts
            // and ends, so both paths give the same layout.
            btn_BtnFreeze.transform.GetChild(1).transform.localPosition = new Vector3(25.5f, 0f);
        }
        else if (freeze > 0)
        {
            btn_BtnFreeze.interactable = false;
            txt_BtnFreeze.transform.gameObject.SetActive(true);
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img_BtnFreeze, "dailyActivities", "NFuli_btn_dj_d");
            btn_BtnFreeze.transform.GetChild(1).localPosition = new Vector3(28.8f, 10.5f);
            DoubleExpFreezeTime doubleFreeze = txt_BtnFreeze.transform.GetComponent<DoubleExpFreezeTime>();
            doubleFreeze.SetCountDountTime(freeze);
        }
    }
    void SetPause()
    {//暂停，显示暂停时的经验持续时间
        btn_Start.gameObject.SetActive(true);
        txt_times.gameObject.SetActive(true);
        txt_ExpState.text = GameGlobal.GetLang("剩余双倍经验时间");
        // The running countdown is stopped first so its updates cannot overwrite the frozen value
        // written below.
        DoubleTime.SetPause();
        // For example, 2725 seconds remaining gives H 0, F 45 and M 25, shown as 00：45：25.
        var PauseTimes = ReturnPauseTime();
        var H = PauseTimes / 3600;
        var F = Convert.ToInt32(PauseTimes % 3600 / 60);
        var M = Convert.ToInt32(PauseTimes % 60);

        // Uses the same full-width colon format as SetEmpty and the running DoubleExpDownTime
        // text.
        txt_times.text = string.Format("{0:D2}：{1:D2}：{2:D2}", H, F, M);

    }
    #region 帮助说明显示
    /// <summary>
    /// The help text sits on a full-size mask button, so any click on the mask closes it again
    /// through CloseHelpView.
    /// </summary>
    void OpenHelpView()
    {
        GlobalMethod.PlayUISound("ui_6", "ui");
        HelpViewMask.gameObject.SetActive(true);
    }
    void CloseHelpView()
    {
        HelpViewMask.gameObject.SetActive(false);
    }

    #endregion
    void SetEmpty()
    {//空，显示当前没有剩余双倍经验时间。
        btn_Start.gameObject.SetActive(false);
        txt_ExpState.text = GameGlobal.GetLang("当前无双倍经验时间");
        txt_times.gameObject.SetActive(true);
        txt_times.text = "00：00：00";

    }
    /// <summary>
    /// Adds a duration in seconds to a millisecond timestamp and returns the seconds from now until
    /// that moment, negative once it has passed. The difference is scaled by 0.001 as a float, and
    /// Convert.ToInt32 rounds the result to the nearest integer.
    /// </summary>
    int ReturnPastDouleTime(long pastTime, long ticksType)
    {
          
        long TicksTimeNow = TimeManager.GetCorrectLocalTimeTick();

        int theTime = Convert.ToInt32((pastTime * 1000 + ticksType - TicksTimeNow) * 0.001f);
        return theTime;
    }

    /// <summary>
    /// Gives the time left at the moment of pausing: sustained seconds minus the whole seconds
    /// between startTime and suspendTime. For example, sustained 3600 with 900000 ms elapsed gives
    /// 2700. Reads curDoubleData, so StartShow must have stored a record.
    /// </summary>
    private long ReturnPauseTime()
    {
        var StartTime = curDoubleData.startTime;
        var PauseTime = curDoubleData.suspendTime;
        StartTime = PauseTime - StartTime;
        StartTime = StartTime / 1000;

        var Time = curDoubleData.sustained - StartTime;
        return Time;
    }

    void SetCommonPage(TeldeRia.Common.Data.DoubleExpData doubleData)
    {//根据返回过来的值判断是领取界面还是购买界面

            // Free claims come first. The buy section appears only after freeCount free claims,
            // and the limit-reached section only once buyNum also reaches canButCount.
            if (doubleData.freeGetNum < freeCount)
            {
                SetCouldGetFreePage();
            }
            else
            {
                if (doubleData.buyNum >= canButCount)
                {
                    freeToGet.gameObject.SetActive(false);
                    buyToGet.gameObject.SetActive(false);
                    fillUpCount.gameObject.SetActive(true);
                }
                else
                {
                    SetBuyGetPage(doubleData);
                }
            }
        txt_times.gameObject.SetActive(false);
        btn_BtnFreeze.gameObject.SetActive(false);


    }


    void GetAwardByFree()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        GameNetworkManager.SpriteRefreshDoubleExp(2);
    }


    void SetBuyGetPage(TeldeRia.Common.Data.DoubleExpData doubleData)
    {
        int cost = 0;
        freeToGet.gameObject.SetActive(false);
        fillUpCount.gameObject.SetActive(false);
        buyToGet.gameObject.SetActive(true);
        txt_canGetCount.text = string.Format(GameGlobal.GetLang("购买 ({0}/{1})"), doubleData.buyNum, canButCount);
        // SetCommonPage only calls this with buyNum below canButCount, so from there the yellow
        // branch is always taken.
        if (doubleData.buyNum < canButCount)
        {
            Image img = btn_buyGet.gameObject.GetComponent<Image>();
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img, "spineCommon", "Nbuttn_yellow");
        }
        else
        {
            Image img = btn_buyGet.gameObject.GetComponent<Image>();
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img, "spineCommon", "Nbuttn_blue");

        }
        // Looks up the next purchase's cost. A missing entry leaves cost 0, which shows price 0
        // with the Money4 icon.
        if (dicdoubleExpData.ContainsKey(doubleData.buyNum + 1))
        {
            cost = dicdoubleExpData[doubleData.buyNum + 1];
        }

        // A cost encodes price and currency: price is cost / 1000, and a last digit of 1 means
        // Money3 while any other means Money4. For example, 50001 gives 50 in Money3 and 20002
        // gives 20 in Money4.
        int price = cost / 1000;
        txt_CostCount.text = price.ToString();
        int priceType = cost % 10;
        string bundleName;
        string spriteName;
        if (priceType == 1)
        {
            BuyPage.GetSpriteDoubeName(PlayerInfo.Type.Money3, out bundleName, out spriteName);
        }
        else
        {
            BuyPage.GetSpriteDoubeName(PlayerInfo.Type.Money4, out bundleName, out spriteName);
        }
        spriteLoaderExt.LoadSprite(img_MoneyIcon, bundleName, spriteName);

        // value is buyNum + 1 unless that would exceed canButCount, in which case it stays buyNum.
        // The table must hold that key, because the indexer below reads it without a check.
        int value = curDoubleData.buyNum;
        if (value + 1 <= canButCount)
        {
            value = curDoubleData.buyNum + 1;
        }

        int spend = dicdoubleExpData[value];

        // Listeners are cleared first because this runs on every StartShow and would otherwise
        // stack one click handler per call.
        btn_buyGet.onClick.RemoveAllListeners();
        btn_buyGet.onClick.AddListener(() =>
        {
            // isMax is captured here, so the limit check uses the counts from the last StartShow.
            BuyGetClick(spend, doubleData.buyNum >= canButCount);
        });

    }

    private void BuyGetClick(int cost, bool isMax)
    {
        GlobalMethod.PlayUISound("ui_9", "ui");
        if (isMax)
        {
            HintMsgView.Hint(GameGlobal.GetLang("购买次数达到上限"));
            return;
        }
        // Decodes the cost exactly as SetBuyGetPage does for display.
        int spend1 = cost / 1000;
        PlayerInfo.Type spend2 = PlayerInfo.Type.Money3;
        if (cost % 10 == 1)
        {
            spend2 = PlayerInfo.Type.Money3;
        }
        else
        {
            spend2 = PlayerInfo.Type.Money4;
        }
        string[] btnContent = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
        // The dialog shows the decoded price. Its callback sends request code 3 only when arg is
        // 2; arg 1 does nothing further.
        HintMsgView.ShowNeedCoinMessageBox(spend2, spend1, GameGlobal.GetLang("提示"), "确认购买一小时双倍经验吗", btnContent, (int arg) =>
                  {
                      switch (arg)
                      {
                          case 1:
                              break;
                          case 2:
                              GlobalMethod.PlayUISound("ui_5", "ui");
                              GameNetworkManager.SpriteRefreshDoubleExp(3);
                              break;
                      }

                  });
    }

    void SetCouldGetFreePage()
    {
        freeToGet.gameObject.SetActive(true);
        fillUpCount.gameObject.SetActive(false);
        buyToGet.gameObject.SetActive(false);
        btn_BtnFreeze.gameObject.SetActive(false);
        btn_Start.gameObject.SetActive(false);

        txt_ExpState.text = GameGlobal.GetLang("当前无双倍经验时间");
        txt_times.text = "00：00：00";

        NodeSystemParams lingqu;
        // The click handler is only bound when the LingQu parameter exists. Its value is parsed as
        // the minimum role level, and int.Parse throws if the value is not an integer.
        if (DataTableManager.Get<ConfigSystemParams>().Dict.TryGetValue("LingQu", out lingqu))
        {
            int testLevel = int.Parse(lingqu.Value);
            btn_freeGet.onClick.RemoveAllListeners();
            btn_freeGet.onClick.AddListener(() =>
            {
                // The red dot and tip entry 3061 are cleared on every click, even when a check
                // below then refuses the claim.
                if (Btn_Red.gameObject.activeSelf)
                {
                    Btn_Red.gameObject.SetActive(false);
                    GameActivityTipsManager.ActivityTipItemDict[3061].IsActive = false;

                }
                if (GameGlobal.Data.roleData.Level < testLevel)
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("达到{0}级可以领取双倍经验道具"), testLevel));
                    return;
                }
                // A count below 1 from GetBackRemainPack stops the claim with a hint.
                int backcount = GlobalMethod.GetBackRemainPack();
                if (backcount < 1)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
                    return;
                }

                GlobalMethod.PlayUISound("lingqu", "ui");
                // Code 4 is sent only after both the level check and the backpack check pass.
                GameNetworkManager.SpriteRefreshDoubleExp(4);
            });
        }
    }

    /// <summary>
    /// Hides the start button on deactivation; only SetPause turns it on again.
    /// </summary>
    void OnDisable()
    {
        btn_Start.gameObject.SetActive(false);
    }
}
