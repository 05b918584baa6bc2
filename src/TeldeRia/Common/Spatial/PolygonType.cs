namespace TeldeRia.Common.Spatial
{
    // The kinds of collision polygon (Polygon.GetPolygonType).
    public enum PolygonType
    {
        kPolygonRect
    }
}
