/*
 * Sets the sortingOrder of every Renderer under this object one above the nearest Canvas found
 * from its parent upward. The Renderer list and the parent canvas are gathered on enable and
 * whenever EVE_UIMaxLayer_Change or EVE_UIEffectOrderRefresh arrives. Update writes the order once
 * after each such refresh.
 */
using UnityEngine;
using System.Collections.Generic;
//设置Effet顺序；比自身父级高+1
public class UIEffectOrder : MonoBehaviour
{

    Canvas parentCanvas = null;
    bool setOrder = false;
    Transform lastParent = null;


    void Awake()
    {
        MonoEventManager.Subscribe(gameObject, TeldeRia.Common.EvnetSystem.LogicEventType.EVE_UIMaxLayer_Change, UIMaxLayer_Change);
        MonoEventManager.Subscribe(gameObject, TeldeRia.Common.EvnetSystem.LogicEventType.EVE_UIEffectOrderRefresh, UIMaxLayer_Change);
    }

    void OnEnable()
    {
        setOrder = false;
        if (transform.parent != null)
        {
            parentCanvas = transform.parent.GetComponentInParent<Canvas>();

        }
        // GetComponentsInChildren leaves out inactive children by default. Renderers activated
        // later keep their own order until Refresh runs.
        renders = GetComponentsInChildren<Renderer>().ToDynList();
    }
    void UIMaxLayer_Change(TeldeRia.Common.EvnetSystem.LogicEventType e, object[] t)
    {
        if (e == TeldeRia.Common.EvnetSystem.LogicEventType.EVE_UIMaxLayer_Change 
            ||
            e == TeldeRia.Common.EvnetSystem.LogicEventType.EVE_UIEffectOrderRefresh)
        {
            // Events for inactive objects are skipped. OnEnable does the same work when the object
            // is activated.
            if (gameObject.activeSelf)
            {
                Refresh();
            }
        }
    }
    /// <summary>
    /// Public so callers can re-sort after adding children, without raising an event.
    /// </summary>
    public void Refresh()
    {
        setOrder= false;
        if (transform.parent != null)
        {
            parentCanvas = transform.parent.GetComponentInParent<Canvas>();
        }
        renders = GetComponentsInChildren<Renderer>().ToDynList();
    }
    /// <summary>
    /// Empty until OnEnable fills it, so an Update before that writes nothing.
    /// </summary>
    List<Renderer> renders = new List<Renderer>();
    void Update()
    {
        //层级问题，效果在UI之下
        if (transform.parent != null && transform.parent != lastParent)
        {
            parentCanvas = transform.parent.GetComponentInParent<Canvas>();
            lastParent = transform.parent;
        }
        if (parentCanvas == null)
        {
            return;
        }
        if (!setOrder)
        {
            for (int i = 0; i < renders.Count; ++i)
            {
                // Renderers destroyed since the snapshot compare equal to null and are skipped.
                if (renders[i]!=null)
                {
                    // For example, a parent canvas at 12 gives 13.
                    renders[i].sortingOrder = parentCanvas.sortingOrder + 1;
                }
            }

            // Written once. Later changes to the parent canvas order are not followed until
            // Refresh runs or the object is enabled again.
            setOrder = true;
        }
    }
}
