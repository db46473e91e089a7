using System;
using System.IO;
using System.Reflection;

namespace ClientUtilities
{
    /// <summary>
    /// Version and platform helpers of the DSM client.
    /// </summary>
    public static partial class Utilities
    {
        /// <summary>The version of the running program.</summary>
        public static string SoftwareVersion =>
            (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();

        public static bool IsWindows()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT;
        }

        /// <summary>True on Windows 7 (NT 6.1) and later, where user data lives under the roaming profile.</summary>
        public static bool IsWindows7()
        {
            return IsWindows() && Environment.OSVersion.Version >= new Version(6, 1);
        }

        /// <summary>
        /// Compares two dotted version numbers part by part: 1 when the first is newer, -1 when older, 0 when
        /// equal. Missing parts count as 0; a part that is not a number compares as text.
        /// </summary>
        public static int CompareVersions(string first, string second)
        {
            var a = (first ?? string.Empty).Split('.');
            var b = (second ?? string.Empty).Split('.');
            for (var i = 0; i < Math.Max(a.Length, b.Length); i++)
            {
                var x = i < a.Length ? a[i].Trim() : "0";
                var y = i < b.Length ? b[i].Trim() : "0";
                int xi, yi;
                var result = int.TryParse(x, out xi) && int.TryParse(y, out yi)
                    ? xi.CompareTo(yi)
                    : string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
                if (result != 0) return result > 0 ? 1 : -1;
            }
            return 0;
        }

        /// <summary>The file name of a path written with either kind of slash.</summary>
        public static string GetFileName(string path)
        {
            return Path.GetFileName((path ?? string.Empty).Replace('\\', '/'));
        }
    }
}
