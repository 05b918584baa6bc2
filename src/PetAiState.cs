/// <summary>
/// The pet's station as the server reports it: put away, or out and following its master.
/// </summary>
public enum PetAiState
{
    PetAiState_None = 0,
    PetAiState_Follow = 1,
}
