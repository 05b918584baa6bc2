/*
 * Context object that opens the recharge shop view, passing the open type as view data along with
 * an optional tab ID and item ID.
 */
using UnityEngine;

public class ShopRechargeContext : UIFramework.BaseContext
{
    public int OnlyID = 0;
    /// <summary>
    /// This stays -1 unless the three-argument constructor runs.
    /// </summary>
    public int TabeID = -1;
    public ShopRechargeContext(object openType) : base(UIFramework.UIType.ShopRechargeView)
    {
        this.ViewType.Data = openType;
    }

    public ShopRechargeContext(object openType,int onlyID = 0) : base(UIFramework.UIType.ShopRechargeView)
    {
        this.ViewType.Data = openType;
        this.OnlyID = onlyID;
    }

    public ShopRechargeContext(object openType, int tabeID=0,int onlyID = 0) : base(UIFramework.UIType.ShopRechargeView)
    {
        this.ViewType.Data = openType;
        this.TabeID = tabeID;
        this.OnlyID = onlyID;
    }
}
