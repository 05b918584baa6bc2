/*
 * Lists the dress items currently in the bag as cells in a scroll view, with a placeholder text
 * when there are none. GetData re-reads the list from GameGlobal and RefreshCellRoot rebuilds the
 * cells. Both run on every OnEnter and whenever one of two subscribed logic events fires. Clicking
 * a cell opens a tips view for that goods ID. The panel pops on the pack-view refresh event, on
 * the close button, on the store button before the recharge shop is pushed, and in Update on any
 * press over a UI element outside the close button.
 */
using ICSharpCode.SharpZipLib.Core;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Carries no payload; it only selects GetMoreFashionView as the view to open.
/// </summary>
public class GetMoreFashionContext : UIFramework.BaseContext
{
    public GetMoreFashionContext() : base(UIFramework.UIType.GetMoreFashionView)
    {
    }
}
public class GetMoreFashionView : UIFramework.BaseView
{
    private Button btnOpenStore;
    //关闭按钮
    private Button btnClose;
    private Transform transCellRoot;
    private Text txtNothing;
    private GameObject objFashionDressCell;

    /// <summary>
    /// Set by GetData; null or empty shows txtNothing instead of cells.
    /// </summary>
    private List<GoodsData> m_ClothesInBag;
    void Awake()
    {
        btnOpenStore = transform.Find("FixedContent/ButtonOpenStore").GetComponent<Button>();
        btnOpenStore.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("获取更多时装");
        btnClose = transform.Find("ButtonClose").GetComponent<Button>();
        transCellRoot = transform.Find("ItemContent/Scroll View/Viewport/Content");
        txtNothing = transform.Find("ItemContent/TextNothing").GetComponent<Text>();
        txtNothing.text = GameGlobal.GetLang("包裹中暂无时装道具");
        objFashionDressCell = transform.Find("ItemContent/ItemCell").gameObject;
        // Subscriptions are tied to this gameObject. Both events trigger a full re-read and
        // rebuild rather than an incremental update.
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_AddDressGROUP_UI, updateDataAndRefreshScroll);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_MOD_GOODSGROUP_UI, updateDataAndRefreshScroll);

        // The pack-view refresh event closes this panel instead of refreshing it.
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_PackViewRefreshGROUP_UI, CloseFashion);

        // The title is set only when that child exists in the prefab.
        if (transform.Find("FixedContent/TextTittle") != null)
        {
            transform.Find("FixedContent/TextTittle").GetComponent<Text>().text = GameGlobal.GetLang("包裹中的时装");
        }
    }
    /// <summary>
    /// 关闭整个时装界面
    /// </summary>
    /// <param name="e"></param>
    /// <param name="t"></param>
    void CloseFashion(TeldeRia.Common.EvnetSystem.LogicEventType e, object[] t)
    {
		UISystem.Pop(UIFramework.UIType.GetMoreFashionView, true);
    }

    /// <summary>
    /// 向滚动容器添加物品
    /// </summary>
    void RefreshCellRoot()
    {
        bool isEmpty = false;
        // Clears old cells first so repeated refreshes don't stack duplicates. The template lives
        // at ItemContent/ItemCell, outside transCellRoot, so it survives the clear.
        UIUtility.DestroyAllChild(transCellRoot);
        if (m_ClothesInBag == null || m_ClothesInBag.Count == 0)
        {
            isEmpty = true;
        }
        txtNothing.gameObject.SetActive(isEmpty);
        if (isEmpty)
            return;
        foreach (GoodsData dress in m_ClothesInBag)
        {
            // One cell per dress entry, and only its GoodsID is copied into the cell's
            // ItemNeedData.
            NeedAndHasCell goodsCell = UIUtility.AddCell<NeedAndHasCell>(objFashionDressCell, transCellRoot);
            ItemNeedData itemData = new ItemNeedData();
            itemData.GoodsID = dress.GoodsID;
            goodsCell.OpenItemInfoCallBack += OpenItemInfo;
            goodsCell.ItemNeedData = itemData;
        }
    }
    public void Update()
    {
        // While a guide is playing, presses never auto-close the panel.
        if (GuideManager.IsPlaying())
        {
            return;
        }
        // The touch test is true on every frame a finger is down, not only the first, while the
        // mouse test is true only on the press frame.
        if ((Input.GetMouseButtonDown(0) && EventSystem.current.IsPointerOverGameObject()) ||
            (Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)))
        {
            // A press on any other UI element closes the view in the same frame.
            if (RectTransformUtility.RectangleContainsScreenPoint(btnClose.GetComponent<RectTransform>(), Input.mousePosition, GameGlobal.UICamera))
            {
            }
            else
            {
                CloseView();
            }
        }
    }
    #region 事件处理回调

    /// <summary>
    /// Adapts the logic-event handler signature and ignores the event type and arguments.
    /// </summary>
    private void updateDataAndRefreshScroll(LogicEventType e, object[] t)
    {
        UpdateDataAndRefreshScroll();
    }

    void UpdateDataAndRefreshScroll()
    {
        GetData();
        RefreshCellRoot();
    }
    /// <summary>
    /// 打开物品提示界面
    /// </summary>
    /// <param name="goodsID"></param>
    void OpenItemInfo(int goodsID)
    {
        GoodsData goodsData = GameGlobal.GetGoodsDataByID(goodsID);
        // The tips view is tagged with TipsSender.GetMoreClothes as the source that opened it.
        TipsContext context = new TipsContext(new TipsData(goodsData, TipsSender.GetMoreClothes));
        UISystem.Push(context, false);
    }
    //商店去充值
    void OnclickBtnGetMoreClothesCallBack()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        // This panel is popped before the recharge shop is pushed on the diamond tab with the
        // extra arguments 4 and 0.
        CloseView();
        ShopRechargeContext c = new ShopRechargeContext(ShopTabType.diamond, 4, 0);
        UISystem.Push(c, false);
    }
    /// <summary>
    /// 初始化事件
    /// </summary>
    void InitBgClick()
    {
    }
    //点击遮罩层
    void ClickBackImage(BaseEventData data)
    {
        CloseView();
    }
    #endregion

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);

        // Rebuilding on every enter keeps the list in step with the bag even without an event.
        UpdateDataAndRefreshScroll();
    }
    void GetData()
    {
        m_ClothesInBag = GameGlobal.GetAllDressInBag();
    }

    public override void StartEx()
    {
        InitBgClick();
        btnOpenStore.onClick.AddListener(OnclickBtnGetMoreClothesCallBack);
		// The close button listener closes the view; the Update check leaves presses on the
		// button to it.
		btnClose.onClick.AddListener(() => {
            CloseView();
        });
    }
    /// <summary>
    /// 是否显示套装
    /// </summary>
    /// <param name="isOn"></param>
    void OnClickTogglShowSuit(bool isOn)
    {
    }

    public override void OnPreEnter(UIFramework.BaseContext context)
    {
        base.OnPreEnter(context);
    }
   
    private void CloseView()
    {
        // Pops without a sound, unlike the close paths in the other dialogs here.
        UISystem.Pop(UIFramework.UIType.GetMoreFashionView, true);
    }
    public override void OnExit(UIFramework.BaseContext context)
    {
        base.OnExit(context);
    }
    public override void OnPause(UIFramework.BaseContext context)
    {
        base.OnPause(context);
    }
    public override void OnResume(UIFramework.BaseContext context)
    {
        base.OnResume(context);
    } 
}
