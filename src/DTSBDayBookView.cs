/*
 * Shows the goods received from opening a sealed book and offers to open another. OnEnter takes
 * the data from its context, and each later OpenSealedBookData event refreshes the view. Result
 * cells come from a pool cloned from the PackCell template and are revealed one by one by a
 * DOTween sequence. The open button uses an owned book or sends a buy-and-use request, and it
 * stays locked for a second after each press.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

//九秘天书界面
public class DTSBDayBookView : BaseView
{
    private Button btnOpenBook;
    private Text txt_OpenBookText;
    private Button btnAdd;
    private Transform transParent;
    private Button btnClose;
    private Text txt_ownDiamond;

    private OpenSealedBookData openBookData;
    private GameObject PackCell;
    /// <summary>
    /// Pool of cloned cells, reused by index across refreshes. Cells beyond the current result
    /// count are hidden, not destroyed.
    /// </summary>
    private List<GameObject> listsObj = new List<GameObject>();

    /// <summary>
    /// Reveal sequence from the latest refresh; opening another book kills it.
    /// </summary>
    private Sequence sequence;

    void Awake()
    {
        PackCell = transform.Find("BG/Scroll View/PackItem").gameObject;
        btnOpenBook = transform.Find("BG/btn_openbook").GetComponent<Button>();
        txt_OpenBookText = transform.Find("BG/btn_openbook/Text").GetComponent<Text>();
        btnAdd = transform.Find("BG/PriceObj/img_add").GetComponent<Button>();
        transParent = transform.Find("BG/Scroll View/Viewport/Content");
        btnClose = transform.Find("BG/btn_close").GetComponent<Button>();
        txt_ownDiamond = transform.Find("BG/PriceObj/AllPrice_Text").GetComponent<Text>();

    }

    public override void StartEx()
    {
        base.StartEx();
        btnClose.onClick.AddListener(()=> { UISystem.Pop(UIType.DTSBDayBookView,true); });
        btnOpenBook.onClick.AddListener(BtnOpenBookCallBack);
        btnAdd.onClick.AddListener(()=> { UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi), false); });
        MonoEventManager.Subscribe<OpenSealedBookData>(gameObject, "OpenSealedBookData", "DTSBDayBookView",RefreshSTDB);

    }

    /// <summary>
    /// Turning off the raycast target and graying the children block repeat presses, and the
    /// one-second sequence at the end restores both whatever the request outcome. If the player
    /// owns a copy of the book, one copy is used; otherwise the buy-and-use request is sent.
    /// </summary>
    private void BtnOpenBookCallBack()
    {

        btnOpenBook.transform.GetComponent<Image>().raycastTarget = false;
        btnOpenBook.transform.SetChildGray(true);
        GoodsData data = GlobalMethod.GetGoodsDataByID(openBookData.BookGoodID);

        var boxcount = GameGlobal.GetTotalGoodsCountByID(openBookData.BookGoodID);
        if (boxcount > 0)
        {
            sequence.Kill(false);
            GameNetworkManager.SpriteUseGoods(data.Id, data.GoodsID, 1);
        }
        else
        {
            sequence.Kill(false);
            GameNetworkManager.SendBuyAndUseSealedBook(openBookData.BookGoodID);
        }
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(1f);
        seq.AppendCallback(()=>
        {
            btnOpenBook.transform.SetChildGray(false);
            btnOpenBook.transform.GetComponent<Image>().raycastTarget = true;
        });
    }

    /// <summary>
    /// The context must be a DTSBDayBookContent. Any other type makes the cast give null, and
    /// reading its data then throws.
    /// </summary>
    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        openBookData = (context as DTSBDayBookContent).openSealedBookData;
        RefreshSTDB(openBookData);
    }

    private void SetSTDBView(){
        var goodData = GlobalMethod.GetDummyGoodsDataMu(openBookData.BookGoodID, 0, 0, 0, 0, 0, 1);
        var node = DataTableManager.Get<ConfigMall>().GetGoodByID(1, openBookData.BookGoodID);
        var boxcount = GameGlobal.GetTotalGoodsCountByID(openBookData.BookGoodID);
        if (boxcount > 0)
        {
            txt_OpenBookText.text = String.Format(GameGlobal.GetLang("九秘天书({0}本)"), boxcount);
        }
        else
        {
            txt_OpenBookText.text = String.Format(GameGlobal.GetLang("再开一本({0}钻石)"), node.OrigPrice); ;
        }
        RefreshSTDB(openBookData);
    }

    /// <summary>
    /// Money4 is the diamond count shown beside the add button. The button is enabled when a book
    /// is owned, or when diamonds reach the mall price OrigPrice. For example, with no books, 250
    /// diamonds and a price of 300, it is disabled but still shows the price.
    /// </summary>
    private void RefreshSTDB(OpenSealedBookData openBookData)
    {
        if (openBookData == null || (openBookData.GoodsIDs == null||openBookData.BookGoodID==0))
        {
            return;
        }

        int count = PlayerInfo.GetInt(PlayerInfo.Type.Money4);
        txt_ownDiamond.text = count.ToString();

        var goodData = GlobalMethod.GetDummyGoodsDataMu(openBookData.BookGoodID, 0, 0, 0, 0, 0, 1);
        var node = DataTableManager.Get<ConfigMall>().GetGoodByID(1, openBookData.BookGoodID);
        var boxcount = GameGlobal.GetTotalGoodsCountByID(openBookData.BookGoodID);
        if (boxcount > 0)
        {
            btnOpenBook.interactable = true;
            txt_OpenBookText.text = String.Format(GameGlobal.GetLang("九秘天书({0}本)"), boxcount);
        }
        else if(count >= node.OrigPrice)
        {
            btnOpenBook.interactable = true;
            txt_OpenBookText.text = String.Format(GameGlobal.GetLang("再开一本({0}钻石)"), node.OrigPrice);
        }
        else{
            btnOpenBook.interactable = false;
            txt_OpenBookText.text = String.Format(GameGlobal.GetLang("再开一本({0}钻石)"), node.OrigPrice);
        }

        sequence = DOTween.Sequence();
        for (int i = 0; i < openBookData.GoodsIDs.Count; i++)
        {
            // Each cell is reused or cloned, hidden, then filled with an icon, quality line,
            // colored name and a click handler that opens its tips.
            var GoodsID = openBookData.GoodsIDs[i];
            GoodNode gNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(GoodsID);
            var goodDataTemp = GlobalMethod.GetDummyGoodsDataMu(GoodsID, 0, 0, 0, 0, 0, 1);
            GameObject go = null;
            if (i < listsObj.Count)
            {
                go = listsObj[i];
            }
            else
            {
                go = Instantiate(PackCell);
                listsObj.Add(go);
            }   
            go.transform.SetParent(transParent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.gameObject.SetActive(false);
            go.transform.Find("Icon").LoadSprite("goods", gNode.IconCode);
            var imgQualityLine = go.transform.Find("QualityLine").GetComponent<Image>();

            GlobalMethod.GetQualityLine(goodDataTemp.Quality, imgQualityLine);
            go.transform.Find("Name").GetComponent<Text>().text =
                GameGlobal.GetLang(string.Format("<color=#{0}>{1}</color>", gNode.GoodsColor,
                    GameGlobal.GetLang(gNode.Title)));
            // Old listeners are removed first; otherwise reused cells would gain one more handler
            // per refresh.
            go.transform.GetComponent<Button>().onClick.RemoveAllListeners();
            go.transform.GetComponent<Button>().onClick.AddListener(() =>
            {
                UISystem.Push(new TipsContext(new TipsData(goodDataTemp, TipsSender.SysGifts)),false);
            });
            // Each cell adds a 0.1 s wait before its activation, so cell i appears 0.1 × (i + 1) s
            // after the refresh.
            sequence.AppendInterval(0.1f);
            sequence.AppendCallback(()=>
            {
                go.SetActive(true);
            });
        }
        // Hides pooled cells left over from a larger earlier result.
        for (int i = openBookData.GoodsIDs.Count; i < listsObj.Count; i++)
        {
            listsObj[i].SetActive(false);
        }
    }
}
