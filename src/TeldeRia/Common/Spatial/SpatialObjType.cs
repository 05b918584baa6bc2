namespace TeldeRia.Common.Spatial
{
    // The kind of a spatial object (ISpaceObject.GetObjType); no kind is named yet.
    public enum SpatialObjType
    {
    }
}
