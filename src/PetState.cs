/// <summary>
/// The page the pet window opens on.
/// </summary>
public enum PetState
{
    Propety,
    Skill,
    Spring,
    Train,
    Adjust,
    Manual,
}
