/*
 * Loads UI prefabs (coin panel, coin Spine, menu box, number keyboard), clones template cells
 * under a parent, destroys or detaches children, builds goods icons, and finds the UI object under
 * the mouse. Most creators share one placement step: parent the new object, then reset local
 * position to zero (or a given point) and local scale to one, so it sits at the parent's origin
 * however it was parented. The multi-cell creators clear the parent with DestroyAllChild before
 * cloning, so calling them again replaces the list rather than appending. The async coin Spine
 * path hands its parent and callback to the load manager in a LoadCoinSpineArgs and reads them
 * back in LoadDoneCallBack.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TeldeRia.Common.Data;

/// <summary>
/// ui工具类
/// </summary>
public static class UIUtility
{
    #region 加载额外的预设

    // 打开钱币面板
    public static CoinViewControl AddCoinView(Transform parent)
    {
        // LoadUiGameObject returns the created panel or null; on null the method logs the path and
        // returns null, so callers must check the result.
        GameObject coinPanel = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/CoinsPanel");
        
        if (coinPanel == null)
        {
            NKDebugTool.LogErrorFormat("找不到资源 {0}", "View/CoinsPanel");
            return null;
        }

        // The local values are set after SetParent, so they overwrite whatever SetParent kept from
        // the world transform and the panel lands at the parent's origin at unit scale.
        coinPanel.transform.SetParent(parent);
        coinPanel.transform.localPosition = Vector3.zero;
        coinPanel.transform.localScale = Vector3.one;

        return coinPanel.GetComponent<CoinViewControl>();
    }

    /// <summary>
    /// 添加Spine数字
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static CoinSpine AddCoinSpine(Transform parent)
    {
        // Same path as AddCoinView, but the result is the CoinSpine component of the loaded
        // "View/CoinSpine" object.
        GameObject coinPanel = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/CoinSpine");

        if (coinPanel == null)
        {
            NKDebugTool.LogErrorFormat("找不到资源 {0}", "View/CoinSpine");
            return null;
        }

        coinPanel.transform.SetParent(parent);
        coinPanel.transform.localPosition = Vector3.zero;
        coinPanel.transform.localScale = Vector3.one;

        return coinPanel.GetComponent<CoinSpine>();
    }

    /// <summary>
    /// 异步加载 AddCoinSpine
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="callBack"></param>
    public static void AysnAddCoinSpine(Transform parent, LoadCoinSpineDone callBack = null)
    {
        // With a null parent the request is never registered, so the callback never fires.
        if (parent == null)
        {
            NKDebugTool.Log("Null Exception at AysnAddCoinSpine :: parent(Transform) ");
            return;
        }

        // The parent and callback travel through the load manager as the request's user object and
        // come back as req.m_sysUser in LoadDoneCallBack.
        LoadCoinSpineArgs args = new LoadCoinSpineArgs();
        args.parent = parent;
        args.callBack = callBack;

        MeltaZoLoadAysnReq.loadDoneFunc requestCallBack = LoadDoneCallBack;

        // LoadDoneCallBack runs when the manager finishes loading "View/CoinSpine"; this method
        // returns before the Spine exists.
        MeltaZoLoadAysnMgr.Instance.OnRegistCallBack2("View/CoinSpine", requestCallBack, args);
    }

    /// <summary>
    /// 加载CoinSpine完毕的回调
    /// </summary>
    /// <param name="req"></param>
    public static void LoadDoneCallBack(MeltaZoLoadAysnReq req)
    {
        // 在ab模式下直接GetIns，否则Instance
        if (UIFramework.Core.UIManager.Instance.useAB)
        {
            // With useAB set, the loaded object is parented as it is; the else branch clones
            // req.m_loadObj with Instantiate and parents the clone instead.
            GameObject go = req.m_loadObj as GameObject;

            // The cast only succeeds for requests registered by AysnAddCoinSpine with a
            // LoadCoinSpineArgs; any other user object makes args null and the next line throws.
            LoadCoinSpineArgs args = req.m_sysUser as LoadCoinSpineArgs;
            Transform parent = args.parent;

            if (go != null)
            {
                go.transform.SetParent(parent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                // The callback only runs when a GameObject was obtained; if loading yields
                // nothing, the caller is never told.
                if (args.callBack != null)
                {
                    args.callBack(go.GetComponent<CoinSpine>());
                }
            }
        }
        else
        {
            GameObject curPrefab = req.m_loadObj as GameObject;
            // The loaded object is kept as a prefab and only the clone is placed in the UI.
            GameObject go = GameObject.Instantiate(curPrefab);

            LoadCoinSpineArgs args = req.m_sysUser as LoadCoinSpineArgs;

            Transform parent = args.parent;

            if (go != null)
            {

                go.transform.SetParent(parent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                if (args.callBack != null)
                {
                    args.callBack(go.GetComponent<CoinSpine>());
                }
            }
        }
    }

    /// <summary>
    /// 资源加载完成的回调参数
    /// </summary>
    public class LoadCoinSpineArgs
    {
        /// <summary>
        /// Carries the target parent and the optional completion callback from AysnAddCoinSpine to
        /// LoadDoneCallBack.
        /// </summary>
        public Transform parent;
        public LoadCoinSpineDone callBack;
    }

    public delegate void LoadCoinSpineDone(CoinSpine spine); // 资源加载回调


    // 打开菜单面板
    public static MenuBox AddMenuBox(Transform parent, Vector3 localPosition)
    {
        GameObject menuPanel = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/MenuBox");
        
        if (menuPanel == null)
        {
            NKDebugTool.LogErrorFormat("找不到资源 {0}", "View/MenuBox");
            return null;
        }

        menuPanel.transform.SetParent(parent);
        // Unlike the other panel loaders, the caller picks the local position; scale is still
        // reset to one.
        menuPanel.transform.localPosition = localPosition;
        menuPanel.transform.localScale = Vector3.one;

        return menuPanel.GetComponent<MenuBox>();
    }

    // 打开数字键盘
    public static NumberKeyboardUI AddNumberKeyboard(this Transform parent)
    {
        // Extension form: parentTransform.AddNumberKeyboard() loads "View/NumberKeyboardUI" under
        // it, or returns null after logging if loading fails.
        GameObject numPanel = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/NumberKeyboardUI");
        
        if (numPanel == null)
        {
            NKDebugTool.LogErrorFormat("找不到资源 {0}", "View/NumberKeyboardUI");
            return null;
        }

        numPanel.transform.SetParent(parent);
        numPanel.transform.localPosition = Vector3.zero;
        numPanel.transform.localScale = Vector3.one;
        return numPanel.GetComponent<NumberKeyboardUI>();
    }
    #endregion

    #region ui操作函数

    /// <summary>
    /// 改变text 颜色
    /// </summary>
    /// <param name="text"></param>
    /// <param name="color"></param>
    public static void ChangeTextColor(this Text text, string color)
    {
        // Wraps the current text in a rich-text color tag; color is hex without '#', e.g. "FF0000"
        // turns "abc" into "<color=#FF0000>abc</color>". Each call adds another wrapping tag.
        text.text = string.Format("<color=#{0}>{1}</color>", color, text.text);
    }

    /// <summary>
    /// 移除节点
    /// </summary>
    /// <param name="parent"></param>
    public static void RemveAllChild(Transform parent)
    {
        // The loop ends because SetParent(null) removes child 0 from parent, so childCount drops
        // by one each pass. Children are detached and hidden, not destroyed.
        while (parent.childCount > 0)
        {
            Transform child = parent.GetChild(0);
            child.SetParent(null);
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 调用destroy并销毁
    /// </summary>
    /// <param name="obj"></param>
    public static void NKDestroy(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        // Deactivating first hides the object at once, since Destroy only takes effect at the end
        // of the frame.
        obj.SetActive(false);

        GameObject.Destroy(obj);

    }

    /// <summary>
    /// 删除相关字节的节点
    /// </summary>
    /// <param name="parent"></param>
    /// <summary>Destroys every child of parent (see DestroyAllChild).</summary>
    public static void DestroyChildren(this Transform parent)
    {
        DestroyAllChild(parent);
    }

    /// <summary>Destroys every item in the scroll view's content.</summary>
    public static void DestroyChildren(this ScrollRect scroll)
    {
        // A null scroll is ignored; otherwise every item under its content is destroyed.
        if (scroll != null) DestroyAllChild(scroll.content);
    }

    /// <summary>Shows str, cut and ended with "..." when it is wider than the label.</summary>
    public static void SetTextWithEllipsis(this Text text, string str)
    {
        text.text = str ?? "";
        float width = text.rectTransform.rect.width;
        // A label with no width yet, or text that already fits, is left as the full string.
        if (width <= 0f || text.preferredWidth <= width) return;
        // Trims one character at a time from the end until text plus "..." fits. Example: "abcdef"
        // too wide tries "abcde...", then "abcd...", and stops at the first that fits. If nothing
        // fits, the last try "a..." is left in place.
        for (int len = text.text.Length - 1; len > 0; len--)
        {
            text.text = str.Substring(0, len) + "...";
            if (text.preferredWidth <= width) return;
        }
    }

    public static void DestroyAllChild(this Transform parent)
    {
        if (parent == null)
        {
            return;
        }
        
        // Children are gathered and hidden first, then destroyed. Destroy is deferred to the end
        // of the frame, so the hidden children still count in childCount until then.
        List<Transform> lists = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            lists.Add(child);
            child.gameObject.SetActive(false);
        }

        for (int i = 0; i < lists.Count; i++)
        {
            GameObject.Destroy(lists[i].gameObject);
        }

        lists.Clear();
    }

    /// <summary>
    /// 销毁相关子节点 当场销毁 只在遇到特殊问题的时候使用---- 例如滚动条出现bug
    /// </summary>
    /// <param name="parent"></param>
    public static void DestroyImmediateAllChild(Transform parent)
    {
        if (parent == null)
        {
            return;
        }

        // Collecting first matters here: DestroyImmediate removes a child from the parent at once,
        // so destroying inside the GetChild loop would shift indices and skip children.
        List<Transform> lists = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            lists.Add(child);
            child.gameObject.SetActive(false);
        }

        for (int i = 0; i < lists.Count; i++)
        {
            GameObject.DestroyImmediate(lists[i].gameObject);
        }
        
        lists.Clear();
    }

    /// <summary>
    /// 从某地开始删除
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="index"></param>
    public static void RemoveAtChild(Transform parent, int index)
    {
        if (parent == null)
        {
            return;
        }

        // An index outside 0..childCount-1 makes GetChild throw. Destroy is deferred, so the child
        // is still counted until the frame ends.
        Transform child = parent.GetChild(index);
        GameObject.Destroy(child.gameObject);
    }

    /// <summary>
    /// 增加一个cell
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="parent"></param>
    public static GameObject AddCell(this GameObject cell, Transform parent)
    {
        // The clone is activated, so the template may be kept inactive in the scene.
        GameObject go = GameObject.Instantiate(cell);
        if (go == null)
        {
            return null;
        }

        go.SetActive(true);
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        return go;
    }

    /// <summary>
    /// 增加一个cell transform
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="parent"></param>
    /// <param name="isIns"></param>
    /// <returns></returns>
    public static Transform AddCell(this Transform cell, Transform parent, bool isIns)
    {
        if (null == cell)
        {
            return null;
        }

        GameObject go = cell.gameObject;

        // With isIns false, no copy is made: the cell itself is moved under parent and its local
        // position and scale are reset.
        if (isIns)
        {
            go = GameObject.Instantiate(cell.gameObject);
        }

        go.SetActive(true);
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        return go.transform;
    }

    /// <summary>
    /// 增加一个cell transform
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static Transform AddCell(this Transform cell, Transform parent)
    {
        // Unlike the isIns overload, a null cell is not checked here; cell.gameObject throws
        // first.
        GameObject go = GameObject.Instantiate(cell.gameObject);
        if (go == null)
        {
            return null;
        }

        go.SetActive(true);
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        return go.transform;
    }


    /// <summary>
    /// 增加一个cell 并且可以获取component
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static T AddCell<T>(this GameObject cell, Transform parent) where T : Component
    {
        GameObject go = GameObject.Instantiate(cell);
        if (go == null)
        {
            return null;
        }

        go.SetActive(true);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        // If the clone has no T, one is added, so the result is non-null whenever the clone
        // exists.
        T t = go.GetComponent<T>();
        if (t == null)
        {
            t = go.AddComponent<T>();
        }

        // Passing false keeps the local zero position and unit scale set above as local values
        // under the new parent. The other overloads set local values after SetParent for the same
        // outcome.
        go.transform.SetParent(parent, false);

        return t;
    }

    /// <summary>
    /// 增加一个cell 并且设置坐标
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="parent"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static GameObject AddCell(this GameObject cell, Transform parent, Vector3 pos)
    {
        GameObject go = GameObject.Instantiate(cell);
        if (go == null)
        {
            return null;
        }

        go.SetActive(true);
        go.transform.SetParent(parent);
        go.transform.localPosition = pos;
        go.transform.localScale = Vector3.one;

        return go;
    }

    /// <summary>
    /// 增加多个cell
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="parent"></param>
    /// <param name="count"></param>
    /// <param name="clear"></param>
    public static List<GameObject> AddCells(GameObject cell, Transform parent, int count = 1, bool clear = true)
    {
        List<GameObject> lists = new List<GameObject>();

        // With clear false, the new clones are added after the existing children instead of
        // replacing them.
        if (clear)
        {
            DestroyAllChild(parent);
        }

        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(cell);
            if (go == null)
            {
                continue;
            }

            go.SetActive(true);
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            lists.Add(go);
        }

        return lists;
    }

    /// <summary>
    /// 增加多个cell
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="parent"></param>
    /// <param name="count"></param>
    public static List<T> AddCells<T>(GameObject cell, Transform parent, int count = 1) where T : Component
    {
        List<T> lists = new List<T>();

        // This overload always clears the parent first; there is no clear flag.
        DestroyAllChild(parent);

        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(cell);
            if (go == null)
            {
                continue;
            }

            go.SetActive(true);
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            T t = go.GetComponent<T>();
            if (t == null)
            {
                t = go.AddComponent<T>();
            }

            lists.Add(t);
        }

        return lists;
    }

    /// <summary>
    /// 增加多个cell
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="parent"></param>
    /// <param name="content"></param>
    /// <param name="count"></param>
    /// <param name="row"></param>
    /// <param name="offset"></param>
    public static List<GameObject> AddCells(GameObject cell, Transform parent, RectTransform content, int count = 1, int row = 1, int offset = 0)
    {
        List<GameObject> lists = new List<GameObject>();

        DestroyAllChild(parent);
        // Content is zeroed first and resized below; its width is always set to 0 and only the
        // height follows the cell count.
        content.sizeDelta = Vector2.zero;

        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(cell);
            if (go == null)
            {
                continue;
            }

            go.SetActive(true);
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            lists.Add(go);
        }

        //只获取第一个物体的高度
        float cellHeight = cell.GetComponent<RectTransform>().sizeDelta.y;

        // Row count is count divided by row, rounded up. Example: count 7, row 3 gives
        // (7 + 2) / 3 = 3 rows, so the height is 3 * cellHeight + offset. Count 5, row 3 gives
        // 2 rows. A row of 0 throws on division.
        content.sizeDelta = new Vector2(0, ((count + row - 1) / row) * cellHeight + offset);

        return lists;
    }

    /// <summary>
    /// 克隆物体
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="parent"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static List<GameObject> AddChilds(GameObject cell, Transform parent, int count = 1)
    {
        List<GameObject> lists = new List<GameObject>();

        DestroyAllChild(parent);

        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(cell);
            if (go == null)
            {
                continue;
            }

            go.SetActive(true);
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            lists.Add(go);
        }

        return lists;
    }

    /// <summary>
    /// 增加多个cell count 创建数量
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="parent"></param>
    /// <param name="content"></param>
    public static List<T> AddCells<T>(GameObject cell, Transform parent, RectTransform content, int count = 1, int row = 1, int offset = 0)
    {
        List<T> lists = new List<T>();

        DestroyAllChild(parent);
        content.sizeDelta = Vector2.zero;

        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(cell);
            if (go == null)
            {
                continue;
            }

            go.SetActive(true);
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            // No component is added when a clone lacks T, so a null can enter the list. It still
            // keeps one entry per created clone, in creation order.
            lists.Add(go.GetComponent<T>());
        }

        //只获取第一个物体的高度
        float cellHeight = cell.GetComponent<RectTransform>().sizeDelta.y;

        // Same rounded-up row height as the non-generic overload, taken from the template's
        // height.
        content.sizeDelta = new Vector2(0, ((count + row - 1) / row) * cellHeight + offset);

        return lists;
    }


    /// <summary>
    /// 增加goods物品图标
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="goodsID"></param>
    public static PackItem AddGoodsIcon(Transform parent, int goodsID, TipsSender tipsType = TipsSender.SysGifts, bool closeClick = false, int count = 1)
    {
        // Looks up the goods data by id, then uses the GoodsData overload with no callback, so a
        // click shows the item's tips.
        var goodsData = GlobalMethod.GetDummyGoodsDataMu(goodsID);

        return AddGoodsIcon(parent, goodsData, tipsType, closeClick, null, count);
    }

    /// <summary>
    /// 增加goods物品图标 
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="goodsID"></param>
    /// <param name="callBack"></param>
    public static PackItem AddGoodsIcon(Transform parent, int goodsID, System.Action<PackItem> callBack, int count = 1)
    {
        var goodsData = GlobalMethod.GetDummyGoodsDataMu(goodsID);
        return AddGoodsIcon(parent, goodsData, TipsSender.SysGifts, false, callBack, count);
    }

    /// <summary>
    /// 增加goods物品图标   豆子
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="tipsType"></param>
    /// <param name="callBack"></param>
    ///  <param name="goods"></param>
    public static PackItem AddGoodsIcon(Transform parent, TipsSender tipsType, System.Action<PackItem> callBack, string goods)
    {
        if (!string.IsNullOrEmpty(goods))
        {
            // Expects "id,count", e.g. "1001,5" gives goods 1001 with count 5. Extra fields are
            // ignored; a single field returns null; non-numeric fields make int.Parse throw.
            var item = goods.Split(',');
            if (item.Length >= 2)
            {
                var goodsData = GlobalMethod.GetDummyGoodsDataMu(int.Parse(item[0]));
                return AddGoodsIcon(parent, goodsData, tipsType, false, callBack, int.Parse(item[1]));
            }
        }
        return null;
    }

    /// <summary>
    /// 增加goods物品图标
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="goodsData"></param>
    public static PackItem AddGoodsIcon(Transform parent, GoodsData goodsData, TipsSender tipsType = TipsSender.SysGifts, bool closeClick = false, System.Action<PackItem> callBack = null, int count = 1)
    {

        if (parent == null)
        {
            return null;
        }
        // GlobalMethod.NEW supplies the PackItem; if it returns null, no setup happens and null is
        // returned.
        PackItem goodsIcon = GlobalMethod.NEW<PackItem>();
        if (goodsIcon != null)
        {
            goodsIcon.transform.SetParent(parent);
            goodsIcon.transform.localPosition = Vector3.zero;
            goodsIcon.transform.localScale = Vector3.one;

            goodsIcon.GoodInfo = goodsData;

            // A count of 1 or less shows no number; 5 shows "5".
            goodsIcon.GoodCount = count <= 1 ? string.Empty : count.ToString();

            goodsIcon.tipsSender = tipsType;

            goodsIcon.gameObject.SetActive(true);
            // The added Button makes the icon clickable; ClickItem then shows the tips by default,
            // or calls callBack in place of the tips when one is given.
            goodsIcon.gameObject.AddComponent<Button>();

            goodsIcon.CloseClickEvent(closeClick);

            if (callBack == null)
            {
                goodsIcon.ClickItem += (e) =>
                {
                    goodsIcon.ShowTips();
                };
            }
            else
            {
                goodsIcon.ClickItem += (e) =>
                {
                    callBack(e);
                };
            }

        }
        return goodsIcon;
    }

    /// <summary>
    /// 增加图片
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="assetName"></param>
    /// <param name="iconName"></param>
    /// <param name="bgName"></param>
    public static void AddIcon(Transform parent, string assetName, string iconName, string bgName = "")
    {
        if (parent == null)
        {
            return;
        }
        IconItem icon = GlobalMethod.NEW<IconItem>();
        if (icon != null)
        {
            icon.transform.SetParent(parent);
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = Vector3.one;

            // The icon is only placed here; IconItem.Create fills it in a coroutine on
            // MainGame.currentMainGame, so the images appear after this method returns.
            MainGame.currentMainGame.StartCoroutine(IconItem.Create(icon, parent, assetName, iconName, bgName));
        }
    }

    /// <summary>
    /// 给定GameObject画布上鼠标射线所指的第一个UI对象
    /// </summary>
    /// <param name="canvas"></param>
    /// <returns></returns>
    public static GameObject GetOverUI(GameObject canvas)
    {
        // Raycast用
        GraphicRaycaster gr = canvas.GetComponent<GraphicRaycaster>();  // UI物体上绑定的射线投射器
        // Only the given canvas's GraphicRaycaster is queried, so UI on other canvases is not
        // seen. A canvas without one makes gr null and throws.
        PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);  // 保存鼠标事件相关坐标数据的变量，包括hovered（射线）检测结果
        eventData.position = Input.mousePosition; // 将鼠标点设置为检测点
        List<RaycastResult> results = new List<RaycastResult>();                //用来存储检测结果

        // 射线检测，射线起点为eventData.position
        gr.Raycast(eventData, results);

        // 返回第一个被检测到的UI物体
        if (results.Count > 0)
        {
            return results[0].gameObject;
        }

        return null;
    }

    /// <summary>
    /// 鼠标射线所指的第一个UI对象
    /// </summary>
    /// <returns></returns>
    public static GameObject GetOverUIObj()
    {
        GameObject go = null;
        PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();

        // EventSystem.RaycastAll queries every registered raycaster and sorts the hits, so
        // results[0] is the topmost object under the mouse.
        EventSystem.current.RaycastAll(eventData, results);

        if (results.Count > 0)
        {
            go = results[0].gameObject;
            return go;
        }

        return null;
    }
    #endregion

}
