// Where a goods item lies (GoodsData.Site); 0 is the bag.
public enum PlayerDataEnum
{
    ST_BAG = 0
}
