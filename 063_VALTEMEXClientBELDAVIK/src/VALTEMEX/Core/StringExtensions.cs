using System;
using System.Linq;

namespace VALTEMEX.Core
{
    public static class StringExtensions
    {
        public static bool ContainsAny(this string inputString, string[] values)
        {
            return values
               .Any(inputString.Contains);
        }
    }
}
