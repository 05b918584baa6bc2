// The value kinds the pack compares with: Fake is an ordinary good (GoodsValue.none).
public static class ItemValueType
{
    public const GoodsValue Fake = GoodsValue.none;
}
