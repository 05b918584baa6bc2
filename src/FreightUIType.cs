// Which freight task view FreightTaskUIView opens: the player's own or another player's.
public enum FreightUIType
{
    MyUIView,
    OtherUIView
}
