using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Dropdown that also tells when it is clicked open (onClickEvt) and when it is selected again,
/// as it is once an option has been picked and the list closes (onSelectEvt).
/// </summary>
public class DropDownC : Dropdown, IPointerClickHandler, ISelectHandler
{
    public event Action onClickEvt;
    public event Action onSelectEvt;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClickEvt != null)
        {
            onClickEvt();
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (onSelectEvt != null)
        {
            onSelectEvt();
        }
    }
}
