/// <summary>A click on a PackItem cell, which passes itself.</summary>
public delegate void ClickPackItemEventHandler(PackItem item);
