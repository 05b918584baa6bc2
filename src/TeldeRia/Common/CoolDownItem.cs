// A cool-down from StartTicks for CDTicks (the unit of GameGlobal.GetFangZhiJiaSuTime).
public class CoolDownItem
{
    public long StartTicks;
    public long CDTicks;
}
