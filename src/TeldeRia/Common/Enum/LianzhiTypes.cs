/*
 * None is -1, then Gold 0, BindDiamond 1 and Diamond 2.
 */
namespace TeldeRia.Common.Enum
{
    public enum LianzhiTypes
    {
        None = -1,
        Gold = 0,
        BindDiamond = 1,
        Diamond = 2
    }
}
