/*
 * Context that opens ServerListView; it carries no data.
 */
using UIFramework;
using UnityEngine;

public class ServerListContent : BaseContext {

    public ServerListContent() : base(UIType.ServerListView)
    {
        
    }
}
