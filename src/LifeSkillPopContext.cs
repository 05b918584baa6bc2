using UIFramework;

/// <summary>
/// Opens LifeSkillPopView with the life skill chosen on the skill view's life page.
/// </summary>
public class LifeSkillPopContext : BaseContext
{
    public LifeSkillPopContext(LifeSkillPopData data) : base(UIType.LifeSkillPopView)
    {
        ViewType.Data = data;
    }
}
