// Goods operation results beside RetCodeDefines (-1 to -3): putting on an equipment failed.
public enum GoodsStateType
{
    PutBagFail = -4
}
