/*
 * Horse commands with implicit values: None is 0, On 1 and Off 2.
 */
namespace TeldeRia.Common.Enum
{
    public enum HorseCmds
    {
        None,
        On,
        Off
    }
}
