/*
 * Named camera values: NONE takes 0 implicitly, STAND is 30 and HIGH is 60.
 */
namespace TeldeRia.Common.Enum
{
    public enum CameraFieldOfValue
    {
        NONE,
        STAND = 30,
        HIGH = 60,
    }
}
