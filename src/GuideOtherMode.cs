/// <summary>
/// A guide step's UseOther value: NONE is a normal step the click mask advances; any other value
/// is a step that ends by its own means.
/// </summary>
public enum GuideOtherMode
{
    NONE = 0
}
