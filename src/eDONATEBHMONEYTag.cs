/// <summary>
/// Field indexes of the reply, in the order the handler reads them; DONATE_BHMONEY_TAG_MAX is the field count.
/// </summary>
public enum eDONATEBHMONEYTag
{
    DONATE_BHMONEY_TAG_RESULT = 0,
    DONATE_BHMONEY_TAG_FACTIONID = 1,
    DONATE_BHMONEY_TAG_TYPE = 2,
    DONATE_BHMONEY_TAG_COUNT = 3,
    DONATE_BHMONEY_TAG_DAYCOUNT = 4,
    DONATE_BHMONEY_TAG_BHEXP = 5,
    DONATE_BHMONEY_TAG_MAX = 6,
}
