// How a gathered item was got, as the goods-added message reports it (field 11); 0 is a plain gathering.
public enum CollectType
{
    CaijiFly = 1,
    CaijiSpecial = 2
}
