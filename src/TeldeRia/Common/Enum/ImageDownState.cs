/*
 * Image states with explicit values, from DOWN_WAITING 0 to DOWN_DONE 2.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum ImageDownState
    {
        DOWN_WAITING = 0,
        DOWN_DOING = 1,
        DOWN_DONE = 2
    }
}
