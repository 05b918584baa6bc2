/// <summary>What LifeSkillPopView opens with: the life skill (0: none, the view closes) and whether its button shows greyed.</summary>
public class LifeSkillPopData
{
    public int lifeSkillID;
    public bool btnGray;
}
