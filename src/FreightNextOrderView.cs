/*
 * Shows the goods of the upcoming freight order and a countdown to the caravan's arrival.
 * FreightNextOrderContent opens the view, and OnEnter rebuilds the list from
 * GameGlobal.Data.freightTaskClientData. SetItemsInfo fills the list with one icon per order entry
 * and then either starts a per-second timer or shows the arrival text. The close button pops the
 * view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class FreightNextOrderContent : BaseContext
{
    public FreightNextOrderContent() : base(UIType.FreightNextOrderView)
    {
    }
}

public class FreightNextOrderView : BaseView
{
    private Text timer = null;
    private Transform listBox;
    private Button CloseBtn;
    public FreightTaskSaveClientData currentTaskData = new FreightTaskSaveClientData();
    public List<CurrentOrderClientData> currentOrder = new List<CurrentOrderClientData>();

    /// <summary>
    /// Child objects are found by fixed hierarchy paths, so renaming any of these children breaks
    /// this setup.
    /// </summary>
    private void Awake()
    {
        transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(CloseBtnCallBack);
        timer = transform.Find("Content/Text").GetComponent<Text>();
        listBox = transform.Find("Content/Scroll View/Viewport/Content");
        transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("下一订单");
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        SetItemsInfo();
    }

    public void SetItemsInfo()
    {
        currentTaskData = GameGlobal.Data.freightTaskClientData;
        // If the task data or its order list is null, nothing is redrawn: old icons and timer text
        // stay as they were.
        currentOrder = currentTaskData != null ? currentTaskData.@currentOrder : null;
        if (currentTaskData != null && currentOrder != null)
        {
            // Old icons are cleared first, so opening the view again does not duplicate entries.
            UIUtility.DestroyAllChild(listBox);
            foreach (var tmp in currentOrder)
            {
                // Goods with category 25 or lower get a dummy GoodsData carrying base properties
                // parsed from the config. The icon's tip can then show them. Other goods are added
                // by ID alone.
                if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(tmp.goodsID).Categoriy <= 25)
                {
                    //物品
                    var good_node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(tmp.goodsID);
                    //伪造一个GoodsData 随便填一个装备id
                    var dummyData = GlobalMethod.GetDummyGoodsDataMu(tmp.goodsID);
                    Dictionary<int, ProAgile> _baseProperty = new Dictionary<int, ProAgile>();
                    // Each regex match gives one property keyed by the ID in group 1.
                    // Dictionary.Add throws if the config string repeats an ID.
                    foreach (System.Text.RegularExpressions.Match match5 in BaseAttTip.propMinAndMax.Matches(good_node.BaseEquipProps))
                    {
                        //属性值初始化
                        ProAgile tmpBaseProperty = new ProAgile();
                        tmpBaseProperty.ID = int.Parse(match5.Groups[1].Value);
                        tmpBaseProperty.vale = int.Parse(match5.Groups[3].Value);
                        tmpBaseProperty.effectID = int.Parse(match5.Groups[3].Value);
                        tmpBaseProperty.skillID = 1;
                        _baseProperty.Add(tmpBaseProperty.ID, tmpBaseProperty);
                    }
                    dummyData.newBaseProperty = new BaseProAgile();
                    dummyData.newBaseProperty.baseProperty = _baseProperty;

                    UIUtility.AddGoodsIcon(listBox, dummyData, TipsSender.SysGifts);
                }
                else
                {
                    UIUtility.AddGoodsIcon(listBox, tmp.goodsID, TipsSender.SysGifts);
                }
            }
            // The timer text is refreshed each second, starting at once, if reachTime is positive.
            // Zero shows the arrival text. A negative value changes neither.
            if (currentTaskData.reachTime > 0)
            {
                InvokeRepeating("RefreshTaskLeftTimer", 0f, 1f);
            }
            else if (currentTaskData.reachTime == 0)
            {
                timer.text = string.Format(GameGlobal.GetLang("商队已到达"));
            }
        }
    }

    /// <summary>
    /// reachTime is compared with seconds since local midnight. For example, reachTime 50400 at
    /// 10:30:00 (37800 s) leaves 12600 s. Integer division then shows 3 hours, and any remainder
    /// under an hour is dropped.
    /// </summary>
    public void RefreshTaskLeftTimer()
    {
        long tempReachTime = currentTaskData.reachTime;
        System.TimeSpan timeNow = System.DateTime.Now.TimeOfDay;
        long seconnd = timeNow.Hours * 60 * 60 + timeNow.Minutes * 60 + timeNow.Seconds;
        long word = tempReachTime - seconnd;
        int hours = (int)(word / 3600);
        timer.text = string.Format(GameGlobal.GetLang("距离商队到达还有：{0}小时"), hours);
    }

    public void CloseBtnCallBack()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.Pop(UIType.FreightNextOrderView, true);
    }
}
