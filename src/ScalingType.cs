// Which scale GrassMovement sizes its radius by: the local scale, or the lossy scale that counts the parents'.
public enum ScalingType
{
    Local,
    Lossy
}
