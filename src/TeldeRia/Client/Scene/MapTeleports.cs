using System.Collections.Generic;

// The teleports of one map, read from its teleports.xml.
public class MapTeleports
{
    public int MapID;
    public List<TeleportItem> TeleportsList;
}
