// Where a goods item lies (GoodsData.Site); the closet (wardrobe) is 7000.
public enum GoodsSiteTypes
{
    CLOTHESCAT = 7000
}
