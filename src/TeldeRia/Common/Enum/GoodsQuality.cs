/*
 * Qualities run from White 0 to Gold 5, and Max is 6; FlashPurple at 4 has no match in GoodsColor.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum GoodsQuality
    {
        White = 0,
        Green = 1,
        Blue = 2,
        Purple = 3,
        FlashPurple = 4,
        Gold = 5,
        Max = 6
    }
}
