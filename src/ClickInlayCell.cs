/// <summary>Told which gem cell of the inlay page was clicked.</summary>
public delegate void ClickInlayCell(SmithyView_GemCell cell);
