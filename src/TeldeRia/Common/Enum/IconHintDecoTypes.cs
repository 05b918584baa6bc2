/*
 * Icon hint decorations with None at -1; ArrowDown to ArrowLeft are 0 to 3, and the other members
 * take 4 to 10 implicitly.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum IconHintDecoTypes
    {
        None = -1,
        ArrowDown,
        ArrowUp,
        ArrowRight,
        ArrowLeft,
        OnLineGiftIcon,
        TaskIcon,
        WuxueIcon_11,
        WuxueIcon_12,
        HuodongKaiqi,
        HuodongIcon,
        ManzuTiaojianIcon
    }
}
