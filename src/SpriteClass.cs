/// <summary>
/// MonsterData.MonsterType of a role's pet (the pet-monster NPC type, NpcTypeEnum.DSPetMonster).
/// </summary>
public enum SpriteClass
{
    Pet = 1001,
}
