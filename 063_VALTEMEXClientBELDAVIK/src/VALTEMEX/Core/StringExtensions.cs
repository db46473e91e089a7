using System;
using System.Linq;
using System.Net;

namespace VALTEMEX.Core
{
    public static class StringExtensions
    {
        public static bool ContainsAny(this string inputString, string[] values)
        {
            // Matching is case-sensitive substring matching, and an empty values array gives
            // false.
            return values
               .Any(inputString.Contains);
        }

        /// <summary>
        /// True when the text parses as an IP address (IPAddress.TryParse); the IPv4 pattern
        /// check is a separate rule.
        /// </summary>
        public static bool IsValidIpAddress(this string inputString)
        {
            IPAddress address;
            // IPv6 text is accepted as well as IPv4.
            return IPAddress.TryParse(inputString, out address);
        }
    }
}
