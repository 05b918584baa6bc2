/// <summary>Tells the engagement window the friendship value of the role searched by name (-1: no such role).</summary>
public delegate void SearchFriendEvent(int friendValue);
