/*
 * Lets the player pick one carried item to hand in for a task. The context stores a Par (items,
 * task ID, task info, view type), and OnEnter sorts the items and reads the needed count from the
 * task table. OnEnter then builds one icon per item, with the first item preselected and its tip
 * shown. Submitting first checks the owned count and asks for confirmation for equipment of listed
 * qualities. It then sends the request that matches Par.Type, sets the static isContinue flag and
 * closes the view. BuyOtherBtnClick sends the player off to obtain the item instead.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SubmitItemViewContext : UIFramework.BaseContext
{
    public SubmitItemViewContext(SubmitItemView.Par par)
        : base(UIFramework.UIType.SubmitItemView)
    {
        // The Par is stored on the context here and read back as UItype.Data in OnEnter; a null
        // Par only logs an error and leaves the view empty.
        ViewType.Data = par;
    }
}

public class SubmitItemView : UIFramework.BaseView
{
    public static bool isContinue = false;
    public enum ViewType
    {
        MainTask = 0,
        GuidTask,
    }

    public class Par
    {
        public ViewType Type;
        public List<GoodsData> items;
        public int taskID;
        public TaskManager.TaskInfo taskInfo;
    }

    private List<PackItem> itemList = new List<PackItem>();

    private Transform iconParent;
    private GameObject firstPackItem;
    private PackItem selectItem;
    public PackItem SelectItem
    {
        get { return selectItem; }
        set { selectItem = value; }
    }

    private Par par;
    private int needCount = 0;

    private Button btn_Buy;

    private List<int> equipQualitys = new List<int>();
    void Awake()
    {
        iconParent = transform.Find("Scroll View/Viewport/Content");
        transform.Find("Title").GetComponent<Text>().text = GameGlobal.GetLang("提交道具");
        transform.Find("BtnClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            UISystem.Pop();
        });

        transform.Find("BtnUse/Text").GetComponent<Text>().text = GameGlobal.GetLang("提交");
        transform.Find("BtnUse").GetComponent<Button>().onClick.AddListener(() =>
        {
            SubmitBtnClick();
        });

        btn_Buy = transform.Find("BuyOther").GetComponent<Button>();
        btn_Buy.onClick.AddListener(BuyOtherBtnClick);

        // Reads a comma-separated list of quality values from the "ErCiQueRenTask" parameter;
        // submitting equipment whose quality is in this list asks for confirmation first. An empty
        // or missing value leaves the list empty.
        string equipIds = DataTableManager.Get<ConfigSystemParams>().GetValueByName("ErCiQueRenTask");
        if (equipIds != null && equipIds != string.Empty)
        {
            string[] equipIdsList = equipIds.Split(',');
            for (int i = 0; i < equipIdsList.Length; i++)
            {
                int equipId = int.Parse(equipIdsList[i]);
                equipQualitys.Add(equipId);
            }
        }
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        par = (Par)UItype.Data;

        if (null == par)
        {
            NKDebugTool.LogError("参数有误");
            return;
        }
        var goods = par.items;
        // The sort runs before the icons are built, so the first icon, the default selection and
        // the first tip all refer to the lowest-quality item.
        goods = SortPropByQualityLevel(goods);
        SetNeedCount();
        SetItem(goods);

        if (goods.Count > 0)
        {
            UISystem.Push(new TipsContext(new TipsData(goods[0], TipsSender.Submit)));
        }

        if (firstPackItem != null)
            firstPackItem.SetActive(true);
    }

    void SetNeedCount()
    {
        needCount = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(par.taskID).TargetNum1;
    }

    void SetItem(List<GoodsData> items)
    {        
        // Every icon becomes the selection when clicked; after the loop, the first icon is the
        // default, and its RecycleMask is kept as the highlight that OnEnter shows.
        SelectItem = null;
        UIUtility.DestroyAllChild(iconParent);
        for (int i = 0; i < items.Count; ++i)
        {
            var icon = UIUtility.AddGoodsIcon(iconParent, items[i].GoodsID, (obj) =>
            {
                SelectItem = obj;
            });
            if (i == 0)
            {
                firstPackItem = icon.transform.Find("RecycleMask").gameObject;
            }
            icon.GoodInfo = items[i];
            itemList.Add(icon);

            icon.ClickItem = ShowGoodsTip;
            if (SelectItem == null)
            {
                SelectItem = icon;
            }
        }
    }
    /// <summary>
    /// Sorts in place, ascending by QualityID and then by UnLockLevel, by comparing position i with
    /// each later position j and swapping when i is greater. With qualities [3,1,2]: i=0 gives
    /// [1,3,2], and i=1 gives [1,2,3]. The same list is returned.
    /// </summary>
    public List<GoodsData> SortPropByQualityLevel(List<GoodsData> Items)
    {
        for (int i = 0; i < Items.Count - 1; i++)
        {
            for (int j = i; j <= Items.Count - 1; j++)
            {
                bool shouldSwap = false;
                int Quality1 = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(Items[i].GoodsID).QualityID;//id1
                int Quality2 = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(Items[j].GoodsID).QualityID;//id2

                if (Quality1 > Quality2)
                {
                    shouldSwap = true;
                }

                if (Quality1 == Quality2 && DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(Items[i].GoodsID).UnLockLevel
                    > DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(Items[j].GoodsID).UnLockLevel)
                {
                    shouldSwap = true;
                }

                if (shouldSwap)
                {
                    GoodsData temp = Items[i];
                    Items[i] = Items[j];
                    Items[j] = temp;
                }
            }
        }
        return Items;
    }
    //提交按钮被点击
    void SubmitBtnClick()
    {
        if (SelectItem == null)
            return;

        //所选物品数量不足时
        var needNum = GameGlobal.GetTotalGoodsCountByID(selectItem.GoodInfo.GoodsID);
        // When the player owns some but fewer than needCount of the item (for example 2 of 5), the
        // submit button takes the acquire path instead of submitting.
        if (needNum > 0 && needNum < needCount)
        {
            BuyOtherBtnClick();
            return;
        }

        // Asks for confirmation for equipment of a listed quality; only callback value 2 goes on
        // to submit, and any other value drops the submission.
        if (GlobalMethod.IsEquipGood(selectItem.GoodInfo.GoodsID, null) && equipQualitys.Contains(selectItem.GoodInfo.Quality))
        {
            string[] btnNames = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("您提交的是珍贵物品，您确定要提交么？"), btnNames, (i) =>
            {
                switch (i)
                {
                    case 1:
                        break;
                    case 2:
                        SpriteTakeIt();
                        break;
                }
            });
        }
        else
        {
            SpriteTakeIt();
        }
    }
    /// <summary>
    /// 道具提交到鲁班
    /// </summary>
    void SpriteTakeIt()
    {
        // MainTask and GuidTask send different network requests, both with the selected item's
        // instance Id, needCount and goods ID. isContinue is set before the view is popped.
        switch (par.Type)
        {
            case ViewType.MainTask:
                GameNetworkManager.S_SpriteTransferSomething(selectItem.GoodInfo.Id, needCount, par.taskID, selectItem.GoodInfo.GoodsID);
                break;
            case ViewType.GuidTask:
                GameNetworkManager.S_SpriteDonateBGGoods(0, 0, 0, 0, 0, 14, SelectItem.GoodInfo.Id, needCount, selectItem.GoodInfo.GoodsID);
                break;
        }
        isContinue = true;
        UISystem.Pop();
    }

    //前往获取
    void BuyOtherBtnClick()
    {
        // Acts only for tasks whose first target type is 15. Target NPC 9999 opens the guide view
        // with the first FallPercent1 entry; any other value starts automatic pathfinding to the
        // task and closes this view.
        TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(par.taskID);
        if (node.TargetType1 == 15)//物品获取
        {
            if (node.TargetNPC1 == 9999)//攻略id
            {
                UISystem.Push(new GonglueGuideUIViewContent(node.FallPercent1[0]));
            }
            else
            {
                TaskManager.AutoFindRoad(par.taskInfo, 2000);
                UISystem.Pop(UIFramework.UIType.SubmitItemView, true);
            }
        }
    }

    void ShowGoodsTip(object icon)
    {
        PackItem item = icon as PackItem;
        if (null == item)
        {
            return;
        }

        string GoodsStrID = item.GoodInfo.GoodsID.ToString();
        if (string.Empty == GoodsStrID)
        {
            return;
        }

        Transform itemParent = item.transform.parent;
        SelectItem = item;
        // Moves the RecycleMask highlight to the clicked icon alone, so exactly one icon looks
        // selected.
        foreach (Transform t in iconParent)
        {
            if(t == item.transform)
            {
                t.Find("RecycleMask").gameObject.SetActive(true);
            }
            else
            {
                t.Find("RecycleMask").gameObject.SetActive(false);
            }
        }
        int GoodsID = System.Convert.ToInt32(GoodsStrID);
        // A tip is pushed only for goods IDs above 1.
        if (1 < GoodsID)
        {
            UISystem.Push(new TipsContext(new TipsData(item.GoodInfo, TipsSender.Submit)));
        }
    }
}
