// Actions reported to the server while daily tasks run (GetProcessRealityData's id); others are sent as bare numbers (5, 12, 49).
public static class ProcessRealitypeEnum
{
    public const int TeamNotice = 6;
}
