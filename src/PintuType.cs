/// <summary>
/// The columns of the jigsaw table that GetPintuValueById reads.
/// </summary>
public enum PintuType
{
    Pictuer,
    Piece,
    Start_Pos,
    End_Pos,
    Finish,
    Fly,
    EffectName,
    Pintumusic
}
