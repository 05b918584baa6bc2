// The parts of the combat force the server reports (RoleProp.TypeCombatForce keys, 1 to 10).
public enum GetFightType
{
    Property = 1,
    Forge,
    GemStone,
    Fabao
}
