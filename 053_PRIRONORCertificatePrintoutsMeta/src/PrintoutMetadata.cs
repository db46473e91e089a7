/*
 * Reads and writes printout metadata kept in a semicolon-separated string of KEY=value pairs.
 * TryParse splits the string, upper-cases each key, and fills in the package id, language and
 * tags. ToString writes them back as PID, L and T pairs. A package id comes either whole from PID
 * or from separate N and PV pairs, which are combined once both have been seen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using PRIRONOR.Certificates.Metadata;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    public class PrintoutMetadata
    {
        private static readonly IEnumConverter<CertificateLanguage> LangConverter = CachedEnumConverter.Create<CertificateLanguage>(StringCase.Insensitive);
        /// <summary>
        /// Negative lookbehind: "a\;b" stays one piece, while "a;b" splits in two.
        /// </summary>
        private static readonly Regex SplitRegex = new Regex("(?<!\\\\);");
        private const string PrintoutIdKey = "PID";
        private const string PrintoutNameKey = "N";
        private const string PrintoutVersionKey = "PV";
        private const string PrintoutLanguageKey = "L";
        private const string TagsKey = "T";
        
        
        
        public PrintoutPackageId PackageId { get; set; } = PrintoutPackageId.Empty;

        public CertificateLanguage? Language { get; set; }

        public TagsCollection Tags { get; set; } = TagsCollection.Empty;

        
        
        
        public static bool TryParse(string value, out PrintoutMetadata printoutMetadata)
        {
            // Only null or empty input fails. Any other string returns true, even one with no
            // recognised pairs, and leaves the defaults in place.
            if (string.IsNullOrEmpty(value))
            {
                printoutMetadata = default;
                return false;
            }

            printoutMetadata = new PrintoutMetadata();
            var pairs = SplitRegex.Split(value);
            string printoutName = null;
            SignificantVersion version = SignificantVersion.Empty;
            
            foreach (var pairString in pairs)
            {
                // Splits at the first '=', so a value may itself contain '=' signs. Pieces without
                // any '=' are ignored.
                var eqIndex = pairString.IndexOf('=');
                if (eqIndex < 0) continue;

                var key = pairString.Substring(0, eqIndex);
                var itemRawValue = pairString.Substring(eqIndex + 1);

                // Keys are matched after upper-casing, so "pid" and "Pid" both select PID. Later
                // pairs overwrite earlier ones.
                switch (key.ToUpper(CultureInfo.CurrentCulture))
                {
                    // N and PV can come in either order. For "N=Inv;PV=1.2.0", N only stores the
                    // name because no version is known yet, then PV builds the id Inv v.1.2.0. A
                    // PID pair after them would replace it.
                    case PrintoutNameKey:
                        printoutName = itemRawValue;
                        if (version != SignificantVersion.Empty)
                            printoutMetadata.PackageId = new PrintoutPackageId(printoutName, version);
                        break;
                    case PrintoutIdKey:
                        printoutMetadata.PackageId = PrintoutPackageId.Parse(itemRawValue);
                        break;
                    case PrintoutVersionKey:
                        version = SignificantVersion.Parse(itemRawValue);
                        if (printoutName != null)
                            printoutMetadata.PackageId = new PrintoutPackageId(printoutName, version);
                        break;
                    case PrintoutLanguageKey:
                        printoutMetadata.Language = LangConverter.ConvertToEnum(itemRawValue);
                        break;
                    case TagsKey:
                        printoutMetadata.Tags = TagsCollection.Parse(itemRawValue);
                        break;
                    default: 
                        continue;
                }
            }

            return true;
        }
        

        /// <summary>
        /// Throws ArgumentException for null or empty input, the only case in which TryParse fails.
        /// </summary>
        public static PrintoutMetadata Parse(string value)
        {
            if (TryParse(value, out var printoutMetadata) && printoutMetadata != null)
                return printoutMetadata;
            throw new ArgumentException(ErrorMessages.GenericFormatError);
        }


        /// <summary>
        /// Writes only the values that are set, each followed by ';', then drops the final ';'. The
        /// id is written in the short "s" form as a single PID pair, never as N and PV. For
        /// example, id Inv.1.2.0 with tags a and b gives "PID=Inv.1.2.0;T=a,b". With nothing set
        /// the result is empty.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            if (PackageId != PrintoutPackageId.Empty)
                sb.Append(PrintoutIdKey).Append("=").Append(PackageId.ToString("s", CultureInfo.CurrentCulture)).Append(";");
            
            if(Language != null)
                sb.Append(PrintoutLanguageKey).Append("=").Append(Language.ToString()).Append(";");
            
            if(Tags.Count > 0)
                sb.Append(TagsKey).Append("=").Append(Tags).Append(";");

            if (sb.Length > 0)sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }
    }
}
