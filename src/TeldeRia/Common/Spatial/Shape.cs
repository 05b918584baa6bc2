using System;

namespace TeldeRia.Common.Spatial
{
    // The collision shape of a spatial object (ISpaceObject.GetCollideShape).
    public abstract class Shape : ICloneable
    {
        public abstract object Clone();
    }
}
