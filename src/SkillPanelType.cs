// The panels of the pet skill page (PetSkillMainManager).
public enum SkillPanelType
{
    None,
    MainPanel,
    StadySkill
}
