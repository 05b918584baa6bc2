/// <summary>
/// The kinds of client event that ClientTriggerFactroy creates, by the number an event row's EventType gives.
/// </summary>
public enum ClientTriggerType
{
    DRAMA,
    GUIDE,
    MOVEPOS,
    TRANSFIGURE,
    MOVEPOSTOSLIDE,
    FISHDRAMA
}
