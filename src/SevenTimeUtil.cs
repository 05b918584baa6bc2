/*
 * Formats a count of seconds either as hours and minutes with localized unit labels or as a
 * year/month/day date.
 */
using System;
using TeldeRia.Common.Data;

public class SevenTimeUtil {

    #region 显示时间
    /// <summary>
    /// 得到显示的时间
    /// </summary>
    /// <param name="showHM">是否显示小时和分钟;true:显示小时和分钟;false:显示年月日</param>
    public static string GetCorectTimer(long timecount, bool showHM = false)
    {
        var str = string.Empty;

        // Seconds become ticks counted from DateTime's minimum, so 5400 seconds reads as hour 1,
        // minute 30.
        var now = new DateTime(timecount * TimeSpan.TicksPerSecond);
        var y = now.Year;
        var m = now.Month;
        var d = now.Day;
        var h = now.Hour;
        var M = now.Minute;

        if (showHM)
        {
            // Hour and Minute are clock parts, not totals: 90000 seconds gives hour 1, the whole
            // day going into Day.
            if (h >= 1)
            {
                str = (h + GameGlobal.GetLang("小时") + M + GameGlobal.GetLang("分钟"));
            }
            else if (M >= 1)
            {
                str = M + GameGlobal.GetLang("分钟");
            }
            else
            {
                str = GameGlobal.GetLang("小于1分钟");
            }
        }
        else
        {
            str = y + "/" + m + "/" + d;
        }

        return str;
    }
    #endregion
}
