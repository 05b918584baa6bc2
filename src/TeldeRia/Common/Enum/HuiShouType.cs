/*
 * Two explicit kinds: Equipment is 0 and Pet is 1.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum HuiShouType
    {
        Equipment=0,
        Pet=1,
    }
}
