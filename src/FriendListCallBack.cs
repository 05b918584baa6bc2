using System.Collections.Generic;
using TeldeRia.Common.Data;

/// <summary>Told the new friend list whenever PlayerInfo's friend list is set.</summary>
public delegate void FriendListCallBack(List<FriendData> friendList);
