using System;

namespace TeldeRia.Common
{
    /// <summary>
    /// A map change asked for through a teleport of the scene.
    /// </summary>
    public class MapConversionByTeleportCodeEventArgs : EventArgs
    {
        public GameTeleportObj Teleport;
    }
}
