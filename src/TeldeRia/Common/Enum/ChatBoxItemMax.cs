/*
 * Two limits kept as enum values: Max is 20 and MiniModeMax is 3.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum ChatBoxItemMax
    {
        Max = 20,
        MiniModeMax = 3
    }
}
