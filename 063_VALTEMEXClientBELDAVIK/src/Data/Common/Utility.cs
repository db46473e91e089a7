/*
 * Provides localization lookups that pick the entry for a requested three-letter code and fall
 * back to English, plus a builder for a SQL Server BULK INSERT script. Two lookups find English by
 * the two-letter code EN; the IEnumerable overload uses Default3LetterLanguageCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;


namespace VALTEMEX.Client.BELDAVIK.Data.Common
{
    static class Utility
    {
        #region Constant fields

        /// <summary>
        /// Fallback used only by the IEnumerable overload of GetLocalizedDescription, so changing
        /// this static field changes that fallback.
        /// </summary>
        public static string Default3LetterLanguageCode = "ENU";

        #endregion

        #region Internal methods

        /// <summary>
        /// Trims each stored three-letter code before an ordinal case-insensitive compare, so "enu
        /// " matches "ENU"; the requested code is not trimmed. If nothing matches, it takes the
        /// first entry whose two-letter code is EN, and failing that returns fixed placeholder
        /// text.
        /// </summary>
        internal static string GetLocalizedDescription(IList<ILocalization> localizations, string threeLetterLanguageCode)
        {
            ILocalization localization = localizations.FirstOrDefault(x => x.Language.ThreeLetterLanguageCode.Trim().Equals(threeLetterLanguageCode, StringComparison.OrdinalIgnoreCase));
            if (localization != null)
            {
                return localization.Description;
            }
            localization = localizations.FirstOrDefault(x => x.Language.TwoLetterLanguageCode.Trim().Equals("EN", StringComparison.OrdinalIgnoreCase));
            if (localization == null)
            {
                return "Description Unavailable";
            }
            return localization.Description;
        }

        /// <summary>
        /// Uses the same lookup order as the IList overload of GetLocalizedDescription but returns
        /// the whole entry, or default(T) when neither matches.
        /// </summary>
        internal static T GetLocalizedProperties<T>(IList<T> localizations, string threeLetterLanguageCode) where T : ILocalization
        {
            var recipeTypeLocalizations = localizations.FirstOrDefault(x => x.Language.ThreeLetterLanguageCode.Trim().Equals(threeLetterLanguageCode, StringComparison.OrdinalIgnoreCase));
            if (recipeTypeLocalizations != null)
            {
                return recipeTypeLocalizations;
            }
            recipeTypeLocalizations = localizations.FirstOrDefault(x => x.Language.TwoLetterLanguageCode.Trim().Equals("EN", StringComparison.OrdinalIgnoreCase));
            return recipeTypeLocalizations;
        }
        
        /// <summary>
        /// Unlike the IList overload, codes are not trimmed, and the fallback matches
        /// Default3LetterLanguageCode, so a stored "ENU " would not match. Overload resolution
        /// chooses this version only when the argument does not convert to
        /// IList&lt;ILocalization&gt;.
        /// </summary>
        internal static string GetLocalizedDescription(IEnumerable<ILocalization> localizations, string threeLetterLanguageCode)
        {
            ILocalization localizationForEnglish = localizations.FirstOrDefault(x => x.Language.ThreeLetterLanguageCode.Equals(threeLetterLanguageCode, StringComparison.OrdinalIgnoreCase));
            if (localizationForEnglish != null)
            {
                return localizationForEnglish.Description;
            }
            localizationForEnglish = localizations.FirstOrDefault(x => x.Language.ThreeLetterLanguageCode.Equals(Default3LetterLanguageCode, StringComparison.OrdinalIgnoreCase));
            if (localizationForEnglish == null)
            {
                return "Description Unavailable";
            }
            return localizationForEnglish.Description;
        }

        internal static string GetBulkLoadScript(string entityName, string path)
        {
           // Doubling ] in the name and ' in the path keeps each inside its bracket or quote. A
           // null name or path becomes empty through ?. and interpolation. Because the string is
           // verbatim, the terminators reach SQL exactly as written.
           return $@"BEGIN
	                        BULK INSERT dbo.[{entityName?.Replace("]", "]]")}]
	                        FROM '{path?.Replace("'", "''")}'
	                        WITH 
	                        ( 
		                        KEEPIDENTITY,
		                        FIELDTERMINATOR = '|\\,|', 
		                        ROWTERMINATOR = '|\\n|' 
	                        )
                            END";
        }

        #endregion
    }
}
