/*
 * Sweep states with explicit values: None is -1, Done 0 and Doing 1.
 */
namespace TeldeRia.Common.Enum
{
    public enum PataSweepTypes
    {
        None = -1,
        Done = 0,
        Doing = 1
    }
}
