/*
 * Six modal kinds with implicit values, from None at 0 through TranslucentGUI at 5.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum ChildWindowModalType
    {
        None,
        BlackBak,
        TransBak,
        Translucent,
        Translucent2,
        TranslucentGUI
    }
}
