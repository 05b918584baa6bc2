using UnityEngine.EventSystems;

/// <summary>Each drag step on a UiItemControl.</summary>
public delegate void DragtemEventHandler(PointerEventData eventData);
