/*
 * Opens the shop view, carrying the goods id (default -1) as data.
 */
using UIFramework;

public class AncientBattleShopContext : BaseContext
{
  public AncientBattleShopContext(int shopGoodId = -1)
    : base(UIType.AncientBattleShop)
  {
    this.ViewType.Data = shopGoodId;
  }
}
