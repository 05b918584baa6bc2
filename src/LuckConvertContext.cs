/*
 * Passes the chosen LuckType to the luck convert view when it opens.
 */
using UIFramework;

public class LuckConvertContext : BaseContext
{
    public LuckType luckType;
    public LuckConvertContext(LuckType luck)
        : base(UIType.LuckConvertView)
    {
        luckType = luck;
    }
}
