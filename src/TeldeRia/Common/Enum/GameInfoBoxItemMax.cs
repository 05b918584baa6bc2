/*
 * Its one member, Max, holds the limit 100 as an enum value.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum GameInfoBoxItemMax
    {
        Max = 100
    }
}
