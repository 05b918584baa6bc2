/*
 * Normal, NumberOnly and NumberWithMessage are 0 to 2, while ConstMaxNumber is 5.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum CountDownWindowTypes
    {
        Normal,
        NumberOnly,
        NumberWithMessage,
        ConstMaxNumber = 5
    }
}
