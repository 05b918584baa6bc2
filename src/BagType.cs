// The currencies of the coin bar, as PlayerInfo.RefreshCoin numbers them (1 to 7).
public enum BagType
{
    TokenHonour = 7
}
