/*
 * Identifies a printout package by name and version. An id is built either from a name and a
 * non-empty version, or by parsing a string of the form name.major.minor.patch. The short "s"
 * format writes exactly that form, so the output of ToString("s") and of the implicit string
 * conversion parses back to an equal id. Equality and hashing combine the name with the version.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    public struct PrintoutPackageId : IEquatable<PrintoutPackageId>, IFormattable
    {
        /// <summary>
        /// The name part is greedy, so the last three dot-separated groups of one to three digits
        /// form the version. "Report.A.1.2.3" gives name "Report.A" and version 1.2.3, while
        /// "Report.1000.0.0" does not match.
        /// </summary>
        private const string StringPattern = @"^(?<name>.+)\.(?<version>\d{1,3}\.\d{1,3}\.\d{1,3})$";
        
        /// <summary>
        /// The default value, with a null name and an Empty version. The constructors never produce
        /// it, so it stands for no id.
        /// </summary>
        public static readonly PrintoutPackageId Empty;
        
        public  PrintoutPackageId(string printoutName, SignificantVersion version)
        {
            if (string.IsNullOrEmpty(printoutName)) 
                throw new ArgumentNullException(nameof(printoutName));
            if( version == SignificantVersion.Empty) 
                throw new ArgumentOutOfRangeException(nameof(version));

            PrintoutName = printoutName;
            Version = version;
        }

        /// <summary>
        /// Unlike the public constructor, this one does not reject a zero version: "Name.0.0.0"
        /// parses to a version equal to SignificantVersion.Empty. The version text is converted
        /// through SignificantVersion's implicit string conversion.
        /// </summary>
        private PrintoutPackageId(string packageIdString)
        {
            this = default;

            if(string.IsNullOrEmpty(packageIdString)) 
                throw new ArgumentNullException(nameof(packageIdString));

            var regex = new Regex(StringPattern);
            var match = regex.Match(packageIdString);

            if(!match.Success) 
                throw new ArgumentOutOfRangeException(nameof(packageIdString), ErrorMessages.InvalidPackageIdString);

            PrintoutName = match.Groups["name"].Value;
            Version = (match.Groups["version"].Value);
        }

        public string PrintoutName { get; }
        
        public SignificantVersion Version { get; }

        
        
        public bool Equals(PrintoutPackageId other) => PrintoutName == other.PrintoutName && Version.Equals(other.Version);

        public override bool Equals(object obj)
        {
            if (!(obj is PrintoutPackageId)) return false;
            var o = (PrintoutPackageId) obj;
            return Equals(o);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null name, as in Empty, contributes 0 to the hash.
                return (PrintoutName != null ? PrintoutName.GetHashCode() : 0) * 397 ^ Version.GetHashCode();
            }
        }

        public static bool operator ==(PrintoutPackageId left, PrintoutPackageId right) => left.Equals(right);

        public static bool operator !=(PrintoutPackageId left, PrintoutPackageId right)=> !left.Equals(right);

        public static implicit operator string (PrintoutPackageId packageId) =>
            packageId.ToString("s", CultureInfo.CurrentCulture);

        public static implicit operator PrintoutPackageId(string packageIdString) => FromString(packageIdString);
        
        public static PrintoutPackageId FromString(string packageIdString) => new PrintoutPackageId(packageIdString);

        public static PrintoutPackageId Parse(string value) => new PrintoutPackageId(value);

        /// <summary>
        /// Catching ArgumentException covers both the null-or-empty case and the pattern-mismatch
        /// case thrown by the constructor.
        /// </summary>
        public static bool TryParse(string value, out PrintoutPackageId printoutPackageId)
        {
            try
            {
                printoutPackageId = new PrintoutPackageId(value);
                return true;
            }
            catch (ArgumentException)
            {
                printoutPackageId = Empty;
                return false;
            }
        }

        
        public override string ToString() => ToString("l", CultureInfo.CurrentCulture);

        /// <summary>
        /// A null or empty format and "l" both give "Inv v.1.2.0", "s" gives "Inv.1.2.0", which is
        /// the form the parser accepts, and any other format throws. The provider only affects the
        /// error message.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (format == null) format = string.Empty;
            switch (format)
            {
                case "":
                case "l":
                    return $"{PrintoutName} v.{Version}";
                case "s":
                    return $"{PrintoutName}.{Version}";
                default:
                    throw new ArgumentOutOfRangeException(string.Format(formatProvider, ErrorMessages.InvalidFormat, format));
            }
        }

        public string ToString(string format) => ToString(format, CultureInfo.CurrentCulture);
    }
}
