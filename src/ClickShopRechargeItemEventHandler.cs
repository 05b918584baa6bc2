/// <summary>A click on a ShopRechargeBodyItem, which passes itself.</summary>
public delegate void ClickShopRechargeItemEventHandler(ShopRechargeBodyItem item);
