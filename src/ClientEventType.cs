/// <summary>
/// The kinds of client event an event row's EventType may name; the numbers match ClientTriggerType's, and Effect2Pos has no event of its own.
/// </summary>
public enum ClientEventType
{
    DRAMA,
    GUIDE,
    MOVEPOS,
    TRANSFIGURE,
    MOVEPOSTOSLIDE,
    FISHDRAMA,
    Effect2Pos
}
