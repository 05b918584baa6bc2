/*
 * Drives one cell of the freight order list and keeps its visuals in step with an order and the
 * bag. The owning view fills the cell through RefreshFreightTaskCell for the player's own orders,
 * or through RefreshOtherHelperFreightTaskCell for another player's order. Setting MallGoodsID
 * loads the icon. Setting SaveTimer forwards the help countdown to freightTaskUIViewPart, but only
 * while the cell is selected. A "GoodsDataChanged" subscription made in Awake recounts the held
 * goods on bag changes and re-invokes ClickItem so the selected details refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Util;
using UnityEngine.EventSystems;

public class FreightTaskItem : NKMonoBehaviour, IPointerClickHandler
{
    private Text title;
    private Image image_Icon;
    private Image banTou_Image;
    [HideInInspector]
    public Image selectItem_Bg;
    private Image duigou_Image;
    [HideInInspector]
    public bool BagIsSure;
    [HideInInspector]
    public bool duigouIsSure;

    public CurrentOrderClientData currentOrderSave;

    /// <summary>
    /// Invoked on pointer click and again after each bag recount, with this cell as argument.
    /// </summary>
    public ClickFreightTaskItemEventHandler ClickItem;
    [HideInInspector]
    public FreightTaskUIView freightTaskUIViewPart;

    private int _MallGoodsID;
    /// <summary>
    /// -1 means no help countdown is running. Its setter pushes the value to the view when this
    /// cell is selected.
    /// </summary>
    private int saveTimer = -1;
    public int SaveTimer
    {
        get
        {
            return saveTimer;
        }
        set
        {
            saveTimer = value;
            RefreshTaskLeftTimer();
        }
    }

    public void RefreshTaskLeftTimer()
    {
        //如果选中的是该物品则更新其求借计时倒计时
        if (IsSelect)
        {
            freightTaskUIViewPart.RefreshTaskLeftTimer(SaveTimer);
        }
    }

    public bool IsSelect
    {
        get
        {
            // A missing background counts as not selected, and setting the property then does
            // nothing.
            return selectItem_Bg != null && selectItem_Bg.gameObject.activeSelf;
        }
        set
        {
            if (selectItem_Bg != null)
            {
                selectItem_Bg.gameObject.SetActive(value);
            }
        }
    }

    public int MallGoodsID
    {
        get
        {
            return _MallGoodsID;
        }
        // Each assignment looks up the goods node and reloads the icon. The ID must exist in the
        // goods config, because the node is used without a null check.
        set
        {
            _MallGoodsID = value;
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_MallGoodsID);
            //装备图标
            GlobalMethod.AsynLoadSprite(image_Icon, "goods", goodNode.IconCode + "", false);
            spriteLoaderExt.LoadSprite(image_Icon, "goods", goodNode.IconCode + "", true);
        }
    }

    public string SetCellTitle
    {
        get { return title.text; }
        // The value is passed through the language lookup, so formatted titles also go through
        // GetLang.
        set { title.text = GameGlobal.GetLang(value); }
    }

    public bool Bantou
    {
        set
        {
            // Lazy lookup lets the setter work even if it is called before Awake has cached the
            // image.
            if (banTou_Image == null)
            {
                banTou_Image = transform.Find("Bantou").GetComponent<Image>();
            }
            banTou_Image.gameObject.SetActive(value);
        }
    }

    public bool SetDuiGouState
    {
        set { duigou_Image.gameObject.SetActive(value); }
    }

    private void Awake()
    {
        title = transform.Find("Title").GetComponent<Text>();
        image_Icon = transform.Find("Image/Icon").GetComponent<Image>();

        banTou_Image = transform.Find("Bantou").GetComponent<Image>();
        selectItem_Bg = transform.Find("SelectItemBg").GetComponent<Image>();
        duigou_Image = transform.Find("Duigou").GetComponent<Image>();

        // Bag changes arrive with a goods ID. RefreshFreightTaskItem ignores IDs other than this
        // cell's.
        MonoEventManager.Subscribe<int>(gameObject, "GoodsDataChanged", "GoodsData", RefreshFreightTaskItem);
        this.transform.Find("LoadText").GetComponent<Text>().text = GameGlobal.GetLang("已装填");

        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (ClickItem != null)
        {
            ClickItem(this);
        }
    }

    /// <summary>
    /// 刷新自己的订单信息
    /// </summary>
    /// <param name="currentOrder"></param>
    public void RefreshFreightTaskCell(CurrentOrderClientData currentOrder)
    {
        // Own orders always hide the Bantou marker. The helper variant instead sets it from its
        // flag.
        Bantou = false;
        currentOrderSave = currentOrder;
        //获取物品Id
        MallGoodsID = currentOrder.goodsID;
        //更新求助倒计时信息
        long timeNow = TimeManager.GetCorrectLocalTimeTick() / 1000;
        // Remaining seconds until help can be requested. For example, canHelpTime 1000 with now
        // 940 gives SaveTimer 60, while now 1010 gives -1.
        long time = currentOrder.canHelpTime - timeNow;
        if (time < 0)
        {
            SaveTimer = -1;
        }
        else
        {
            SaveTimer = (int)time;
        }

        //判断是否在求助中
        if (currentOrder.signHelp == 1)    //求助中
        {
            SetCellTitle = GameGlobal.GetLang("求助中");
            UIUtility.ChangeTextColor(title, "f9f702");
        }
        else
        {
            //如果满足订单总需求则判定可装填
            if (FreightTaskUIView.GetTotalBookNumber(MallGoodsID) >= currentOrder.needNumber)
            {
                BagIsSure = true;
                // The title shows held/needed, green when held goods cover the need and red
                // otherwise. For example, 7/5 is green and BagIsSure is true.
                SetCellTitle = string.Format("<color=#{0}>{1}/{2}</color>", "1DF26D", FreightTaskUIView.GetTotalBookNumber(MallGoodsID), currentOrder.needNumber);
            }
            else
            {
                BagIsSure = false;
                SetCellTitle = string.Format("<color=#{0}>{1}/{2}</color>", "ff0000", FreightTaskUIView.GetTotalBookNumber(MallGoodsID), currentOrder.needNumber);
            }
        }
        //判定是否已装填
        if (currentOrder.state == 1)
        {
            SetCellTitle = string.Format("<color=#{0}>{1}</color>", "00ff00", GameGlobal.GetLang("已装填"));
            duigouIsSure = true;
            SetDuiGouState = true;
        }
        else
        {
            duigouIsSure = false;
            SetDuiGouState = false;
        }
    }

    /// <summary>
    /// 刷新他人的求助订单信息
    /// </summary>
    /// <param name="currentOrder"></param>
    public void RefreshOtherHelperFreightTaskCell(CurrentOrderClientData currentOrder, bool istrue = false)
    {
        currentOrderSave = currentOrder;
        //获取物品Id
        MallGoodsID = currentOrder.goodsID;
        //判断是否在求助中
        if (currentOrder.signHelp == 1)    //求助中
        {
            SetCellTitle = GameGlobal.GetLang("求助中");
            UIUtility.ChangeTextColor(title, "f9f702");
        }
        else
        {
            //如果满足订单总需求则判定可装填
            if (FreightTaskUIView.GetTotalBookNumber(MallGoodsID) >= currentOrder.needNumber)
            {
                BagIsSure = true;
                SetCellTitle = string.Format("<color=#{0}>{1}/{2}</color>", "1DF26D", FreightTaskUIView.GetTotalBookNumber(MallGoodsID), currentOrder.needNumber);
            }
            else
            {
                BagIsSure = false;
                SetCellTitle = string.Format("<color=#{0}>{1}/{2}</color>", "ff0000", FreightTaskUIView.GetTotalBookNumber(MallGoodsID), currentOrder.needNumber);
            }
        }
        //判定是否已装填
        if (currentOrder.state == 1)
        {
            // Unlike the own-order cell, the loaded title here is plain text, and its colour is
            // applied separately.
            SetCellTitle = GameGlobal.GetLang("已装填");
            UIUtility.ChangeTextColor(title, "00ff00");
            duigouIsSure = true;
            SetDuiGouState = true;
        }
        else
        {
            duigouIsSure = false;
            SetDuiGouState = false;
        }
        //检查帮助者是否已经接收过了任务
        if (istrue)
        {
            banTou_Image.gameObject.SetActive(false);
        }
        else
        {
            banTou_Image.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 当背包物品发生变化时更新当前物品情况
    /// </summary>
    /// <param name="goodid"></param>
    public void RefreshFreightTaskItem(int goodid)
    {
        // Only bag changes for this cell's goods matter, and only once an order has been assigned.
        if (goodid == MallGoodsID)
        {
            if (currentOrderSave != null)
            {
                SetItemCount();
            }
        }
    }

    private void SetItemCount()
    {
        // While help is requested or the order is loaded, the title is kept. Only BagIsSure
        // follows the new count.
        bool keepTitle = currentOrderSave.signHelp == 1 || currentOrderSave.state == 1;
        if (FreightTaskUIView.GetTotalBookNumber(MallGoodsID) >= currentOrderSave.needNumber)
        {
            BagIsSure = true;
            if (!keepTitle)
            {
                SetCellTitle = string.Format("<color=#{0}>{1}/{2}</color>", "1DF26D", FreightTaskUIView.GetTotalBookNumber(MallGoodsID), currentOrderSave.needNumber);
            }
        }
        else
        {
            BagIsSure = false;
            if (!keepTitle)
            {
                SetCellTitle = string.Format("<color=#{0}>{1}/{2}</color>", "ff0000", FreightTaskUIView.GetTotalBookNumber(MallGoodsID), currentOrderSave.needNumber);
            }
        }
        //更新自己选中状态下的物品物理量
        if (ClickItem != null)
        {
            // Called whether or not this cell is selected, so the click handler receives every
            // recount.
            ClickItem(this);
        }
    }
}
