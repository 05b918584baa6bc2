/*
 * Two price kinds: Normal is 0 and HalfPrice is 1.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum GoodsPriceTypes
    {
        Normal,
        HalfPrice
    }
}
