// A pet's mythical type (PetData.MythicalType); 2 shows the mythical mark.
public enum MythicalType
{
    MythicalTypeOn = 2
}
