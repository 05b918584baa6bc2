using TeldeRia.Util;

// One leg of an auto-path route: walk on MapID to ToPos, then take teleport TeleportKey (-1: none).
public class RoadItem
{
    public int MapID;
    public NKPoint ToPos;
    public int TeleportKey = -1;
}
