// An equipment's base properties; the values up to MagicDodge are the baseProperty keys, Attack and MAttack only name a min-max pair.
public enum ExtPropIndexesBaseEquip
{
    MinDefense,
    MinMDefense,
    MinAttack,
    MaxAttack,
    MinMAttack,
    MaxMAttack,
    MaxLifeV,
    HitV,
    Dodge,
    HitVMagic,
    MagicDodge,
    Max,
    Attack,
    MAttack
}
