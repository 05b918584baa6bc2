// The base occupations, by a role's Occupation number.
public enum ROLE_TYPE
{
    ST_SOLDIER = 0,
    ST_MAGE = 1,
    ST_SHAMAN = 2,
    ST_MONK = 3
}
