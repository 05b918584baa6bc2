// Mall first tabs (MallNode.FirstTabID); hot sales, 1, are priced in diamonds.
public enum RechardType
{
    HotSell = 1
}
