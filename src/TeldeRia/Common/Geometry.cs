using System;

namespace TeldeRia.Common
{
    /// <summary>
    /// Distances and directions on the game's logic vectors.
    /// </summary>
    public static class Geometry
    {
        public static float Distance(ScriptRuntime.Vector3 a, ScriptRuntime.Vector3 b)
        {
            float dx = a.X - b.X;
            float dy = a.Y - b.Y;
            float dz = a.Z - b.Z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// The facing (radians about the up axis, 0 along +z, in [0, 2π)) from one ground point
        /// (x, z) to another.
        /// </summary>
        public static float GetYAngle(ScriptRuntime.Vector2 from, ScriptRuntime.Vector2 to)
        {
            float angle = (float)Math.Atan2(to.X - from.X, to.Y - from.Y);
            return angle < 0 ? angle + 2 * (float)Math.PI : angle;
        }
    }
}
