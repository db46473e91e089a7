using System.IO;
using System.Linq;

namespace VALTEMEX.Core
{
    /// <summary>Text made fit for a file name (used by 009's document titles and 025's report files).</summary>
    public static class FileNameExtensions
    {
        /// <summary>The text without the characters a file name may not hold.</summary>
        public static string RemoveInvalidFileNameCharacters(this string value)
        {
            var invalid = Path.GetInvalidFileNameChars();
            return new string(value.Where(c => !invalid.Contains(c)).ToArray());
        }
    }
}
