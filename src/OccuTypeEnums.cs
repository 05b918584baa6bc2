public static class OccuTypeEnums
{
    // The body slots of a role's equipment view, by the goods category each holds (as PackView keys them); a second ring goes to secondringleft.
    public enum View_Part
    {
        hat = 0,
        clothes = 1,
        magic = 2,
        wing = 4,
        medal = 5,
        jewelry = 6,
        weapon = 11,
        shoe = 23,
        maizi = 24,
        secondringleft = 31
    }
}
