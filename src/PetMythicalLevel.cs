namespace TeldeRia.Common
{
    // Pet mythical types (PetData.MythicalType); elves, 1, show no type mark.
    public static class PetMythicalLevel
    {
        public const int Elves = 1;
    }
}
