/// <summary>Tells the engagement window whether it may close now.</summary>
public delegate void EngagedViewEvent(bool canClose);
