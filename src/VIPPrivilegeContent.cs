/*
 * Context that opens the VIPPrivilegeView UI type through BaseContext.
 */
using TeldeRia.Common.Data;
using UIFramework;
using UnityEngine;

public class VIPPrivilegeContent : BaseContext
{
    public VIPPrivilegeContent() : base(UIType.VIPPrivilegeView)
    {
        
    }
}
