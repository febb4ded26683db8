/*
 * Reports the platform name and reads a value written in parentheses at the end of a platform
 * string.
 */
using UnityEngine;

namespace LANTAVAN.Utilities
{
    public static class Platform
    {
        public static string GetCurrent(bool isBuild)
        {
            return "Android";
        }

        public static int GetPayload(string platform, int defaultVal)
        {
            if (!platform.Contains("("))
            return defaultVal;

            // Takes the text after the last '(' up to the next ')'. "Android(3)" gives "3" and so
            // 3, and "Android()" gives the default. Non-numeric text makes int.Parse throw.
            var segs = platform.Split('(');
            var seg = segs[segs.Length - 1].Split(')')[0];
            var result = string.IsNullOrEmpty(seg) ? defaultVal : int.Parse(seg);
            return result;
        }

        public static string GetPayload(string platform, string defaultVal)
        {
            if (!platform.Contains("("))
                return defaultVal;

            var segs = platform.Split('(');
            var seg = segs[segs.Length - 1].Split(')')[0];
            var result = string.IsNullOrEmpty(seg) ? defaultVal : seg;
            return result;

        }
    }
}
