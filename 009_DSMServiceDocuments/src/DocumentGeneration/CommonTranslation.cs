/*
 * Picks the translation file for a report from (report code, file name) pairs, and returns it with
 * the configured language as a ReportTranslation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DSMServiceDocuments.Configuration;

namespace DSMServiceDocuments.DocumentGeneration
{
    internal class CommonTranslation
    {
        public string Language { get; set; }
        public List<Tuple<string, string>> TranslationFiles { get; set; }

        public ReportTranslation GetTranslationForReport(string reportCode)
        {
            string suffix = "_" + reportCode + ".xml";

            // Rules are tried in order: Item1 equal to the code ignoring case, then a file name
            // ending in "_<code>.xml" (case-sensitive), then the first file name containing
            // Language ignoring case. For example, code "R1" matches "x_en_R1.xml" by the second
            // rule. If no entry passes the last rule, First throws InvalidOperationException.
            Tuple<string, string> reportTranslation =
                TranslationFiles.Any(x => string.Equals(x.Item1, reportCode, StringComparison.InvariantCultureIgnoreCase))
                ? TranslationFiles.First(x => string.Equals(x.Item1, reportCode, StringComparison.InvariantCultureIgnoreCase))
                : TranslationFiles.Any(x => x.Item2.EndsWith(suffix)) 
                ? TranslationFiles.First(x => x.Item2.EndsWith(suffix))
                : TranslationFiles.First(x => x.Item2.ToLowerInvariant().Contains(Language.ToLowerInvariant()));
            return new ReportTranslation()
            {
                Language = Language,
                FileName = reportTranslation?.Item2,
                ReportCode = reportTranslation?.Item1,
            };
        }
    }
}
