/*
 * GPU families are 0 to 3, Unknown is -1, and Max at 4 equals the family count.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum MobileGPUs
    {
        Unknown = -1,
        PowerVR = 0,
        Adreno = 1,
        Tegra = 2,
        Mali = 3,
        Max = 4
    }
}
