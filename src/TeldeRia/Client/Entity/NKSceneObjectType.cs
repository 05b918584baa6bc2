namespace TeldeRia.Client.Entity
{
    /// <summary>
    /// The kind of scene object a target indicator points at.
    /// </summary>
    public enum NKSceneObjectType
    {
        Role = 1,
    }
}
