/*
 * Keeps this object's own Canvas drawn above the nearest Canvas found from its parent upward. Its
 * sortingOrder is set to the parent's order plus m_OverrideOrder plus 2, or plus 2 alone when
 * m_OverrideOrder is not positive. It adds a GraphicRaycaster if none exists, so the nested canvas
 * still takes pointer input. The order is recomputed on enable and when EVE_UIMaxLayer_Change
 * arrives. Update applies it, with overrideSorting on, once after each reset of setOrder.
 */
using UnityEngine;
using UnityEngine.UI;

//遮罩特效 层级排序类；参考 UICoverMainSkillEffectOrder

public class UICoverEffectOrder : MonoBehaviour
{
    //自身Canvas的 排序覆盖值， -1 意味着反向排序和父级一样
    public int m_OverrideOrder = -1;

    Canvas parentCanvas = null;
    Canvas selfCanvas = null;
    bool setOrder = false;
    Transform lastParent = null;

    /// <summary>
    /// Reads 0 until a Canvas has been found on this object.
    /// </summary>
    public int SortingOrder
    {
        get
        {
            if(selfCanvas != null)
            {
                return selfCanvas.sortingOrder;
            }
            return 0;
        }
    }

    void Awake()
    {
        MonoEventManager.Subscribe(gameObject, TeldeRia.Common.EvnetSystem.LogicEventType.EVE_UIMaxLayer_Change, UIMaxLayer_Change);

    }

    void OnEnable()
    {
        setOrder = false;

        if (transform.parent != null)
        {
            // The search starts from the parent, so this object's own Canvas is skipped.
            parentCanvas = transform.parent.GetComponentInParent<Canvas>();
        }

        GraphicRaycaster raycaster = GetComponent<GraphicRaycaster>();
        if (raycaster == null)
        {
            raycaster = gameObject.AddComponent<GraphicRaycaster>();
        }
        selfCanvas = GetComponent<Canvas>();
        // Only positive offsets are written here. The order takes effect once Update turns
        // overrideSorting on.
        if (selfCanvas != null && parentCanvas != null && m_OverrideOrder > 0)
        {
            // For example, a parent at 10 with m_OverrideOrder 3 gives 15.
            selfCanvas.sortingOrder = parentCanvas.sortingOrder + m_OverrideOrder + 2;
        }
    }
    void UIMaxLayer_Change(TeldeRia.Common.EvnetSystem.LogicEventType e, object[] t)
    {
        if (e == TeldeRia.Common.EvnetSystem.LogicEventType.EVE_UIMaxLayer_Change)
        {
            // Clearing setOrder makes the next Update write the order again.
            if (gameObject.activeSelf)
            {
                setOrder = false;
            }

            if (transform.parent != null)
            {
                parentCanvas = transform.parent.GetComponentInParent<Canvas>();
            }

            GraphicRaycaster raycaster = GetComponent<GraphicRaycaster>();
            if (raycaster == null)
            {
                raycaster = gameObject.AddComponent<GraphicRaycaster>();
            }
            selfCanvas = GetComponent<Canvas>();
            if (m_OverrideOrder > 0 && selfCanvas != null && parentCanvas != null)
            {
                selfCanvas.sortingOrder = parentCanvas.sortingOrder + m_OverrideOrder + 2;
            }
        }
    }
    void Update()
    {
        // Re-reads the parent canvas after reparenting. setOrder is not cleared here, so the order
        // is only recomputed on the next enable or event.
        if (transform.parent != null && transform.parent != lastParent)
        {
            parentCanvas = transform.parent.GetComponentInParent<Canvas>();
            lastParent = transform.parent;
        }
        if (parentCanvas == null || selfCanvas == null)
        {
            return;
        }
        if (!setOrder && m_OverrideOrder > 0)
        {
            selfCanvas.overrideSorting = true;
            selfCanvas.sortingOrder = parentCanvas.sortingOrder + m_OverrideOrder + 2;
            setOrder = true;
        }
        else if (!setOrder)
        {
            selfCanvas.overrideSorting = true;
            selfCanvas.sortingOrder = parentCanvas.sortingOrder + 2;
            setOrder = true;
        }
    }
}
