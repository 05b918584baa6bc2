// The argument type of a callback declared in TeldeRia.Common (no members are read).
public class GameSpriteObj
{
}
