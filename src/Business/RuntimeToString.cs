/*
 * Turns a duration in seconds into clock-style text three ways, each reading the TimeSpan's hour,
 * minute and second components. Format gives mm:ss and adds hh: only when there are hours, so 3725
 * gives 01:02:05 and 65 gives 01:05. FormatForMovie gives h:mm without seconds, so 5400 gives
 * 1:30.
 */
using System;

namespace Assets.Scripts.Business
{
    public static class RuntimeToString
    {
        public static String Format(int runtime)
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds(runtime);
            String timeStr = timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
            if (timeSpan.Hours > 0)
            {
                timeStr = timeSpan.Hours.ToString("00") + ":" + timeStr;
            }
            return timeStr;
        }

        public static String FormatForMovie(int runtime)
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds(runtime);
            String timeStr = timeSpan.Minutes.ToString("00");
            timeStr = timeSpan.Hours.ToString("0") + ":" + timeStr;
            return timeStr;
        }

        public static String FormatForTracks(int runtime)
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds(runtime);
            String timeStr = timeSpan.Seconds.ToString("00");
            // Minutes is the component below one hour, so 125 gives 2:05 and 3725 also gives 2:05.
            timeStr = timeSpan.Minutes.ToString("0") + ":" + timeStr;
            return timeStr;
        }
    }
}
