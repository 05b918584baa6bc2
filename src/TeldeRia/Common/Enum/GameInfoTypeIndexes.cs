/*
 * Info types are 0 to 2, and Max takes 3 implicitly, the count of the members before it.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum GameInfoTypeIndexes
    {
        Normal = 0,
        Error = 1,
        Hot = 2,
        Max
    }
}
