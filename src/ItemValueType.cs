// Fake: a good that is not valuable and may be recycled freely.
public enum ItemValueType
{
    Fake = 0,
    Valuable,
}
