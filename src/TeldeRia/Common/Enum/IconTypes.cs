/*
 * Icon kinds with implicit values, from None 0 through Composite 7.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum IconTypes
    {
        None,
        Transform,
        Highlights,
        HitModes,
        RepeatButton,
        BodyShadow,
        ThreeState,
        Composite
    }
}
