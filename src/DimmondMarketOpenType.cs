// The page the diamond market of JiaoYiSuoView opens on.
public enum DimmondMarketOpenType
{
    Buy,
    Sell
}
