// The page the gold player shop of JiaoYiSuoView opens on.
public enum JinbiPlayerShopOpenType
{
    Buy,
    Sell,
    NoticePage
}
