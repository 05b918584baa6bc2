// The purchase limit period of a discount pack (its Type).
public enum PackgeType
{
    None,
    Day,
    Week,
    Month
}
