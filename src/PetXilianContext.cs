/// <summary>
/// Context that opens the PetXiLianView UI type through its base class.
/// </summary>
public class PetXilianContext : UIFramework.BaseContext
{
    public PetXilianContext()
        : base(UIFramework.UIType.PetXiLianView)
    { }
}
