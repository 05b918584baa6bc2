/*
 * Pet commands with implicit values: None is 0, Show 1, Hide 2 and Rename 3.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum PetCmds
    {
        None,
        Show,
        Hide,
        Rename
    }
}
