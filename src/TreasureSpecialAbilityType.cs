// Excellence effect ids of special equipment traits; 54 is the no-drill trait, which blocks punching holes.
public enum TreasureSpecialAbilityType
{
    NODRILLABILITY = 54
}
