/*
 * Builds the context for the PaiHangBang view, passing any supplied data (null by default) as its
 * view data.
 */
using UnityEngine;
using UIFramework;


public class PaiHangBangContext : BaseContext
{
    public PaiHangBangContext(object data = null) : base(UIType.PaiHangBangView)
    {
        ViewType.Data = data;
    }
}
