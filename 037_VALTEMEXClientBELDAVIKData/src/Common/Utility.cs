/*
 * Picks a localized description or localization entry from a list by three-letter language code,
 * falling back to an English entry and, for the string versions, then to "Description
 * Unavailable"; it also builds a SQL Server BULK INSERT statement. The IList overloads trim stored
 * codes and fall back by two-letter code "EN". The IEnumerable overload compares codes untrimmed
 * and falls back to Default3LetterLanguageCode. A List<ILocalization> argument binds to the IList
 * overload, as the more specific match.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Common
{
    internal static class Utility
    {
        /// <summary>
        /// Mutable static fallback code, read only by the IEnumerable overload; changing it changes
        /// that fallback for every caller.
        /// </summary>
        public static string Default3LetterLanguageCode = "ENU";

        internal static string GetLocalizedDescription(this System.Collections.Generic.IList<ILocalization> localizations, string threeLetterLanguageCode)
        {
            // Only the stored code is trimmed, so a stored "DEU " matches "deu"; every entry needs
            // a non-null Language and codes, or the lambda throws.
            var l = localizations.FirstOrDefault(x => x.Language.ThreeLetterLanguageCode.Trim().Equals(threeLetterLanguageCode, System.StringComparison.OrdinalIgnoreCase));
            if (l != null)
            {
                return l.Description;
            }
            else
            {
                // The fallback ignores the requested language: asking for "FRA" in a list holding
                // only "DEU" and an EN entry returns the EN description.
                var firstLanguageBecauseSerbianItalyMalta = localizations.FirstOrDefault(x => x.Language.TwoLetterLanguageCode.Trim().Equals("EN", System.StringComparison.OrdinalIgnoreCase));
                if (firstLanguageBecauseSerbianItalyMalta == null)
                {
                    return "Description Unavailable";
                }
                return firstLanguageBecauseSerbianItalyMalta.Description;
            }

        }

        internal static T GetLocalizedProperties<T>(this System.Collections.Generic.IList<T> localizations, string threeLetterLanguageCode) where T : ILocalization
        {
            var l = localizations.FirstOrDefault(x => x.Language.ThreeLetterLanguageCode.Trim().Equals(threeLetterLanguageCode, System.StringComparison.OrdinalIgnoreCase));
            if (l != null)
            {
                return l;
            }
            else
            {
                var firstLanguageBecauseSerbianItalyMalta = localizations.FirstOrDefault(x => x.Language.TwoLetterLanguageCode.Trim().Equals("EN", System.StringComparison.OrdinalIgnoreCase));

                // Returns default(T), which is null for class types, when neither the requested
                // entry nor an EN entry exists.
                return firstLanguageBecauseSerbianItalyMalta;
            }
        }

        /// <summary>
        /// Gets the localized description for the given threeLetterLanguageCode
        /// </summary>
        internal static string GetLocalizedDescription(this System.Collections.Generic.IEnumerable<ILocalization> localizations, string threeLetterLanguageCode)
        {
            // No Trim here, so a stored "DEU " does not match "DEU".
            var l = localizations.FirstOrDefault(x => x.Language.ThreeLetterLanguageCode.Equals(threeLetterLanguageCode, System.StringComparison.OrdinalIgnoreCase));
            if (l != null)
            {
                return l.Description;
            }
            else
            {
                var firstLanguageBecauseSerbianItalyMalta = localizations.FirstOrDefault(x => x.Language.ThreeLetterLanguageCode.Equals(Default3LetterLanguageCode, System.StringComparison.OrdinalIgnoreCase));
                if (firstLanguageBecauseSerbianItalyMalta == null)
                {
                    return "Description Unavailable";
                }
                return firstLanguageBecauseSerbianItalyMalta.Description;
            }
        }

        internal static string GetBulkLoadScript(string entityName, string path)
        {
            // Doubling "]" and "'" escapes the name inside brackets and the path inside the string
            // literal, so path a'b.txt becomes 'a''b.txt'; null inputs become empty.
            string safeEntityName = (entityName ?? string.Empty).Replace("]", "]]");
            string safePath = (path ?? string.Empty).Replace("'", "''");
            // KEEPIDENTITY loads the file's own identity values, and the data file must use these
            // literal terminators.
            string bulkloadStatement = string.Format(@"BEGIN
	                        BULK INSERT dbo.[{0}]
	                        FROM '{1}'
	                        WITH 
	                        ( 
		                        KEEPIDENTITY,
		                        FIELDTERMINATOR = '|\\,|', 
		                        ROWTERMINATOR = '|\\n|' 
	                        )
                            END", safeEntityName, safePath);
            return bulkloadStatement;
        }
    }
}
