/*
 * Its one member, MaxLingLiVal, holds 30000 as an enum value.
 */
namespace TeldeRia.Common.Enum
{
    public enum LingLiConsts
    {
        MaxLingLiVal=30000
    }
}
