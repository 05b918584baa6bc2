/// <summary>
/// Seven colours: White is 0 and the rest follow in order, ending with Purple at 6.
/// </summary>
public enum NameColor
{
    White = 0,
    Red,
    Gray,
    Green,
    DarkGreen,
    Blue,
    Purple,
}
