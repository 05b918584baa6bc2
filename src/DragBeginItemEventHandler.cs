using UnityEngine.EventSystems;

/// <summary>The start of a drag on a UiItemControl.</summary>
public delegate void DragBeginItemEventHandler(PointerEventData eventData);
