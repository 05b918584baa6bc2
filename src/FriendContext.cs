/*
 * Opens the FriendView UI, handing it an optional parameter object through ViewType.Data.
 */
using UnityEngine;
using UIFramework;
using TeldeRia.Common.Data;

public class FriendContext : BaseContext
{
    public FriendContext(FriendView.Par par=null):base(UIType.FriendView)
        {
        ViewType.Data = par;
    }
}
