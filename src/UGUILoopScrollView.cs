/*
 * Virtualizes a ScrollRect list: items are grouped into rows of maxLineValue cells, and only
 * enough row objects to fill the viewport plus two spares are kept. Show builds a row template
 * from the cell prefab, clears the content and calls ResetSize, which recycles all rows and
 * creates the first batch. On each scroll OnValueChanged finds the first visible row, moves rows
 * outside the window to a free queue and reuses or creates rows for the gaps. UpdateList then
 * calls the callback for every cell with its 1-based item index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
[RequireComponent(typeof(ScrollRect))]

public class UGUILoopScrollView : MonoBehaviour {

    private List<GameObject> goList;//创建的项
    private Queue<GameObject> freeGoQueue;//隐藏的项
    private Dictionary<GameObject, int> goIndexDic;//每一项对应的下标
    private ScrollRect scrollRect;
    private RectTransform contentRectTra;
    private Vector2 scrollRectSize;
    private Vector2 cellSize;
    private int startIndex;//滑动框内的第一个项的下标
    private int maxCount;//滑动框内最多可显示的项数
    private int createCount;//实际创建的项数
    private const int cacheCount = 2;//缓存项数
    /// <summary>
    /// Cells per row; set it before Show, which divides by it and builds rows of this many cells.
    /// </summary>
    public int maxLineValue = 1;
    private const int invalidStartIndex = -1;
    private int dataCount;//竖着需要显示几排
    private int maxDataCount;//一共需要显示几个道具
    private GameObject prefabGo;
    private Action<GameObject, int> updateCellCB; //更新cell的子物体
    private float cellPadding;
    /// <summary>
    /// The caller's cell prefab, cloned for every cell; prefabGo holds the generated row container.
    /// </summary>
    private GameObject testPrefabGo;

    void Awake()
    {
        LanguagesManager.Instance.SetTextsInChildren(base.transform);
    }

    /// <summary>
    /// 含参显示滑动框
    /// </summary>
    /// <param name="dataCount">总数据项数</param>
    /// <param name="prifabGo">预制体</param>
    /// <param name="updateCellCB">更新数据回调</param>
    /// <param name="cellPadding">每项间距</param>
    public void Show(int dataCount, GameObject prifabGo,Action<GameObject,int> updateCellCB,float cellPadding = 0f)//初始化
    {
        maxDataCount = dataCount; //最多可以有多少道具
        testPrefabGo = prifabGo;
        prifabGo.SetActive(false); //子物体必须先隐藏
        // The row count rounds up: 10 items with 3 per row need 4 rows.
        float n = Mathf.Ceil(dataCount / (float)maxLineValue);
        this.dataCount = (int)n;
        scrollRect = GetComponent<ScrollRect>();
        // An empty row container, as wide as maxLineValue cells and one cell high, becomes the
        // template that CreateItem instantiates.
        GameObject newGameObj = new GameObject();
        newGameObj.gameObject.layer = 5;//这样才能被裁剪掉一部分
        newGameObj.AddComponent<RectTransform>();
        RectTransform tempRect = prifabGo.GetComponent<RectTransform>();
        newGameObj.GetComponent<RectTransform>().sizeDelta = new Vector2(tempRect.sizeDelta.x * maxLineValue, tempRect.sizeDelta.y);
        prefabGo = newGameObj;
        this.updateCellCB = updateCellCB;
        this.cellPadding = cellPadding;
        prefabGo.SetActive(true); //子物体容器显示
        goList = new List<GameObject>();
        freeGoQueue = new Queue<GameObject>();
        goIndexDic = new Dictionary<GameObject, int>();
        contentRectTra = scrollRect.content;
        // Old children are detached before being destroyed, so they leave the content at once,
        // since Destroy takes effect only at the end of the frame.
        for (int i = contentRectTra.transform.childCount - 1; i >= 0; --i)
        {
            GameObject gobj = contentRectTra.transform.GetChild(i).gameObject;

            if (gobj != null)
            {
                gobj.transform.parent = null;
                UnityEngine.Object.Destroy(gobj);
            }
        }
        scrollRectSize = scrollRect.GetComponent<RectTransform>().sizeDelta;
        cellSize = prefabGo.GetComponent<RectTransform>().sizeDelta;
        startIndex = 0;
        maxCount = GetMaxCount();//可以同时容纳几行
        createCount = 0;
        if(scrollRect.horizontal)
        {
            contentRectTra.anchorMin = new Vector2(0, 0);
            contentRectTra.anchorMax = new Vector2(0, 1);
        }
        else
        {
            contentRectTra.anchorMin = new Vector2(0, 1);
            contentRectTra.anchorMax = new Vector2(1, 1);
        }
        // Clearing the listeners first stops repeated Show calls from registering OnValueChanged
        // more than once.
        scrollRect.onValueChanged.RemoveAllListeners();
        scrollRect.onValueChanged.AddListener(OnValueChanged);
        ResetSize(this.dataCount);
    }

    /// <summary>
    /// 重设滑动框内容
    /// </summary>
    /// <param name="dataCount">总数据项数据</param>
    public void ResetSize(int dataCount)
    {
        // The content size comes from the stored row count in this.dataCount, while createCount
        // below uses the parameter.
        contentRectTra.sizeDelta = GetContentSize();
        //重置滑动框
        for (int i = goList.Count - 1; i >= 0; --i)
        {
            GameObject go = goList[i];
            RecoverItem(go); //先把已经拿出去的项恢复然后再创建新的
        }
        // Only rows that fit at once are built: 4 rows with room for 7 creates 4.
        createCount = Mathf.Min(dataCount, maxCount);
        for (int i = 0; i < createCount; ++i)
        {
            CreateItem(i);//创建一遍新的
        }
        // Setting -1 ensures OnValueChanged sees a change at position zero and runs its refresh,
        // which fills every cell through UpdateList.
        startIndex = invalidStartIndex;//负值
        contentRectTra.anchoredPosition = Vector3.zero;
        OnValueChanged(Vector2.zero);
    }

    /// <summary>
    /// 更新滑动框中的所有道具数据
    /// </summary>
    public void UpdateList()
    {
        for (int i = 0; i < goList.Count; i++)
        {
            GameObject go = goList[i];
            int goIndex = goIndexDic[go];
            // Child m of row goIndex shows item goIndex*maxLineValue+m, a 1-based index: with 10
            // items and 3 per row, row 3 maps to 10, 11 and 12, and 11 and 12 are hidden but still
            // passed to the callback.
            for(int m = 1; m <= go.transform.childCount; m++)
            {
                Transform temp = go.transform.GetChild((m-1));
                temp.gameObject.SetActive((goIndex*maxLineValue+m) <= maxDataCount);
                if (temp != null)
                {
                    updateCellCB(temp.gameObject, goIndex*maxLineValue+m);
                }
            }
        }
    }
    /// <summary>
    /// 创建格子item
    /// </summary>
    void CreateItem(int index)
    {
        GameObject go;
        // A reused row only gets its new index here; its cells are refreshed later by UpdateList
        // in OnValueChanged.
        if (freeGoQueue.Count > 0) //隐藏的项数 ： 队列中隐藏的物体
        {
            go = freeGoQueue.Dequeue();
            goIndexDic[go] = index;
            go.SetActive(true);
        }
        else
        {
            go = GameObject.Instantiate(prefabGo);
            goIndexDic.Add(go, index);
            go.transform.SetParent(contentRectTra.transform);
            RectTransform tempRect = go.GetComponent<RectTransform>();
            tempRect.pivot = new Vector2(0,1);
            tempRect.anchorMin = new Vector2(0, 1);
            tempRect.anchorMax = new Vector2(0, 1);
            // A new row gets maxLineValue cells laid out left to right, each shifted by one cell
            // width.
            for (int a = 1; a <= maxLineValue;a++)
            {
                GameObject cellGo = GameObject.Instantiate(testPrefabGo);
                cellGo.transform.SetParent(go.transform);
                RectTransform cellRect = cellGo.GetComponent<RectTransform>();
                cellRect.pivot = new Vector2(0, 1);
                cellRect.anchorMin = new Vector2(0, 1);
                cellRect.anchorMax = new Vector2(0, 1);
                cellGo.SetActive(true);
                cellGo.transform.localPosition = new Vector3((a - 1) * cellRect.sizeDelta.x, 0, 0); 
            }
            for (int m = 1; m <= go.transform.childCount; m++)
            {
                Transform temp = go.transform.GetChild((m -1));
                temp.gameObject.SetActive((index * maxLineValue + m) <= maxDataCount);
                if (temp != null)
                {
                    updateCellCB(temp.gameObject, index * maxLineValue + m);
                }
            }
        }
        goList.Add(go);
        // The position is set on every call because a reused row may have held another index.
        go.transform.localPosition = GetPosition(index);
        go.transform.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// 回收go
    /// </summary>
    void RecoverItem(GameObject go)
    {
        go.SetActive(false);
        goList.Remove(go);
        freeGoQueue.Enqueue(go);
        // -1 marks the row as unassigned until CreateItem gives it an index.
        goIndexDic[go] = -1;
    }

    /// <summary>
    /// 滑动值改变
    /// </summary>
    void OnValueChanged(Vector2 vec)
    {
        int _startIndex = GetStartIndex();//根据当前左下角的道具计算出滑动框中的第一个道具的下标
        // A negative start row, such as from pulling past the first row, is ignored, and nothing
        // happens while the first visible row is unchanged.
        if (startIndex != _startIndex && _startIndex > invalidStartIndex)
        {
            startIndex = _startIndex;
            for (int i = goList.Count - 1; i >= 0; --i)
            {
                GameObject go = goList[i];
                int index = goIndexDic[go];
                // Only rows in [startIndex, startIndex+createCount-1] are kept: start 2 with
                // createCount 7 keeps rows 2 to 8.
                if (index < startIndex || index > startIndex + createCount - 1)
                {
                    RecoverItem(go);//待会会一次性创建新的列表出来
                }
            }
            
            for (int i = startIndex; i < startIndex + createCount; ++i)
            {
                // Stops at the last data row, so scrolling near the end creates no rows past the
                // data.
                if(i >= dataCount)//竖方向dataCount为需要显示的行数
                {
                    break;
                }
                bool exist = false;
                for (int j = 0; j < goList.Count; ++j)
                {
                    GameObject go = goList[j];
                    int index = goIndexDic[go];
                    if (index == i)
                    {
                        exist = true;
                        break;
                    }
                }
                if (exist)
                {
                    continue;
                }
                CreateItem(i);
            }

            UpdateList();
        }

    }
    /// <summary>
    /// 获取最大可创建的项数
    /// </summary>
    int GetMaxCount() //获取内容框可以同时最多容纳几行
    {
        if(scrollRect.horizontal)
        {
            // This is the number of rows that fit in the viewport, rounded up, plus cacheCount
            // spares: height 500, cell 100 and padding 10 give ceil(4.55) + 2 = 7.
            return Mathf.CeilToInt(scrollRectSize.x / (cellSize.x + cellPadding)) + cacheCount;
        }
        return Mathf.CeilToInt(scrollRectSize.y / (cellSize.y + cellPadding)) + cacheCount;//找到整数
    }

    int GetStartIndex()
    {
        if (scrollRect.horizontal)
        {
            Vector2 vec = contentRectTra.anchoredPosition ;
            // Content moves to negative x as it scrolls right, hence the negation; vertical
            // content moves to positive y instead.
            return Mathf.FloorToInt((-vec.x) / (cellSize.x + cellPadding));
        }
        return Mathf.FloorToInt(contentRectTra.anchoredPosition.y / (cellSize.y + cellPadding));
    }

    //获取下标所在位置
    Vector3 GetPosition(int index)
    {
        if (scrollRect.horizontal)
        {
            return new Vector3(index * (cellSize.x + cellPadding), 0, 0);
        }
        // Rows stack downward from a top-left pivot, so y is negative: index 2 with cell 100 and
        // padding 10 sits at -220.
        return new Vector3(0, index * -(cellSize.y + cellPadding));
    }
    //获取滑动框的实际大小
    Vector2 GetContentSize()
    {
        if (scrollRect.horizontal)
        {
            // n rows take n cells and n-1 gaps: 4 rows of 100 with padding 10 give 430.
            return new Vector2(cellSize.x * dataCount + cellPadding * (dataCount - 1), contentRectTra.sizeDelta.y);
        }
        return new Vector2(contentRectTra.sizeDelta.x, cellSize.y * dataCount + cellPadding * (dataCount - 1));
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
