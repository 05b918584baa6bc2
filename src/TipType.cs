// Tip ids under their game names; Game_1Armbandit is the slot machine (LaPa) tip.
public enum TipType
{
    Game_1Armbandit = 3016,
}
