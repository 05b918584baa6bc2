/// <summary>A click on a UiItemControl, which passes itself.</summary>
public delegate void ClickUiItemEventHandler(UiItemControl item);
