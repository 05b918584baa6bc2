/// <summary>
/// Condition of a client scene event, built from the event's node: CheckOnEnter says whether the
/// event may start now.
/// </summary>
public abstract class ClientTrigger
{
    protected ClientTriggerEventNode data;

    public ClientTrigger(ClientTriggerEventNode data)
    {
        this.data = data;
    }

    public abstract bool CheckOnEnter();
}
