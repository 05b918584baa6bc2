/*
 * Shows a scrollable catalogue of trade goods taken from the parent TradeGoldUI's CatalogueList.
 * Rows are pooled CatalogueItem objects, rebuilt by a coroutine that Refresh restarts. Clicking a
 * row asks TradeGoldUI to show that item's selling page, and clicking its icon opens a tips view.
 * RefreshTips shows a side panel with a jump button for categories 301 and 302 under category 3,
 * and resizes the scroll view to fit it. An arrow indicator appears when there are more than 8
 * entries. Setting GoodID before a refresh selects the matching row once the list is built.
 */
using System.Collections;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;


public class ShowCataloguePage : MonoBehaviour
{
    [HideInInspector]
    public PageState PState = PageState.NONE;
    [HideInInspector]
    public TradeGoldUI BuyPageUI;
    /// <summary>
    /// When not -1, refreshAsy selects the row with this goods id and then resets the value, so the
    /// selection happens once per assignment.
    /// </summary>
    [HideInInspector]
    public int GoodID = -1;
    private GameObject BuyPage;
    [HideInInspector]
    public PlayerGoldTradeUI PlayerGTradeUI;
    private GameObject PlayerGTradePage;

    private GameObject Content_Item;

    private GameObject Content_View;
    private RectTransform ViewTrans;

    private List<GameObject> catalogueList = new List<GameObject>();
    private GameObject CataItem;
    private GameObject OtherTips;
    private Text name;
    private Button Othertipsbtn;
    /// <summary>
    /// Set only by RefreshTips, and either 0, 301 or 302. The tips button and the tips text read
    /// it, and with 0 the button does nothing.
    /// </summary>
    private int SmallButtonID = 0;


    private Transform arrow;

    private LANVAREX_ScrollRect scroll;

    private void Awake()
    {
        BuyPage = this.transform.parent.gameObject;
        Content_Item = transform.Find("ItemPanel/Scroll View/Viewport/Content").gameObject;
        Content_View = transform.Find("ItemPanel/Scroll View").gameObject;
        ViewTrans = Content_View.GetComponent<RectTransform>();
        // Template row, loaded under this page and kept hidden. refreshAsy clones it when the pool
        // runs short.
        CataItem = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/CatalogueItem", transform, false);
        CataItem.gameObject.SetActive(false);
        OtherTips = transform.Find("otherTips").gameObject;
        Othertipsbtn = transform.Find("otherTips/othertipsbtn").GetComponent<Button>();
        name = transform.Find("otherTips/name").GetComponent<Text>();
        if (null == BuyPageUI)
        {
            BuyPageUI = BuyPage.GetComponent<TradeGoldUI>();
        }
        Othertipsbtn.GetComponent<Button>().onClick.AddListener(delegate
        {
            // The event's two numbers depend on the category: 2,1 for 301 and 1,1 for 302.
            if (SmallButtonID == 301)
            {//跳转到钻石市场
                TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish("DiamondMarket", "SetDiamondPage", 2, 1);
            }
            else if (SmallButtonID == 302)
            {//跳转到强化宝石市场
                TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish("DiamondMarket", "SetDiamondPage", 1, 1);
            }
        });
        // The arrow and scrollbar setup runs only when the arrow exists. refreshAsy uses the arrow
        // without checking it, so the arrow must be present.
        arrow = transform.Find("ItemPanel/img_arrow");
        if (arrow!=null)
        {
            arrow.gameObject.SetActive (false);
            scroll = transform.Find("ItemPanel/Scroll View").GetComponent<LANVAREX_ScrollRect>();
            Transform content = scroll.content.parent;
            // A scrollbar is loaded only if the content's parent has no child named "Scrollbar".
            // The new one is renamed so it can be found below.
            if(content.Find("Scrollbar")==null)
            {
                GameObject scroll1 = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/Space_scrollbar", null, false);
                if (scroll1 != null)
                {
                    scroll1.transform.SetParent(content);
                    scroll1.transform.name = "spce_scrollBar";
                    scroll.verticalScrollbar = scroll1.GetComponent<Scrollbar>();
                }
            }
            
            // Found by the name given above, or by the existing child's name when none was loaded.
            Transform barTrans = content.Find("spce_scrollBar");
            if (barTrans == null)
            {
                barTrans = content.Find("Scrollbar");
            }
            Scrollbar _scrollbar = barTrans.GetComponent<Scrollbar>();
            // Clearing the listeners first leaves exactly one arrow handler on the scroll rect.
            // The arrow stays hidden with 8 or fewer entries. Otherwise it shows whenever the
            // scrollbar value is non-zero.
            scroll.onValueChanged2.RemoveAllListeners();
            scroll.onValueChanged2.AddListener(vct => 
            {
                if(BuyPageUI.CatalogueList.Count<=8)
                {
                    arrow.gameObject.SetActive(false);
                    return;
                }
                float n = _scrollbar.value;
                arrow.gameObject.SetActive(n == 0 ? false : true);
            });          
        }
    }

    /// <summary>
    /// 刷新目录页面
    /// </summary>
    public void Refresh(bool temp )
    {
        Content_Item.transform.localPosition = Vector2.zero;
        Content_Item.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(refreshAsy(temp));
    }


    public void RefreshTipsText()
    {
        if (SmallButtonID == 301)
        {
            name.text = GameGlobal.GetLang("其他宝石请前往");
        }
        else if (SmallButtonID == 302)
        {
            name.text = GameGlobal.GetLang("其他强化宝石请前往");
        }
    }
    /// <summary>
    /// Only big id 3 with small id 301 or 302 shows the tips panel. Every other pair resets
    /// SmallButtonID to 0. With tips shown, the scroll view moves 40 px lower, from -25 to -65, and
    /// loses 90 px of height, from 450 to 360, to make room for the panel.
    /// </summary>
    public void RefreshTips(int CurrentBigButtonID, int CurrentSmallButtonID)
    {
        bool isShow = false;                                 //当前是否显示Tips
        SmallButtonID = 0;
        if (CurrentBigButtonID == 3)
        {
            if (CurrentSmallButtonID == 301 || CurrentSmallButtonID == 302)
            {
                isShow = true;
                SmallButtonID = CurrentSmallButtonID;
                RefreshTipsText();
            }

        }
        if (isShow)
        {
            ViewTrans.anchoredPosition = new Vector2(ViewTrans.anchoredPosition.x, -65);
            ViewTrans.sizeDelta = new Vector2(ViewTrans.sizeDelta.x, 360);

        }
        else
        {
            ViewTrans.anchoredPosition = new Vector2(ViewTrans.anchoredPosition.x, -25);
            ViewTrans.sizeDelta = new Vector2(ViewTrans.sizeDelta.x, 450);

        }
        OtherTips.SetActive(isShow);

        return;


    }
        //统一池
    private IEnumerator refreshAsy(bool temp)
    {
        catalogueList.Clear();
        //把父物件下所有子物体添加进池中，并隐藏
        for (int i = 0; i < Content_Item.transform.childCount; i++)
        {
            Transform objTrans = Content_Item.transform.GetChild(i);
            objTrans.gameObject.SetActive(false);
            catalogueList.Add(objTrans.gameObject);
        }

        List<CatalogueItem> list = new List<CatalogueItem>();

        CatalogueItem CI;
        int total = BuyPageUI.CatalogueList.Count;

        CatalogueItem SuchCI = null;
        int instantNum = 0;
        for (int i = 0; i < total; i++)
        {
            if (catalogueList.Count > i)
            {
                CI = catalogueList[i].GetComponent<CatalogueItem>();
                catalogueList[i].SetActive(true);
            }
            else
            {
                if (i >= total)
                {
                    instantNum++;
                    yield return null;
                }
                CI = GameObject.Instantiate<GameObject>(CataItem, Content_Item.transform).GetComponent<CatalogueItem>();
                CI.gameObject.SetActive(true);
            }
            GoodNode goodNode = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(BuyPageUI.CatalogueList[i].GoodsID);
            // CI is a single variable shared by every closure in this loop. The handlers therefore
            // take their row from this per-iteration array, which still holds the row it was built
            // for.
            object[] ob = new object[] { CI };
            // Reused rows keep old listeners, so they are cleared before rebinding to avoid
            // stacking handlers.
            CI.GetComponent<Button>().onClick.RemoveAllListeners();
            CI.GetComponent<Button>().onClick.AddListener(() =>
            {
                GlobalMethod.PlayUISound("ui_4");
                OnClickButton(CI.gameObject, ob);
            });

            CI.GoodImg.GetComponent<Button>().onClick.RemoveAllListeners();
            CI.GoodImg.GetComponent<Button>().onClick.AddListener(() =>
            {
                GlobalMethod.PlayUISound("ui_6");
                OnClickGoodsIcon(CI.GoodImg.gameObject, ob);
            });
            if (i < total)
            {
                CI.SetItem(GameGlobal.GetLang(goodNode.Title), BuyPageUI.CatalogueList[i].GoodsNum, BuyPageUI.CatalogueList[i].GoodsID, BuyPageUI.CatalogueList[i].Colour, goodNode.IconCode);
                var index = i;
                // The row's index is passed along with the right-to-left move type.
                GlobalMethod.PlayUIAnim(CI.gameObject, index, UIMoveType.rightToLeft, 9, null, 400);
            }
            else
            {
                CI.gameObject.SetActive(false);
            }

            list.Add(CI);
            // Each row is reset to local zero and unit scale, so its placement comes from the
            // parent layout.
            CI.transform.localPosition = Vector3.zero;
            CI.transform.localScale = Vector3.one;

            // If several rows match GoodID, the last one wins because SuchCI is overwritten.
            if (GoodID != -1)
            {
                if (BuyPageUI.CatalogueList[i].GoodsID == GoodID)
                {
                    if (i >= total)
                    {
                        CI.SetItem(GameGlobal.GetLang(goodNode.Title), BuyPageUI.CatalogueList[i].GoodsNum, BuyPageUI.CatalogueList[i].GoodsID, BuyPageUI.CatalogueList[i].Colour, goodNode.IconCode);
                    }
                    SuchCI = CI;
                }
            }

            if(!JiaoYiSuoView.isQuickBuy)
            {
                // Task-need state is set only when JiaoYiSuoView.isQuickBuy is false.
                CI.TaskUIStat = TaskNeedGoods.GetNeedByGoodsId(CI.goodsId);
            }
        }
        // The matched row is clicked after all rows exist. GoodID is then cleared, so later
        // refreshes do not reselect it.
        if (SuchCI != null)
        {
            object[] obs = new object[] { SuchCI };
            OnClickButton(SuchCI.gameObject, obs);
            SuchCI = null;
            GoodID = -1;
        }

        arrow.gameObject.SetActive(false);

        // With more than 8 entries, the arrow shows and the coroutine waits 0.8 s before the pass
        // below. That pass clears ignoreLayout on the first 8 rows and re-activates and re-fills
        // the rest. For example, with 12 entries, rows 0 to 7 rejoin the layout and rows 8 to 11
        // are filled again.
        if(total>8)
        {
            arrow.gameObject.SetActive(true);
            if (instantNum<10)
            yield return new WaitForSeconds(0.8f);
            for (int i = 0; i < list.Count; i++)
            {
                if (i < 8)
                {
                    LayoutElement layout = list[i].GetComponent<LayoutElement>();
                    if (layout != null)
                    {
                        layout.ignoreLayout = false;
                    }
                }
                else
                {
                    GoodNode goodNode = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(BuyPageUI.CatalogueList[i].GoodsID);
                    CI = list[i];
                    CI.gameObject.SetActive(true);
                    CI.SetItem(GameGlobal.GetLang(goodNode.Title), BuyPageUI.CatalogueList[i].GoodsNum, BuyPageUI.CatalogueList[i].GoodsID, BuyPageUI.CatalogueList[i].Colour, goodNode.IconCode);
                }
            }
        }
    }


    private void GetItemGameObject(int i)
    {      

    }

    /// <summary>
    /// Restores full alpha on the rows in use, so they are fully opaque when the page is shown
    /// again, whatever alpha they were left at. The count is capped at the pool size. For example,
    /// with 10 entries and 6 pooled rows, 6 rows are restored.
    /// </summary>
    void OnDisable()
    {
        if (catalogueList.Count <= 0)
            return;
        int shownCount = BuyPageUI.CatalogueList.Count;
        shownCount = shownCount <= catalogueList.Count ? shownCount : catalogueList.Count;
        for (int i = 0; i < shownCount; i++)
        {
            CanvasGroup cg = catalogueList[i].GetComponent<CanvasGroup>();
            if (cg != null)
            {
                cg.alpha = 1f;
            }
        }
    }

    /// <summary>
    /// The row comes from the argument array, not from btn. Its goods id and color are passed to
    /// the selling page with 0 as the last argument.
    /// </summary>
    public void OnClickButton(GameObject btn, object[] s)
    {
        CatalogueItem cI = s[0] as CatalogueItem;
        BuyPageUI.RefreshSellingPage(cI.goodsId, cI.color, 0);
    }
    /// <summary>
    /// Builds goods data from the id alone, with every other numeric field set to 0, and pushes a
    /// tips view marked as sent from the trade bank.
    /// </summary>
    public void OnClickGoodsIcon(GameObject btn, object[] s)
    {
        CatalogueItem cI = s[0] as CatalogueItem;
        var data = GameGlobal.GetDummyGoodsDataMu(cI.goodsId, 0, 0, 0, 0, 0, 0, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", 0);
        UISystem.Push(new TipsContext(new TipsData(data, TipsSender.TradeBank)));
    }

    public enum PageState
    {
        NONE = 0,
        MY_ATTENTION = 1,
        CLASSIFIED_CATALOGUE = 2,
    }
}
