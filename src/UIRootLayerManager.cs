/*
 * Assigns draw order to the UI children of this object. Awake publishes the instance through a
 * static field. Setting the static bRecal flag makes the next Update call UpdateOrders.
 * UpdateOrders gives each child a canvas sorting order of ten times its sibling index and lowers
 * the z of children that follow modal views. It then publishes the highest active order.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;

public class UIRootLayerManager : MonoBehaviour
{
    public static UIRootLayerManager Instance;

    public static bool bRecal = true;

    public int currentMaxSortingOrder;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (bRecal)
        {
            UpdateOrders();
        }
    }
    public int GetCurrentMaxSortingOrder()
    {
        // The result never drops below 10: active children with a Canvas can only raise it, and
        // other children are ignored.
        int maxSortingOrder = 10;
        int count = transform.childCount;
        for (int uiIndex = 0; uiIndex < count; uiIndex++)
        {
            var uiObj = transform.GetChild(uiIndex).gameObject;
            var canvas = uiObj.GetComponent<Canvas>();
            if (uiObj.activeSelf && canvas != null && maxSortingOrder < canvas.sortingOrder)
            {
                maxSortingOrder = canvas.sortingOrder;
            }
        }
        return maxSortingOrder;
    }


    public void UpdateOrders()
    {
       
        int cur_order = 0;
        int count = transform.childCount;
        for (int uiIndex = 0; uiIndex < count; uiIndex++)
        {
            var z = transform.GetChild(uiIndex).transform.localPosition;
            var cur_uiRect = transform.GetChild(uiIndex);
            if(cur_uiRect == null)
            {
                continue;
            }
            // z is set before the modal check, so a modal view keeps the current depth and only
            // later siblings get the extra -1000. For example, a modal at index 1 leaves later
            // children at z -1000.
            cur_uiRect.transform.localPosition = new Vector3(z.x, z.y, cur_order);
            var baseView = cur_uiRect.GetComponent<BaseView>();
            if(baseView == null)
            {
                continue;
            }
            var type = baseView.UItype;
            if(type != null && type.HasModal)
            {
                cur_order -= 1000;
            }
            var Graphic = transform.GetChild(uiIndex).GetComponent<GraphicRaycaster>();

            if (Graphic == null)
                Graphic  =transform.GetChild(uiIndex).gameObject.AddComponent<GraphicRaycaster>();

            var newCanvas = Graphic.GetComponent<Canvas>();
            newCanvas.overrideSorting = true;
            // Order follows sibling index: the child at index 3 draws at 30, whatever its previous
            // value.
            newCanvas.sortingOrder = uiIndex * 10;
            if (Graphic.gameObject.activeSelf)
            {
                // Later indices overwrite earlier ones, so this ends as the order of the last
                // active child with a BaseView. If none is active, it keeps its previous value.
                currentMaxSortingOrder = uiIndex * 10;
            }
        }

        // Clearing the flag limits recalculation to once per request.
        bRecal = false;

        TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish( TeldeRia.Common.EvnetSystem.LogicEventType.EVE_UIMaxLayer_Change, currentMaxSortingOrder);
    }

}
