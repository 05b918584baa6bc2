// The story animations whose end is reported to the server (SendCGAminationEnd).
public enum GCAnimation
{
    Master
}
