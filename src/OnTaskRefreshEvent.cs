/// <summary>Raised by the main UI's task box when its task list was refreshed.</summary>
public delegate void OnTaskRefreshEvent();
