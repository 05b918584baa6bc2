/*
 * Opens the guild building upgrade view with the given BuildLevelup row as data.
 */
using UIFramework;

/// <summary>
/// 公会建筑升级界面
/// </summary>
public class GuildBuildingUpdateContext : BaseContext
{
    public GuildBuildingUpdateContext(BuildLevelup info) : base(UIType.GuildBuildingUpdate)
    {
        ViewType.Data = info;
    }
}
