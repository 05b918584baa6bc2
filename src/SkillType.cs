// The kinds of a role skill (SkillModel.SkillType, the SkillType of a skill row).
public static class SkillType
{
    public const int MAIN = 0;
    public const int SUB = 1;
    public const int RUNE = 2;
}
