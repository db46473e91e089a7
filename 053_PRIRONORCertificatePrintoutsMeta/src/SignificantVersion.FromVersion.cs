using System;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    public partial struct SignificantVersion
    {
        /// <summary>
        /// Takes major, minor and build of a <see cref="Version"/>; an unset build counts as 0 and
        /// the revision is dropped.
        /// </summary>
        public SignificantVersion(Version version)
            : this((version ?? throw new ArgumentNullException(nameof(version))).Major, version.Minor, version.Build < 0 ? 0 : version.Build)
        {
        }
    }
}
