/// <summary>
/// Failure codes of the goods-change reply.
/// </summary>
public enum RetCodeDefines
{
    Error = -1,
    PackerFull = -2,
    WardrobeError = -3,
}
