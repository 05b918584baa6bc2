/*
 * Opens the FriendandEmailView UI type through the base context.
 */
using UnityEngine;
using TeldeRia.Network.EventSystem;
using TeldeRia.Common.Data;
using UIFramework;
public class FriendandEmailContext : BaseContext
{
    public FriendandEmailContext(): base(UIType.FriendandEmailView)
    {
        
    }
}
