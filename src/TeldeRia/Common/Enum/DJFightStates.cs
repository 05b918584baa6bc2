/*
 * Fight states with implicit values, from NoFight 0 through ClearRoom 4.
 */
namespace TeldeRia.Common.Enum
{
    public enum DJFightStates
    {
        NoFight,
        WaitingFight,
        StartFight,
        EndFight,
        ClearRoom,
    }
}
