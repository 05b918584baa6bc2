/*
 * Email filters: ReadEmail is -1 and UnReadEmail -2, while SystemEmail, PrivateEmal and AllEmail
 * are 0, 1 and 2.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum EmailTypes
    {
        ReadEmail = -1,
        UnReadEmail = -2,
        AllEmail = 2,
        SystemEmail = 0,
        PrivateEmal = 1
    }
}
