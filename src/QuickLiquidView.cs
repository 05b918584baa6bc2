/*
 * Builds the quick potion picker as a scroll list of configured potions that the role's level
 * allows, with held potions listed first. Each row shows an icon, a name, the first line of the
 * description, the held count, and a mask when none are held. OnEnter rebuilds the static
 * pageGoods list, sizes the background, clones enough rows and fills them. When the view raises
 * notifyOpenDone, the list scrolls to the row of bestGoodId. Clicking a held potion sends a
 * quick-use request and closes the view, while clicking one that is not held pushes a guide view
 * for it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using DG.Tweening;


public class QuickLiquidView : UIFramework.BaseView
{
    private Button btn_close;
    /// <summary>
    /// Name of a comma-separated system parameter. StartEx and getStandPageGoodNodesAndGoodIds both
    /// read it.
    /// </summary>
    private const string quickLiquid = "limityaopinid";
    private GameObject itemObj;           // 格子里的Item
    private ScrollRect scroll;            // 滚动条
    /// <summary>
    /// Config nodes in the same order as standGoodids, rebuilt on every initPageGoods call.
    /// </summary>
    private static List<GoodNode> standGoodNodes = null;

    private RectTransform viewBg;
    /// <summary>
    /// Row that SetContentPos scrolls to. OnEnter resets it to 0 and only RefreshstandGoodNodes
    /// sets it.
    /// </summary>
    private static int bestGoodId = 0;
    /// <summary>
    /// Parsed once and then cached in a static field, so later changes to the parameter are not
    /// picked up.
    /// </summary>
    private static List<int> standGoodids = null;
    /// <summary>
    /// Rows on show, held goods first. It is static and shared with initPageGoods.
    /// </summary>
    public static List<GoodNode> pageGoods = new List<GoodNode>();
    /// <summary>
    /// Band thresholds for getPart. The defaults 0, 10 and 14 are replaced only when the parameter
    /// has exactly three entries.
    /// </summary>
    private static int firstPart = 0;
    private static int middlePart = 10;
    private static int lastPart = 14;

    private void Awake()
    {
        btn_close = transform.Find("Close").GetComponent<Button>();
        btn_close.onClick.AddListener(() =>
        {
            UISystem.Pop(UIType.QuickLiquidView, true);
        });
        itemObj = transform.Find("Body/Scroll View/Viewport/Content/QuickLiquidItem").gameObject;
        scroll = transform.Find("Body/Scroll View").GetComponent<ScrollRect>();
        viewBg = transform.Find("Body/Scroll View/BG").GetComponent<RectTransform>();
        // Subscribed once in Awake, so SetContentPos runs each time the view raises
        // notifyOpenDone.
        this.notifyOpenDone += SetContentPos;

    }

    public override void StartEx()
    {
        base.StartEx();

        string limityaopinid = GameGlobal.GetSystemParamByName(quickLiquid);
        if (!string.IsNullOrEmpty(limityaopinid))
        {
            // For example, "2,8,12" gives firstPart 2, middlePart 8 and lastPart 12. int.Parse
            // throws on a non-numeric entry, and any other entry count keeps the earlier values.
            string[] tempArr = limityaopinid.Split(',');
            if (tempArr.Length == 3)
            {
                firstPart = int.Parse(tempArr[0]);
                middlePart = int.Parse(tempArr[1]);
                lastPart = int.Parse(tempArr[2]);
            }
        }

    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // With 0, SetContentPos finds no row and the list starts at the top.
        bestGoodId = 0;
        // 查找药剂
        initPageGoods();
        // 设置背景大小
        setViewSize();
        // setViewSize has already sized the background for zero rows, so only the scroll is hidden
        // here.
        if (pageGoods == null || pageGoods.Count == 0)
        {
            scroll.gameObject.SetActive(false);
            return;
        }
        SetViewCount();
        SetPageInfo();
    }


    /// <summary>
    /// Held goods are inserted at a moving index so they keep config order ahead of the rest, which
    /// are appended. Entries whose needLevel is above the role level are skipped. Example: config
    /// A, B, C with only C held gives C, A, B.
    /// </summary>
    public static void initPageGoods()
    {
        // 1.找出需要快速补充数组
        getStandPageGoodNodesAndGoodIds();
        int level = GameGlobal.Data.roleData.Level;
        pageGoods.Clear();
        //判断是否满足等级和等级排序以及是否玩家持有
        List<GoodNode> nodes = standGoodNodes;
        int index = 0;
        foreach (GoodNode item in nodes)
        {
            // needLevel is a string, so int.Parse throws if it is not a number.
            int needlevel = int.Parse(item.needLevel);
            if (needlevel <= level)
            {
                int totalCout = GetTotalGoodsCountByID(item.ID);
                if (totalCout > 0)
                {
                    //这表示玩家拥有这种商品
                    pageGoods.Insert(index, item);
                    index++;
                }
                else
                {
                    //这表示玩家没有有这种商品
                    pageGoods.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// Walks the IDs from last to first. Each held one is moved to the start of the band that
    /// getPart gives for its config index, and becomes bestGoodId. Because lower indexes are
    /// handled last, bestGoodId ends as the held ID with the smallest config index. With default
    /// bands, a held ID at index 12 moves to position 10.
    /// </summary>
    private static void RefreshstandGoodNodes()
    {
        for (int i = standGoodids.Count - 1; i >= 0; i--)
        {
            int goodId = standGoodids[i];
            int totalCout = GetTotalGoodsCountByID(goodId);
            if (totalCout > 0)
            {
                // 拥有该物品 寻找节点
                GoodNode node = standGoodNodes.Find(q => q.ID == goodId);
                if (node == null) continue;
                // The node is removed first, so the insert position is counted without it.
                if (standGoodNodes.Contains(node)) standGoodNodes.Remove(node);
                // 将其插入到正确位置
                standGoodNodes.Insert(getPart(i), node);
                bestGoodId = node.ID;
            }
        }

    }

    private static void getStandPageGoodNodesAndGoodIds()
    {
        // IDs are parsed only on the first call. The config nodes are looked up again on every
        // call, in ID order.
        if (standGoodids == null)
        {
            standGoodids = new List<int>();
            string standIds = GameGlobal.GetSystemParamByName(quickLiquid);
            string[] ids = standIds.Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                int id = int.Parse(ids[i]);
                standGoodids.Add(id);
            }
        }

        standGoodNodes = new List<GoodNode>();
        for (int i = 0; i < standGoodids.Count; i++)
        {
            int goodId = standGoodids[i];
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodId);
            standGoodNodes.Add(goodNode);
        }


    }

    public static int GetTotalGoodsCountByID(int goodsID)
    {
        // Returns 0 when role data or its goods list is missing.
        if (GameGlobal.Data == null || GameGlobal.Data.roleData == null)
            return 0;

        if (GameGlobal.Data.roleData.GoodsDataList == null) return 0;

        // Adds GCount over every entry with this ID, so stacks of 5 and 3 give 8.
        int total = 0;
        for (int i = 0; i < GameGlobal.Data.roleData.GoodsDataList.Count; i++)
        {
            if (GameGlobal.Data.roleData.GoodsDataList[i].GoodsID != goodsID)
                continue;

            total += GameGlobal.Data.roleData.GoodsDataList[i].GCount;
        }

        return total;
    }

    // 配置血药药水优先级
    private static int getPart(int index)
    {
        // Maps a config index to the first position of its band, and indexes below firstPart give
        // 0. With defaults 0, 10 and 14: index 5 gives 0, 12 gives 10, and 20 gives 14.
        int part = 0;
        if (index >= lastPart)
            part = lastPart;
        else if (index >= middlePart)
            part = middlePart;
        else if (index >= firstPart)
            part = firstPart;

        return part;
    }

    // 设置背景大小
    private void setViewSize()
    {
        int goodCount = pageGoods.Count;
        int height = 0;
        float offsetMax = 16f;
        // More than three rows use a fixed height of 359 and an inset of 16. Otherwise the height
        // is 97 per row plus 10, and the top inset grows for each missing row. Example: 2 rows
        // give height 204 and inset (4-2)*93-18 = 168.
        if (goodCount > 3)
        {
            height = 359;
        }
        else
        {
            offsetMax = ((4 - goodCount) * 93) - 18;
            height = 97 * goodCount + 10;
        }
        viewBg.sizeDelta = new Vector2(viewBg.sizeDelta.x, height);
        // Negating the value pulls the viewport's top edge down by the inset.
        scroll.viewport.offsetMax = new Vector2(scroll.viewport.offsetMax.x, -offsetMax);
    }

    // 设置格子数量
    private void SetViewCount()
    {
        // Rows are only ever added. The template itemObj is itself a child, so it counts as the
        // first row, and extra children are hidden by SetPageInfo.
        int count = pageGoods.Count - scroll.content.childCount;
        if (count <= 0) return;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = UnityEngine.Object.Instantiate(itemObj);
            obj.transform.SetParent(scroll.content);
            // SetParent keeps the world transform by default, so the local position and scale are
            // reset here.
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
        }
    }

    // 设置内容
    private void SetPageInfo()
    {
        for (int i = 0; i < scroll.content.childCount; i++)
        {
            var child = scroll.content.GetChild(i);
            if (i < pageGoods.Count)
            {
                child.gameObject.SetActive(true);
                SetItemInfo(child, pageGoods[i]);
            }
            else
            {
                // Surplus rows are hidden rather than destroyed, so later opens reuse them.
                child.gameObject.SetActive(false);
            }
        }
        // Re-shows the scroll that an earlier empty open may have hidden.
        scroll.gameObject.SetActive(true);
    }

    private void SetContentPos()
    {
        // Moves the content up 96 units per row so the found row sits at the top. Row 3 gives y
        // 288, and with no match the index stays 0.
        int index = 0;
        GoodNode goodNode = pageGoods.Find(q => q.ID == bestGoodId);
        if (goodNode != null)
        {
            index = pageGoods.IndexOf(goodNode);
        }
        scroll.content.localPosition = new Vector3(scroll.content.localPosition.x, index * 96, scroll.content.localPosition.z);

    }

    private void SetItemInfo(Transform viewItem, GoodNode goodNode)
    {
        // Icon
        Image icon = viewItem.Find("goodsIcon").GetComponent<Image>();
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(icon, "goods", goodNode.IconCode);
        icon.LoadSprite("goods", goodNode.IconCode, true);

        // 名字
        Text goodName = viewItem.Find("Name").GetComponent<Text>();
        goodName.text = GameGlobal.GetLang(goodNode.Title);

        // 描述
        Text goodExplain = viewItem.Find("Explain").GetComponent<Text>();
        string goodDesStr = string.Empty;
        if (!string.IsNullOrEmpty(goodNode.Description))
        {
            // The raw description is checked for the literal characters backslash-r-backslash-n,
            // while the translated text is cut at its first real CR LF, keeping only the first
            // line.
            if (goodNode.Description.Contains("\\r\\n"))
            {
                goodDesStr = GameGlobal.GetLang(goodNode.Description);
                var index = goodDesStr.IndexOf("\r\n");
                goodDesStr = goodDesStr.Substring(0, index);
            }
            else
            {
                goodDesStr = GameGlobal.GetLang(goodNode.Description);
            }
        }
        goodExplain.text = goodDesStr;

        // 数量
        Text number = viewItem.Find("num2").GetComponent<Text>();
        // The click handler captures count, so a click acts on the count from when the row was
        // last filled.
        int count = GetTotalGoodsCountByID(goodNode.ID);
        number.text = count.ToString();

        //遮挡层
        Transform mask = viewItem.Find("goodMask");
        // The mask marks rows whose goods the role does not hold.
        mask.gameObject.SetActive(count <= 0);
        //按钮
        Button itemBtn = viewItem.GetComponent<Button>();
        // Rows are reused across opens, so old handlers are removed before the new one is added.
        itemBtn.onClick.RemoveAllListeners();
        itemBtn.onClick.AddListener(() =>
        {
            SetBtnClick(count,goodNode.ID);
        });
    }

    /// <summary>
    /// The first parameter is the held count. A positive count sends the role ID and goods ID and
    /// closes the view. Otherwise it pushes GonglueGuideUIViewContent for the goods.
    /// </summary>
    private void SetBtnClick(int id,int GoodId)
    {
        GlobalMethod.PlayUISound("ui_13", "ui");
        if (id > 0)
        {
            GameNetworkManager.SendQuickItemID(GameGlobal.Data.roleData.RoleID, GoodId);
            UISystem.Pop(UIType.QuickLiquidView, true);
        }
        else
        {
            UISystem.Push(new GonglueGuideUIViewContent(GoodId));
        }
    }

}
