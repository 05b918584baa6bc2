/*
 * Colors start at 1 with White, and Max is 6, one past Gold.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum GoodsColor
    {
        White = 1,
        Green = 2,
        Blue = 3,
        Purple = 4,
        Gold = 5,
        Max = 6
    }
}
