using System;

namespace TeldeRia.Util
{
    public static class NKDateTime
    {
        public static readonly long Before1970Ticks = new DateTime(1970, 1, 1).Ticks;

        // The moment the game clock starts; GetCorrectLocalTime counts milliseconds from it.
        public static DateTime SystemStartDateTime = DateTime.Now;

        public static void Init()
        {
            SystemStartDateTime = DateTime.Now;
        }

        public static DateTime Now()
        {
            return DateTime.Now;
        }
    }
}
