/// <summary>
/// The death (dissolve) effect of a character, one per occupation (0 Fire, 1 Ice, 2 Air, 3 Light); the dissolve
/// table stores it as its number.
/// </summary>
public enum DissolutionEffectType
{
    None,
    Fire,
    Ice,
    Air,
    Light
}
