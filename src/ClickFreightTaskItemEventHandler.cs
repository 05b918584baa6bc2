/// <summary>A click or stock change on a FreightTaskItem, which passes itself.</summary>
public delegate void ClickFreightTaskItemEventHandler(FreightTaskItem item);
