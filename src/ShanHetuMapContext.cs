/*
 * Creates the map view's context, storing the given open data on ViewType.Data.
 */
using UIFramework;

/// <summary>
/// 山河图地图上下文管理类
/// </summary>
public class ShanHetuMapContext : BaseContext
{
    public ShanHetuMapContext(ShanHetuClientData openData) : base(UIType.ShanHetuMapView)
    {
        ViewType.Data = openData;
    }
}
