/*
 * Builds a BaseContext for UIType.FunOpenView holding the given SystemUnlockDataItem in curopen.
 */
using TeldeRia.Common;
using UIFramework;


public class FunOpenContext : BaseContext
{
    public SystemUnlockDataItem curopen;

    public FunOpenContext(SystemUnlockDataItem item) :
        base(UIType.FunOpenView)
    {
        curopen = item;
    }

}
