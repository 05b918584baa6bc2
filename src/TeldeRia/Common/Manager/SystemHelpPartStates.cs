/*
 * Names three part states 0–2; Max (3) counts them.
 */
namespace TeldeRia.Common.Manager
{
    public enum SystemHelpPartStates
    {
        Target = 0,
        Show = 1,
        Hide = 2,
        Max = 3,
    }
}
