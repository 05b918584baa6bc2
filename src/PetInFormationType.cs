// A pet's station, as PetManager.SetCurrentPetSatation takes it: 0 resting, 1 fighting, 2 standing by.
public enum PetInFormationType
{
    PetResting = 0,
    PetFighting = 1,
    PetStanding = 2
}
