// A pet's breeding state (PetData.IsInFetation); 1 is breeding.
public enum PET_FETATION_TYPE
{
    PFT_ADULT = 1
}
