/*
 * Forwards EventSystem click and drag events to optional delegates and skips any that are null.
 * Click passes this component, begin and drag pass the event data, and end passes nothing.
 */
using UnityEngine.EventSystems;

using UnityEngine.UI;
using UnityEngine;

public class UiItemControl : MonoBehaviour , IEndDragHandler ,IPointerClickHandler , IDragHandler, IBeginDragHandler
{
    

   
    public ClickUiItemEventHandler ClickUiItem;
    public DragEndItemEventHandler ItemDragEnd;
    public DragBeginItemEventHandler ItemDragBegin; 
    public DragtemEventHandler ItemDrag;

   

    public void OnEndDrag(PointerEventData eventData)
    {
        if (ItemDragEnd!=null)
        {
            ItemDragEnd();
        }
    }
   


    public void OnPointerClick(PointerEventData eventData)
    {
        if (ClickUiItem!=null)
        {
            ClickUiItem(this);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (ItemDrag!=null)
        {
            ItemDrag(eventData);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (ItemDragBegin != null)
        {
            ItemDragBegin(eventData);
        }
    }
}
