/*
 * A three-part version (major.minor.patch) packed into one long key: major × 100,000,000 + minor ×
 * 10,000 + patch, with each part limited to 0..9999. Comparison, equality, the ordering operators
 * and hashing all work on that key alone, so versions compare numerically part by part. Values can
 * be built from three integers, a key or a string. Implicit conversions accept string, long and
 * Version, and convert back to string and long. Empty is the default value, 0.0.0 with key 0.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    public partial struct SignificantVersion : IComparable<SignificantVersion>, IEquatable<SignificantVersion>
    {
        private static readonly Regex VersionValidationRegex = new Regex(@"^\d+\.\d+\.\d+(\.\d+)?$");

        private static readonly Regex LooseVersionValidationRegex =
            new Regex(@"^\d+(\.\d+)?(\.\d+)?(\.\d+)?$");

        /// <summary>
        /// The key for 9999.9999.9999, which is 999,999,999,999; it exceeds the int range but fits
        /// in a long.
        /// </summary>
        public const long VersionKeyMax = 9999 * 10000L * 10000L + 9999 * 10000L + 9999;
        public const long VersionPartMax = 9999;
        private const int PatchMultiplier = 1;
        private const int MinorMultiplier = 10000;
        private const int MajorMultiplier = 10000 * 10000;
        
        /// <summary>
        /// Any value built from 0, 0, 0 has key 0 and therefore equals Empty. The callers in these
        /// files treat a value equal to Empty as no version.
        /// </summary>
        public static readonly SignificantVersion Empty = default(SignificantVersion);

        public SignificantVersion(int major, int minor, int patch)
        {
            Major = major;
            Minor = minor;
            Patch = patch;

            VersionKey = GetVersionKey(major, minor, patch);
        }

        /// <summary>
        /// Checks that each part is in 0..9999 before packing, so the parts never overlap in the
        /// key. For 1.2.3 the key is 1 × 100,000,000 + 2 × 10,000 + 3 = 100,020,003. Casting to
        /// long before multiplying keeps majors above 21 from overflowing int.
        /// </summary>
        private static long GetVersionKey(int major, int minor, int patch)
        {
            if (major < 0) throw new ArgumentOutOfRangeException(nameof(major), major, ErrorMessages.VersionValueNegative);
            if (minor < 0) throw new ArgumentOutOfRangeException(nameof(minor), minor, ErrorMessages.VersionValueNegative);
            if (patch < 0) throw new ArgumentOutOfRangeException(nameof(patch), patch, ErrorMessages.VersionValueNegative);
            
            if(major > VersionPartMax) throw new ArgumentOutOfRangeException(nameof(major), major, string.Format(CultureInfo.CurrentCulture, ErrorMessages.VersionValueToBig, VersionPartMax));
            if(minor > VersionPartMax) throw new ArgumentOutOfRangeException(nameof(minor), minor, string.Format(CultureInfo.CurrentCulture, ErrorMessages.VersionValueToBig, VersionPartMax));
            if(patch > VersionPartMax) throw new ArgumentOutOfRangeException(nameof(patch), patch, string.Format(CultureInfo.CurrentCulture, ErrorMessages.VersionValueToBig, VersionPartMax));

            return major * (long) MajorMultiplier 
                   + minor * MinorMultiplier 
                   + patch;
        }

        /// <summary>
        /// Parts too large for the key pass the patterns but are rejected by GetVersionKey, as with
        /// "10000.0.0". Both kinds of failure are ArgumentOutOfRangeException, which TryParse
        /// catches.
        /// </summary>
        private SignificantVersion(string version)
        {
            if(string.IsNullOrEmpty(version) ||
               !(VersionValidationRegex.IsMatch(version) || LooseVersionValidationRegex.IsMatch(version)))
                throw new ArgumentOutOfRangeException(nameof(version), version, ErrorMessages.VersionIncorrectFormat);
            
            var numbers = version.Split('.');
            Major = int.Parse(numbers[0], CultureInfo.InvariantCulture);
            Minor = numbers.Length < 2 ? 0 : int.Parse(numbers[1], CultureInfo.InvariantCulture);
            Patch = numbers.Length < 3 ? 0 : int.Parse(numbers[2], CultureInfo.InvariantCulture);

            VersionKey = GetVersionKey(Major, Minor, Patch);
        }

        /// <summary>
        /// Reverses the packing. For 100,020,003, patch is 100,020,003 mod 10,000 = 3. Subtracting
        /// it leaves 100,020,000, and its remainder mod 100,000,000 divided by 10,000 gives minor
        /// 2. Subtracting 20,000 leaves 100,000,000, which gives major 1. Zero is rejected, so
        /// Empty cannot be made from a key.
        /// </summary>
        public SignificantVersion(long versionKey)
        {
            if(versionKey <= 0) throw new ArgumentOutOfRangeException(nameof(versionKey), versionKey, ErrorMessages.VersionKeyZeroOrNegative);
            if(versionKey > VersionKeyMax) throw new ArgumentOutOfRangeException(nameof(versionKey), versionKey, string.Format(CultureInfo.CurrentCulture, ErrorMessages.VersionKeyToBig, VersionKeyMax));
            
            VersionKey = versionKey;
            Patch = (int) (versionKey % MinorMultiplier) / PatchMultiplier;
            versionKey -= Patch;
            Minor = (int) (versionKey % MajorMultiplier) / MinorMultiplier;
            versionKey -= Minor * MinorMultiplier;
            Major = (int) (versionKey / MajorMultiplier);
        }

        public long VersionKey { get; }

        public int Major { get; }

        

        public int Minor { get; }

       

        public int Patch { get; }
        

        public static SignificantVersion Parse(string value) => new SignificantVersion(value);

        /// <summary>
        /// Returns false and Empty for null, empty, malformed or out-of-range strings, because the
        /// constructor signals all of these with ArgumentOutOfRangeException.
        /// </summary>
        public static bool TryParse(string value, out SignificantVersion version)
        {
            try
            {
                version = new SignificantVersion(value);
                return true;
            }
            catch (ArgumentException)
            {
                version = Empty;
                return false;
            }
        }



        public static implicit operator SignificantVersion(Version version) => ToSignificantVersion(version);

        public static implicit operator SignificantVersion(string version) => ToSignificantVersion(version);

        public static implicit operator SignificantVersion(long version) => ToSignificantVersion(version);

        public static implicit operator string(SignificantVersion version) => version.ToString();

        public static implicit operator long(SignificantVersion version) => version.VersionKey;

        /// <summary>
        /// Every operator goes through Compare on VersionKey, so == and Equals always agree.
        /// </summary>
        public static bool operator ==(SignificantVersion v1, SignificantVersion v2) => Compare(v1, v2) == 0;
        
        public static bool operator !=(SignificantVersion v1, SignificantVersion v2) => Compare(v1, v2) != 0;

        public static bool operator <(SignificantVersion v1, SignificantVersion v2) => Compare(v1, v2) < 0;

        public static bool operator <=(SignificantVersion v1, SignificantVersion v2) => Compare(v1, v2) <= 0;

        public static bool operator >(SignificantVersion v1, SignificantVersion v2) => Compare(v1, v2) > 0;

        public static bool operator >=(SignificantVersion v1, SignificantVersion v2) => Compare(v1, v2) >= 0;

        public static int Compare(SignificantVersion v1, SignificantVersion v2) => 
            v1.VersionKey == v2.VersionKey ? 0 : v1.VersionKey < v2.VersionKey ? -1 : 1;

        public override bool Equals(object obj)
        {
            if (!(obj is SignificantVersion)) return false;

            return this == (SignificantVersion) obj;
        }

        public override int GetHashCode() => (int) VersionKey;
        

        public int CompareTo(SignificantVersion other) => Compare(this, other);

        /// <summary>
        /// Always prints three parts, so "2" parses and prints as "2.0.0".
        /// </summary>
        public override string ToString() => $"{Major}.{Minor}.{Patch}";

        public bool Equals(SignificantVersion other) => VersionKey == other.VersionKey;

        public static SignificantVersion ToSignificantVersion(Version version) => new SignificantVersion(version);

        public static SignificantVersion ToSignificantVersion(string version) => new SignificantVersion(version);

        public static SignificantVersion ToSignificantVersion(long version) => new SignificantVersion(version);

        public long ToInt64() => VersionKey;
    }
}
