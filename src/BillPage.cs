/*
 * Shows a shop's bill list for one of five dates, today and the four days before it, picked from a
 * dropdown. Awake ties the page to the ShopSonPage on its parent and the PlayerShopUI on its
 * grandparent, and hands Refresh to that PlayerShopUI as its bill callback. Each enable rebuilds
 * the dates and asks the shop for the chosen date's bills through BillRequest. Refresh redraws the
 * dropdown options and one BillItem row per entry in BillDataList. Clicking a row highlights it
 * and clears the highlight on the row picked before.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using System.Text;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 账单
/// </summary>
public class BillPage : MonoBehaviour
{
    [HideInInspector]
    public ShopSonPage ShopSonUI;

    private GameObject ShopPage;
    [HideInInspector]
    public PlayerShopUI PlayerShop;
    private GameObject PlayerShopPage;
    private GameObject Content_Bill;

    /// <summary>
    /// Loads the row prefab on first use and reuses it for every later row.
    /// </summary>
    private GameObject BillItemObj
    {
        get
        {
            if (billItemObj == null)
            {
                billItemObj = UIManager.Instance.LoadUiGameObject("View/BillItem");
            }
            return billItemObj;
        }
    }

    private GameObject billItemObj;
    /// <summary>
    /// Date string in yyyy-MM-dd form that is passed to BillRequest; it starts as today and follows
    /// the dropdown choice.
    /// </summary>
    private string CurSeclet = string.Empty;
    /// <summary>
    /// Index 0 holds today and indexes 1 to 4 hold one to four days earlier, matching the order of
    /// the dropdown options.
    /// </summary>
    private string[] Days = new string[5];
    private bool isfirst = true;
    private string temp = string.Empty;
    private Button Close;
    private Image BigIcon;
    private BigButton ClickDayBtn;

    private DropDownC Ddown;

    private BillItem CurItem;
    private Transform Arrow;

    void Awake()
    {
        // Requires the page to sit below the shop page, which in turn sits below the player shop
        // page.
        ShopPage = transform.parent.gameObject;
        PlayerShopPage = ShopPage.transform.parent.gameObject;

        Ddown = transform.Find("time/Dropdown").GetComponent<DropDownC>();
        Arrow = transform.Find("time/Dropdown/Arrow").GetComponent<Transform>();
        Content_Bill = transform.Find("ItemPanel/Scroll View/Viewport/Content").gameObject;

        if (null == ShopSonUI)
        {
            ShopSonUI = ShopPage.GetComponent<ShopSonPage>();
        }
        if (null == PlayerShop)
        {
            PlayerShop = PlayerShopPage.GetComponent<PlayerShopUI>();
            // Gives PlayerShopUI the callback it uses to redraw bills; this is set only when
            // PlayerShop was not assigned beforehand.
            PlayerShop.DEL_Refresh_Bill_Datas = Refresh;
        }
        Close = transform.Find("CloseBtn").GetComponent<Button>();

        Ddown.onValueChanged.AddListener((int s) =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            OnClickBanner(s);
        });

        Close.onClick.AddListener(() =>
        {
            OnClickCloseBtn();
        });
        Ddown.onSelectEvt += () =>
        {
            GlobalMethod.PlayUISound("ui_2", "ui");
            // The arrow sits at 0 degrees while the list is closed and turns to -90 degrees when
            // the list opens.
            Arrow.localRotation = Quaternion.Euler(0, 0, 0);
        };
        Ddown.onClickEvt += () =>
        {
            GlobalMethod.PlayUISound("ui_2", "ui");
            Arrow.localRotation = Quaternion.Euler(0, 0, -90);
        };

        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    private void OnEnable()
    {
        // Unity calls Awake before OnEnable, so the dropdown, content root and PlayerShop found
        // there are ready here.
        Init();
    }

    public void Init()
    {
        GetToday();
        // Each offset is counted from a fresh reading of the corrected game time.
        Days[1] = GetTheDayBefore(GameGlobal.GetCorrectDateTime(), -1);
        Days[2] = GetTheDayBefore(GameGlobal.GetCorrectDateTime(), -2);
        Days[3] = GetTheDayBefore(GameGlobal.GetCorrectDateTime(), -3);
        Days[4] = GetTheDayBefore(GameGlobal.GetCorrectDateTime(), -4);

        // Draws whatever BillDataList already holds before the new request is sent.
        Refresh(true);

        // Puts the dropdown back on index 0, the same date that GetToday stored in CurSeclet, so
        // the request below asks for today's bills.
        Ddown.value = 0;
        Request();
    }
    public void Refresh(bool temp)
    {
        // Clearing first keeps the five dates from piling up on each redraw.
        Ddown.ClearOptions();

        List<UnityEngine.UI.Dropdown.OptionData> dataList = new List<UnityEngine.UI.Dropdown.OptionData>();

        for (int i = 0; i < Days.Length; i++)
        {
            UnityEngine.UI.Dropdown.OptionData op = new UnityEngine.UI.Dropdown.OptionData();
            op.text = Days[i];
            dataList.Add(op);
        }

        Ddown.AddOptions(dataList);

        // The result includes Content itself as well as all its descendants, so the name check
        // keeps the root while the loop removes everything else from the end backwards.
        Transform[] objs = Content_Bill.GetComponentsInChildren<Transform>();
        if (objs != null)
        {
            for (int j = (objs.Length - 1); j >= 0; j--)
            {
                if (!objs[j].gameObject.name.Equals("Content"))
                {
                    // Unity destroys objects at the end of the frame, so the old rows stay in the
                    // hierarchy until then.
                    Destroy(objs[j].gameObject);
                }
            }
        }

        for (int i = 0; i < PlayerShop.BillDataList.Count; i++)
        {
            // The title comes from the goods table by GoodsID; the row receives the title, count,
            // YinLiang amount, other role ID and its index i.
            BillItem SI = GameObject.Instantiate(BillItemObj).GetComponent<BillItem>();
            GoodNode goodConfig = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(PlayerShop.BillDataList[i].GoodsID);

            SI.SetItem(GameGlobal.GetLang(goodConfig.Title), PlayerShop.BillDataList[i].GoodsNum.ToString(), PlayerShop.BillDataList[i].YinLiang.ToString(), PlayerShop.BillDataList[i].OtherRoleID, i);

            // SI and ob are declared inside the loop, so each button's listener captures its own
            // row.
            object[] ob = new object[] { SI };
            SI.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickSmallButton(SI, ob);
            });

            // Resetting position and scale after parenting keeps each row's layout relative to
            // Content.
            SI.transform.SetParent(Content_Bill.transform);
            SI.transform.localPosition = Vector3.zero;
            SI.transform.localScale = Vector3.one;
        }
    }

    //获取当天的字符串
    public void GetToday()
    {
        DateTime nowTime = GameGlobal.GetCorrectDateTime();
        StringBuilder stb = new StringBuilder();

        CurSeclet = nowTime.ToString("yyyy-MM-dd");
        Days[0] = CurSeclet;
    }

    //之前的日期
    public string GetTheDayBefore(DateTime day, int num)
    {
        // num is added as days, so negative values go back in time: -1 gives yesterday, and
        // AddDays carries the result across month and year ends.
        temp = day.AddDays(num).ToString("yyyy-MM-dd");
        return temp;
    }
    public void OnClickBanner(int index)
    {
        // index is the position of the dropdown option, so it maps straight into Days.
        CurSeclet = Days[index];

        Request();

        // A choice closes the list, so the arrow returns to its closed angle.
        Arrow.localRotation = Quaternion.Euler(0, 0, 0);
    }

    public void OnClickSmallButton(GameObject go)
    {

    }
    public void OnClickSmallButton(object s, object e)
    {
        if (s != null)
        {
            // s is the BillItem passed by the row listener; e is not read.
            BillItem Item = s as BillItem;

            // Only one row is highlighted at a time: the previous row is cleared before the new
            // one becomes current.
            if (null == CurItem)
            {
                Item.SetSecleced(true);
                CurItem = Item;
            }
            else
            {
                CurItem.SetSecleced(false);
                CurItem = Item;
                CurItem.SetSecleced(true);
            }
        }
    }
    public void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }

    void Request()
    {
        // Sends nothing while no PlayerShopUI is known.
        if (null != PlayerShop)
        {
            PlayerShop.BillRequest(CurSeclet);
        }
    }
}
