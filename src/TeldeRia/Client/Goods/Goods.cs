using TeldeRia.Common.Data;

namespace TeldeRia.Client.Goods
{
    /// <summary>Uses a goods on a target: the tracking and hunting items name the player they are used on.</summary>
    public class Goods
    {
        public static readonly Goods Instance = new Goods();

        /// <summary>Sends one use of the goods when it may be used now (hinting why not otherwise); true when sent.</summary>
        public bool ToUseGoods(GoodsData good, int targetID = 0, string targetName = "")
        {
            if (!GlobalMethod.CanUseGoods(good, true, true))
            {
                return false;
            }
            GameNetworkManager.SpriteUseGoods(good.Id, good.GoodsID, 1, targetID, targetName);
            return true;
        }
    }
}
