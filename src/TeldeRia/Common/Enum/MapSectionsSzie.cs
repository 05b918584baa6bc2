/*
 * Map section grid sizes: XNum and YNum are 5 each, and TotalNumer is 5 * 5 = 25.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum MapSectionsSzie
    {
        TotalNumer = 5 * 5,

        XNum = 5,

        YNum = 5
    }
}
