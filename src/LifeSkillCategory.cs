/// <summary>
/// The life-skill groups; a value is the id of its big-category row in the life-skill table.
/// </summary>
public enum LifeSkillCategory
{
    None = 0,
    Gather = 1,
    Fishing = 2,
    Medicine = 3,
    Cooking = 4
}
