/*
 * Fills the monthly sign-in grid from a DailySignData snapshot. Awake caches the child widgets and
 * the month table from ConfigDailySignAward, and StartShow does the rest. StartShow scrolls the
 * content to the row holding the current day and grows the cell pool with SetEveryDay. It then
 * walks every cell, handing each a click mode through SetButtonListern and its icon, count, corner
 * label and effect through SetPageAwardInfo. Finally it rebinds the re-sign button to either
 * request a re-sign from the server or show a message box, depending on the remaining re-sign
 * count. Awake must run before StartShow, which reads the cached references.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每天签到
/// </summary>
public class SignInEachDay : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to this component, so the last one to wake is the one held here.
    /// </summary>
    public static SignInEachDay instance;
    /// <summary>
    /// Month number mapped to that month's ordered day entries; Awake replaces it with the table's
    /// own dictionary, so this initial empty one is discarded.
    /// </summary>
    Dictionary<int, List<SingInDates>> dic_monthInfo = new Dictionary<int, List<SingInDates>>();
    /// <summary>
    /// Cells per grid row, used to turn the current day into a row index.
    /// </summary>
    int col = 7;

    private Text txt_DayIndex;
    private Text txt_ReSignNumber;
    private Button btn_ReSignin;
    private GameObject obj_ResignIn;
    private Transform theParent;
    private GameObject objItem;

    private void Awake()
    {
        instance = this;
        txt_DayIndex = transform.Find("DayIndex").GetComponent<Text>();
        txt_ReSignNumber = transform.Find("ReSignNumber").GetComponent<Text>();
        btn_ReSignin = transform.Find("ReSignin").GetComponent<Button>();
        obj_ResignIn = transform.Find("ReSignIn").gameObject;
        dic_monthInfo = DataTableManager.Get<ConfigDailySignAward>().SignInEachDic;
        theParent = transform.Find("Scroll View/Viewport/Content");
        objItem = transform.Find("Scroll View/Viewport/Content/EveryDay1").gameObject;
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    /// <summary>
    /// 设置每天物品
    /// </summary>
    void SetEveryDay(int count)
    {
        // Only grows the pool: it clones the template cell until the content has count children
        // and never destroys surplus cells, which StartShow hides instead. The template is itself
        // a child, so it counts: 1 child and a count of 30 gives 29 clones.
        if (count > theParent.childCount)
        {
            int temp = count - theParent.childCount;
            for (int i = 0; i < temp; i++)
            {
                GameObject item = GameObject.Instantiate(objItem);
                item.transform.SetParent(theParent);
                // Resetting local position and scale after SetParent keeps clones from carrying
                // the offsets that keeping their world position would leave.
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
            }
        }
    }

    public void Play()
    {

    }

    public void ResetAnim()
    {

    }
    /// <summary>
    /// 计算
    /// </summary>
    public void StartShow(DailySignData dailydata)
    {
        #region
        // Row that should sit at the top of the view: with SignInfo 0 it is CurDay / col, with 1
        // it is (CurDay - 1) / col, and any other value leaves row 0. E.g. CurDay 7 gives row 1
        // for SignInfo 0 and row 0 for SignInfo 1; CurDay 10 gives row 1 either way.
        int maxrow = 0;
        if (dailydata.SignInfo == 0)
        {
            maxrow = dailydata.CurDay / col;
        }
        else if (dailydata.SignInfo == 1)
        {
            maxrow = (dailydata.CurDay - 1) / col;
        }

        // Capped at row 4, so the content never moves past 4 × 138 = 552 units.
        if (maxrow > 4)
        {
            maxrow = 4;
        }
        float value = 138 * maxrow;
        theParent.localPosition = new Vector3(0, value, 0);
        #endregion

        // Throws KeyNotFoundException if the table has no entry for CurMonth.
        List<SingInDates> dates = dic_monthInfo[dailydata.CurMonth];
        SetEveryDay(dates.Count);
        string msg = string.Format(GameGlobal.GetLang("本月累计签到<color=#fff43d><size=32>{0}</size></color>天"), dailydata.CurDay.ToString());

        txt_DayIndex.text = msg;
        // Walks every child, not just dates.Count, so surplus cells left over from a longer month
        // get hidden.
        for (int i = 0; i < theParent.childCount; i++)
        {
            Transform item = theParent.GetChild(i);

            // With SignInfo 0, the cell at index CurDay (0-based, so the first day not yet
            // counted) gets click mode 0, which makes WelfareIconClick send a claim request; its
            // CurDay marker is also switched on.
            if (i == dailydata.CurDay && dailydata.SignInfo == 0)
            {
                if (item.gameObject.activeInHierarchy == false)
                {
                    item.gameObject.SetActive(true);
                }
                // signDayCount is the cell's offset from CurDay plus one, so this cell always
                // passes 1.
                SetButtonListern(dates[i], item, 0, i - dailydata.CurDay + 1);
                //设置活动签到打标记
                Transform qian = item.Find("CurDay");
                qian.gameObject.SetActive(true);
                SetPageAwardInfo(dates[i], item, i + 1);
            }
            else
            {
                if (i < dates.Count)
                {
                    // Every other cell within the month gets mode 1, which opens a tip.
                    // signDayCount example: with CurDay 3, index 5 gives 3 and index 1 gives -1.
                    SetButtonListern(dates[i], item, 1, i - dailydata.CurDay + 1);
                    item.gameObject.SetActive(true);
                    SetPageAwardInfo(dates[i], item, i + 1);
                }
                else if (i >= dates.Count)
                {
                    item.gameObject.SetActive(false);
                }

                // Cells before CurDay show the Geted mark and lose the CurDay marker; later cells
                // only hide Geted and keep whatever CurDay state they already had.
                if (i < dailydata.CurDay)
                {
                    item.Find("CurDay").gameObject.SetActive(false);
                    item.Find("Geted").gameObject.SetActive(true);
                }
                else
                {
                    item.Find("Geted").gameObject.SetActive(false);
                }
            }
        }

        /***设置是否能补签  按钮*/
        txt_ReSignNumber.text = string.Format(GameGlobal.GetLang("剩余补签次数：<color=#ff3d3d><size=32>{0}</size></color>次"), dailydata.TwoCurDay);
        Image imgBtn = btn_ReSignin.gameObject.GetComponent<Image>();
        // A positive TwoCurDay selects the yellow sprite and a live re-sign request; zero or less
        // selects the blue sprite and a message box.
        if (dailydata.TwoCurDay > 0)
        {
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(imgBtn, "spineCommon", "Nbuttn_yellow");

            // Clearing listeners first stops repeated StartShow calls from stacking handlers. Each
            // lambda captures this call's dailydata, so the SignInfo it checks stays as it was
            // until StartShow runs again.
            btn_ReSignin.onClick.RemoveAllListeners();
            btn_ReSignin.onClick.AddListener(() =>
            {
                GlobalMethod.PlayUISound("ui_7", "ui");
                // Re-signing is refused while SignInfo is 0; a hint is shown instead of contacting
                // the server.
                if (dailydata.SignInfo == 0)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("请先签到"));
                    return;
                }
                GameNetworkManager.SpriteGetReSingnIn(GameGlobal.Data.CurrentSession.RoleID);
            });
        }
        else
        {
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(imgBtn, "spineCommon", "Nbuttn_blue");

            btn_ReSignin.onClick.RemoveAllListeners();
            btn_ReSignin.onClick.AddListener(() =>
            {
                GlobalMethod.PlayUISound("ui_7", "ui");
                OpenResignPanel(GameGlobal.GetLang("剩余补签次数不足，无法补签！\n* 每个月都有<color=#fdf57d>1</color>次免费补签次数。\n*每充值<color=#4fff85>300</color>钻石，赠送<color=#fdf57d>1</color>次补签次数。充值越多，获得次数越多。每月最多补签<color=#fdf57d>5</color>次。"));
            });
        }
    }

    /// <summary>打开补签界面</summary>
    void OpenResignPanel(string lang)
    {
        // Shows a message box with a single confirm button whose callback does nothing, so closing
        // the box is the only effect.
        string[] btns = new string[]
        {
            GameGlobal.GetLang("确定"),
        };
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang(lang), btns, delegate (int i)
        {

        });
    }

    /// <summary>
    /// 设置item的有用设置
    /// </summary>
    private void SetPageAwardInfo(SingInDates DayInfo, Transform signItem, int DayIndex)
    {
        // GoodsInfo is read as "goodsID,count": e.g. "1001,5" loads the icon of goods 1001 and
        // shows 5. int.Parse throws on a non-numeric ID, and a missing comma throws
        // IndexOutOfRangeException at str[1].
        string[] str = DayInfo.GoodsInfo.Split(',');
        Image Icon = signItem.Find("Icon").GetComponent<Image>();

        string iconPath = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(str[0])).IconCode;
        Icon.LoadSprite("goods", iconPath);
        Text Number = signItem.Find("Number/Number").GetComponent<Text>();
        Number.text = str[1];

        // Jiaobiao 1 shows the corner mark and 0 hides it; any other value leaves the mark as it
        // was.
        Transform CornerMark = signItem.Find("CornerMark");
        //设置是否打标签
        if (DayInfo.Jiaobiao == 1)
        {
            CornerMark.gameObject.SetActive(true);
        }
        else if (DayInfo.Jiaobiao == 0)
        {
            CornerMark.gameObject.SetActive(false);
        }

        //物品特效
        if (DayInfo.IsShowTeXiao != "0")
        {
            // Reached for any IsShowTeXiao value other than the string "0".
            signItem.transform.Find("innerEffect").gameObject.SetActive(true);
        }
        else
        {
            signItem.transform.Find("innerEffect").gameObject.SetActive(false);
        }

        // The day label is written even when the corner mark is hidden; DayIndex is the index plus
        // one, so the first cell reads day 1.
        string letter = string.Format(GameGlobal.GetLang("第{0}天"), DayIndex);
        Text textLetter = CornerMark.Find("Text").GetComponent<Text>();
        textLetter.text = letter;
    }

    /// <summary>
    /// 设置领取
    /// </summary>
    /// <param name="singnInData"></param>
    /// <param name="transItem"></param>
    /// <param name="isbool"></param>
    /// <param name="signDayCount"></param>
    private void SetButtonListern(SingInDates singnInData, Transform transItem, int isbool, int signDayCount)
    {
        // Only the goods ID from GoodsInfo is used here. It becomes dummy goods data, which is
        // handed with the click mode and day offset to the cell's WelfareIconClick; every cell
        // must carry that component.
        string[] str = singnInData.GoodsInfo.Split(',');
        int goodID = int.Parse(str[0]);

        GoodsData itemdata = GameGlobal.GetDummyGoodsData(goodID);
        WelfareIconClick welffclick = transItem.GetComponent<WelfareIconClick>();
        welffclick.SetClickData(itemdata, isbool, signDayCount);
    }

    private void OnDisable()
    {
    }

    private static System.Action<int> fjt;
}
