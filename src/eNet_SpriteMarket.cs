// Server replies of the diamond market that DiamondTradeUI listens for: the goods list (read as DiamondMarketSaveClientData) and the result of a purchase.
public enum eNet_SpriteMarket
{
    KNetCode_ResSpriteMarketGoodsListForDiamondsTrade = GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYSAVE,
    KNetCode_ResSpriteDiamondsTradeBuyGoods = TCPServerCmds.CMD_SPR_PURCHASE_DIAMONDMARKET
}
