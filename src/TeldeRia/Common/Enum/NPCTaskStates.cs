/*
 * NPC task states with explicit values, from NONE 0 through OKTASK 3.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum NPCTaskStates
    {
        NONE = 0,
        NEWTASK = 1,
        DOINGTASK = 2,
        OKTASK = 3
    }
}
