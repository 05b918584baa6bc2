/// <summary>
/// Field indexes of the reply, in the order the handler reads them; FACTION_REWORD_TAG_MAX is the field count.
/// </summary>
public enum eFactionRewordTag
{
    FACTION_REWORD_TAG_RESULT = 0,
    FACTION_REWORD_TAG_TYPE = 1,
    FACTION_REWORD_TAG_COUNT = 2,
    FACTION_REWORD_TAG_MAX = 3,
}
