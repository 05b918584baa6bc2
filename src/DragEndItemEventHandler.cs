/// <summary>The end of a drag on a UiItemControl.</summary>
public delegate void DragEndItemEventHandler();
