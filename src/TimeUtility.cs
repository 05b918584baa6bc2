/*
 * Static helpers that format a count of seconds as a clock string, build DateTime values for the
 * start of a day or a given time today, and test dates against the current time. Every method that
 * reads the clock uses DateTime.Now, so results follow the device's local time.
 */
using System;

public class TimeUtility
{
  
    public static string GetHourToSeconds(int secs)
    {
        string sec = string.Empty;
        // Example with 3725: h=1, m=2, s=5 gives "1:02:05". 125 gives "02:05" and 42 gives "42".
        // Hours are neither padded nor capped at 24, so 90000 gives "25:00:00".
        int h = secs / 60 / 60;
        int m = secs / 60 % 60;
        int s = secs % 60;
        if (secs >= 3600)
        {
            sec = h + ":" + string.Format("{0:D2}:{1:D2}", m, s);
        }
        else if (secs >= 60 && secs < 3600)
        {
            sec = string.Format("{0:D2}:{1:D2}", m, s);
        }
        else if (secs < 60)
        {
            sec = string.Format("{0:D2}", s);
        }
        return sec;
    }

    public static string GetCurTime(string format = "yyyyMMddHHmmss")
    {
        return DateTime.Now.ToString(string.IsNullOrEmpty(format) ? "yyyyMMddHHmmss" : format);
    }    

    public static int GetCurDayNum()
    {
        //20160629
        string dayNumStr = DateTime.Now.ToString("yyyyMMdd");
        // The yyyyMMdd digits run from most to least significant, so later days give larger ints
        // and the values can be compared directly. Eight digits fit in an int.
        int dayNum = Convert.ToInt32(dayNumStr);

        return dayNum;
    }

    public static DateTime GetTodayBeginTime()
    {
        return GetThatDayBeginTime(DateTime.Now);
    }

    public static DateTime GetThatDayBeginTime(DateTime dateTime)
    {
        // The zeros after the date are copied into the string as literals. DateTime.Parse, under
        // the current culture, then reads the string back as midnight of the same calendar day.
        var dayBeginTimeStr = dateTime.ToString("yyyy-MM-dd 00:00:0");
        return DateTime.Parse(dayBeginTimeStr);
    }


    public static DateTime GetTodayOclockTime(string oclockTimeStr)
    {
        string todayStr = GetTodayBeginTime().ToString("yyyy-MM-dd") + " " + oclockTimeStr;
        // oclockTimeStr is appended after today's date, so "08:30" gives today at 08:30. A string
        // that cannot be parsed throws FormatException.
        return  Convert.ToDateTime(todayStr);
    }

    public static bool GetIsOverNextDay(DateTime date)
    {
        // True only when date is in the past and also on an earlier calendar day. A time earlier
        // today gives false.
        if(DateTime.Now > date)
        {
            if (DateTime.Now.Date > date.Date)
            {
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// 判断当前时间是否在某时间段内
    /// </summary>
    /// <param name="beginTime"></param>
    /// <param name="endTime"></param>
    /// <returns></returns>
    public static bool IsInTimeBucketsNow(DateTime beginTime, DateTime endTime)
    {
        return IsInTimeBuckets(DateTime.Now, beginTime, endTime);
    }
    
    public static bool IsInTimeBuckets(DateTime targetTime, DateTime beginTime, DateTime endTime)
    {
        bool isInTimeBuckets = true;
        // Both bounds are inclusive. If beginTime is after endTime, no target can pass, so the
        // result is false.
        if(targetTime<beginTime || targetTime>endTime)
        {
            isInTimeBuckets = false;
        }

        return isInTimeBuckets;
    }
}
