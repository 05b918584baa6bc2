/*
 * Makes activity goods rows reachable by position through the keys list, and checks whether the
 * current time falls inside the activity window.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Util;

public class NewFanLiGoodsNode
{
    public string GoodsIDs;

    public int MinRMB;
}

public class ConfigNewFanLiGoods
{
    public static string activityName = null;
    public static string startDate = string.Empty;
    public static string endDate = string.Empty;

    public const string NK_CONFIG_ACTION_FILE = "Config/Activity/NewFanLiGoods.xml";

    static long startTicks = 0;
    static long endTicks = 0;

    static Dictionary<int, NewFanLiGoodsNode> NodeDict = new Dictionary<int, NewFanLiGoodsNode>();

    static List<int> keys = new List<int>();

    public static NewFanLiGoodsNode GetActionXmlNodeByIndexID(int index)
    {
        // A negative or past-the-end position gives null, and so does a key with no entry in
        // NodeDict.
        if (index < 0 || keys.Count <= index)
        {
            return null;
        }
        NewFanLiGoodsNode node = null;
        if (NodeDict.TryGetValue(keys[index], out node))
        {
            return node;
        }
        return null;
    }

    //当前时间是否在活动时间内
    public static bool IsOpenActivity()
    {
        long now = TimeManager.GetCorrectLocalTimeTick();
        // A zero bound means the window is unset and a zero time means no time is available, so in
        // either case the activity counts as closed.
        if (startTicks == 0L || endTicks == 0L || now == 0L)
        {
            return false;
        }

        // Both bounds are inclusive: with start 100 and end 200, a time of 200 is open and 201 is
        // closed.
        if (now > endTicks || now < startTicks)
        {
            return false;
        }

        return true;
    }
}
