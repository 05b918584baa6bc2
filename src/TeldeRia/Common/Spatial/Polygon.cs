using ScriptRuntime;
using System.Collections.Generic;

namespace TeldeRia.Common.Spatial
{
    /// <summary>
    /// A collision polygon in the X/Z plane: its corners relative to its centre and in the world
    /// (the same until the shape is placed).
    /// </summary>
    public abstract class Polygon : Shape
    {
        protected List<Vector3> relation_vertex_;
        protected List<Vector3> world_vertex_;

        public abstract PolygonType GetPolygonType();

        protected void AddVertex(float x, float z)
        {
            relation_vertex_.Add(new Vector3(x, 0f, z));
            world_vertex_.Add(new Vector3(x, 0f, z));
        }
    }
}
