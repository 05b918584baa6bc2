/*
 * Two magic types with implicit values: Normal is 0 and Flying is 1.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum MagicTypes
    {
        Normal,
        Flying,
    }
}
