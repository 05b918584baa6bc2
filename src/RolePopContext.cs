/*
 * Carries the data for opening the RolePop view: the streamed role data to show and which system
 * asked for it, defaulting to CallRolePopSys.None.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

public class RolePopContext : UIFramework.BaseContext { 
    public CallRolePopSys fromSys;
    public TeldeRia.Common.Data.StreamRoleDataToClient streamRoleData;
    public RolePopContext(TeldeRia.Common.Data.StreamRoleDataToClient srd, CallRolePopSys FromSys=CallRolePopSys.None) : base(UIFramework.UIType.RolePop) { 
        streamRoleData = srd;
        fromSys = FromSys;
    }
}
