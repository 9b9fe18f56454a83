/*
 * Converts a free-form duration string such as "1h30", "2m 15s" or "90" into a whole number of
 * seconds, or null. A regex walks each number and its optional unit letters, adding each one to a
 * running TimeSpan. A number with no unit takes the next smaller unit after the last one seen, and
 * a string that is only a bare integer counts as minutes. A parse failure or a zero total gives
 * null.
 */
using System;
using System.Text.RegularExpressions;


namespace Assets.Scripts.Framework
{
	public static class ParseRuntime
	{
        public static int? ParseRun(string runtime)
        {
            if (runtime == null)
            {
                return null;
            }

            var completeTime = new TimeSpan();

            try
            {
                String unit = null;
                //pattern match to find accurate value and unit
                for (Match match = Regex.Match(runtime, "([0-9]+)\\s*([hHmMsS]*)"); match.Success; match = match.NextMatch())
                {
                    switch (match.Result("$2").ToLowerInvariant())
                    {
                        case "h":
                            completeTime += TimeSpan.FromHours(int.Parse(match.Result("$1")));
                            unit = "h";
                            break;
                        case "m":
                            completeTime += TimeSpan.FromMinutes(int.Parse(match.Result("$1")));
                            unit = "m";
                            break;
                        case "s":
                            completeTime += TimeSpan.FromSeconds(int.Parse(match.Result("$1")));
                            unit = "s";
                            break;
                        case "ms":
                            completeTime += TimeSpan.FromMilliseconds(int.Parse(match.Result("$1")));
                            unit = "ms";
                            break;
                        default:
                            
                            // A bare number after a unit takes the next smaller unit. "1h30" adds
                            // 30 minutes, and the unit steps down, so "1h30 15" then adds 15
                            // seconds.
                            if (unit != null)
                            {
                                switch (unit)
                                {
                                    case "h":
                                        completeTime += TimeSpan.FromMinutes(int.Parse(match.Result("$1")));
                                        unit = "m";
                                        break;
                                    case "m":
                                        completeTime += TimeSpan.FromSeconds(int.Parse(match.Result("$1")));
                                        unit = "s";
                                        break;
                                    case "s":
                                        completeTime += TimeSpan.FromMilliseconds(int.Parse(match.Result("$1")));
                                        unit = null;
                                        break;
                                    // After "ms" there is no smaller unit, so the number is
                                    // dropped and the unit is cleared.
                                    default:
                                        unit = null;
                                        break;
                                }
                            }

                            break;
                    }
                }

                //if string has no unit field, we take by default minutes as unit
                int initialNumber;
                // This is only reached when no match added any time. For example, "90" matches
                // with an empty unit while unit is still null, so it becomes 90 minutes (5400
                // seconds). "0" still ends at zero.
                if (completeTime == TimeSpan.Zero && int.TryParse(runtime, out initialNumber))
                {
                    completeTime += TimeSpan.FromMinutes(initialNumber);
                }
            }
            catch (Exception )
            {
                return null;
            }
            // The cast truncates, so "1500ms" gives 1. A total under one second becomes 0 and is
            // reported as null.
            int seconds = (int)completeTime.TotalSeconds;
            if (seconds == 0)
            {
                return null;
            }
            return seconds;

        }

    }
}
