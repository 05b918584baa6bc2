/*
 * Collection modes with explicit values: None is -1, ByLife 0 and ByTime 1.
 */
namespace TeldeRia.Common.Enum
{
    public enum CollectTypes
    {
        None = -1,
        ByLife = 0,
        ByTime = 1
    }
}
