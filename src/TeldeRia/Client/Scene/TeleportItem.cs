/*
 * Pairs a teleport point on one map with a destination map and position.
 */
using TeldeRia.Util;

public class TeleportItem
{
    public int TeleportKey;
    public NKPoint TeleportPos;
    public int ToMapID;
    public NKPoint ToMapPos;
}
