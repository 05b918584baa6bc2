/*
 * Recycles a fixed pool of child items under a ScrollRect's content so that a long grid scrolls
 * without one object per entry. InitContent lays the children out row by row and sets the wrap
 * distance to the pool's height. While the scroll has velocity, LateUpdate checks every child
 * against the content offset and moves any that passed the top or bottom edge by that height.
 * Every placement or move recomputes a data index from the new position and hands it to the item's
 * PackItem component and to m_OnInitializeItem, which fills the item.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackItemContentCom : MonoBehaviour
{
    //定义个回掉函数，item被创建出来的时候，外部需要初始化相应的数据
    public delegate void OnInitializeItem(GameObject item, int realIndex);
    /// <summary>
    /// Set by the owner and called after each layout or wrap with the item and its position-derived
    /// index; skipped when null.
    /// </summary>
    public OnInitializeItem m_OnInitializeItem;

    private Transform _itemRoot;
    public ScrollRect m_ScrollView;
    public int m_MinIndex;
    public int m_MaxIndex;
    public float m_fSpacingY;
    public float m_fCellY;

    public int m_ConstraintCount = 1;
    /// <summary>
    /// Number of cell-plus-spacing steps that InitContent subtracts from the content's scrollable
    /// range when it computes downLine.
    /// </summary>
    public float m_IRecuceLength = 1.5f;//一批Item滑动的距离

    /// <summary>
    /// Distance an item jumps when it wraps. InitContent replaces this starting value with the pool
    /// height, so it should run before scrolling begins.
    /// </summary>
    private float _fViewportHigh = 460;//渲染区域高度

    private float downLine;
    private enum ItemState
    {
        ViewPortUp,
        ViewPortStay,
        ViewPortDown,
    }

    private void Awake()
    {
        // m_ScrollView must be assigned before Awake, since every later method reads its children
        // from this content transform.
        _itemRoot = m_ScrollView.content;
    }

    public void InitContent()
    {
        int childCount = _itemRoot.childCount;        //创建出的itemBase的个数
        int allCount = childCount / m_ConstraintCount;       //Item的总个数
        // This is the pool's total height, not the visible area. With 10 children and
        // m_ConstraintCount 2 there are 5 rows, and with m_fCellY 80 and m_fSpacingY 10 the height
        // is 5 * 90 = 450.
        _fViewportHigh = allCount * (m_fCellY + m_fSpacingY);

        // Zeroing y means the layout pass below sees no scroll offset and starts the rows at the
        // top.
        _itemRoot.localPosition = new Vector3(_itemRoot.localPosition.x, 0, _itemRoot.localPosition.z);
        downLine = (m_ScrollView.content.rect.height - m_ScrollView.viewport.rect.height) - m_IRecuceLength * (m_fCellY + m_fSpacingY);
        setItemsPosByContent();
    }

    private void LateUpdate()
    {
        if (m_ScrollView && m_ScrollView.velocity != Vector2.zero)
        {
            updateDrag();
        }
    }


    private void updateDrag()
    {
        if (_itemRoot == null)
        {
            return;
        }
        for (int i = 0; i < _itemRoot.childCount; i++)
        {                                                       //在此处才会去获取渲染item的状态
            RectTransform rectTf = _itemRoot.GetChild(i) as RectTransform;
            ItemState state = getItemState(rectTf);
            setItemPos(rectTf, state);
        }
    }

    //强制拖拽
    private void setImmediateDrag()
    {
        if (_itemRoot == null)
        {
            return;
        }
        for (int i = 0; i < _itemRoot.childCount; i++)
        {
            RectTransform rectTf = _itemRoot.GetChild(i) as RectTransform;
            ItemState state = getItemState(rectTf);
            setItemPos(rectTf, state);
        }

    }

    private bool isInvalid()
    {
        Vector3 localPos = _itemRoot.localPosition;
        if (localPos.y < -1.5F)
        {
            return false;
        }
        if (_itemRoot.localPosition.y > downLine)
        {
            return false;
        }
        return true;
    }

    private ItemState getItemState(RectTransform item)
    {
        if (m_ScrollView == null)
        {
            return ItemState.ViewPortStay;
        }
        ItemState state = ItemState.ViewPortStay;
        float tempY;
        //item的y == surbarcontent.y+itemCon.y
        tempY = item.localPosition.y + m_ScrollView.content.localPosition.y;
        // tempY is the item's offset from the content's top. With m_fCellY 80 and a pool of 450,
        // an item above 40 has left the top and is Up, one below -410 has left the bottom and is
        // Down, and anything in between stays.
        if (tempY > (m_fCellY) / 2)
        {
            state = ItemState.ViewPortUp;
        }
        if (tempY < -_fViewportHigh + (m_fCellY) / 2)
        {
            state = ItemState.ViewPortDown;
        }
        return state;
    }

    private void setItemPos(RectTransform item, ItemState state)
    {
        Vector3 pos = item.localPosition;

        if (state == ItemState.ViewPortStay)
        {
            return;
        }

        if (state == ItemState.ViewPortUp)
        {
            // Moving an Up item down by the pool height, for example from -40 to -490, puts it
            // just below the last row so it shows the next entry.
            pos -= Vector3.up * _fViewportHigh;                //重新设置那些超出边界的Item位置
            item.localPosition = pos;
            int realIndex = getRealIndex(item.localPosition);

            invokeCallBack(item.gameObject, realIndex);
        }
        else if (state == ItemState.ViewPortDown)
        {
            pos += Vector3.up * _fViewportHigh;
            item.localPosition = pos;
            int realIndex = getRealIndex(item.localPosition);

            invokeCallBack(item.gameObject, realIndex);
        }

    }

    //设置item显示的数据（重设替代原处于越界的Item的位置和数据）
    private void setItemsPosByContent()
    {
        //计算能拉动的最大距离
        float moveDis = Mathf.Abs(_itemRoot.localPosition.y);//让Content开始整体滚动的距离localPosition.y
        //计算Item重置的次数
        int resetTimes = (int)(moveDis / (m_fCellY + m_fSpacingY));//得到一个Item被向下滚出窗口并重置Item的次数
        // Child i goes to row i / m_ConstraintCount and column i % m_ConstraintCount, and each
        // position is the center of its cell.
        for (int i = 0; i < _itemRoot.childCount; i++)
        {//透过Content的坐标来重新修改初始位置

            Transform tf = _itemRoot.GetChild(i);
            int line = i / m_ConstraintCount;                  //行
            int row = i % m_ConstraintCount;                   //列

            // Columns also step by m_fSpacingY + m_fCellY, so cells are treated as square;
            // getRealIndex divides x by the same step.
            float xOffset = row * (m_fSpacingY + m_fCellY) + m_fCellY * 0.5F;      //列与列的间隔+Item自身大小的1/2
            float yOffset = ((line + resetTimes) * (m_fSpacingY + m_fCellY) + m_fCellY * 0.5f);//ContentDistance + Item的1/2

            tf.localPosition = new Vector3(xOffset, -yOffset, 0);

            int realIndex = getRealIndex(tf.localPosition);
            invokeCallBack(tf.gameObject, realIndex);
        }
    }
    //计算当前的索引
    private int getRealIndex(Vector3 itemPos)
    {
        // Truncation drops the half-cell centering. With a step of 90, y -310 gives row 3 and x
        // 130 gives column 1, so with two columns the index is 3 * 2 + 1 = 7.
        int line = (int)(Mathf.Abs(itemPos.y) / (m_fCellY + m_fSpacingY));
        int row = (int)(Mathf.Abs(itemPos.x) / (m_fCellY + m_fSpacingY));
        int realIndex = line * m_ConstraintCount + row;
        return realIndex;
    }
    //为每个Item对象设置初始化的数据
    private void invokeCallBack(GameObject obj, int index)
    {
        // Each child must carry a PackItem component; otherwise GetComponent returns null and this
        // assignment throws.
        obj.GetComponent<PackItem>().index = index;
        if (null != m_OnInitializeItem)
        {
            m_OnInitializeItem(obj, index);
        }
    }
}
