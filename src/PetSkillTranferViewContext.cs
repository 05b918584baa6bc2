using UIFramework;

/// <summary>
/// Opens PetSkillTranferView; SkillBook is the book the transfer uses, null when none was chosen.
/// </summary>
public class PetSkillTranferViewContext : BaseContext
{
    public GoodNode SkillBook;

    public PetSkillTranferViewContext() : base(UIType.PetSkillTranferView)
    {
    }
}
