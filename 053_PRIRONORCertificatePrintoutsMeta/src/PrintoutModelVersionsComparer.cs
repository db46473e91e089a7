using System;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// Scores how far a source model version is from a result version.
    /// </summary>
    public static class PrintoutModelVersionsComparer
    {
        /// <summary>
        /// Compares versions
        /// </summary>
        /// <param name="x">The source version</param>
        /// <param name="y">The result version</param>
        /// <returns><see cref="int.MaxValue"/> if versions are incompatible,
        /// 0 if fully compatible, greater then 0 but less then <see cref="int.MaxValue"/>
        /// if versions are compatible but slightly different
        /// </returns>
        public static int VersionDifferenceLevel(SignificantVersion x, SignificantVersion y)
        {
            // Equal major and minor: the score is the patch distance, e.g. 1.2.3 vs 1.2.7 gives 4.
            // Differing minors score 1000 per step, but only when x's minor is higher: 2.5.0 vs
            // 2.3.7 gives 2000 and ignores the patch. Any other case is incompatible.
            if (x.Major == y.Major)
            {
                if( x.Minor == y.Minor)
                {
                    if (x.Patch == y.Patch)
                        return 0;
                 
                    return Math.Abs(x.Patch - y.Patch);
                }

                if (x.Minor > y.Minor)
                {
                    return (x.Minor - y.Minor) * 1000;
                }
            }

            return int.MaxValue;
        }

        /// <summary>
        /// "Equal" means compatible, which is not symmetric: 1.2.0 and 1.1.0 pass, 1.1.0 and 1.2.0
        /// do not.
        /// </summary>
        public static bool VersionsEqual(SignificantVersion x, SignificantVersion y) => VersionDifferenceLevel(x, y) < int.MaxValue;
    }
}
