using System;
using PRIRONOR.CertificatePrintouts.Common.Config;

namespace PRIRONOR.CertificatePrintouts.Common.Facade
{
    /// <summary>
    /// Serializable copy of the printout settings, which can be handed to a package's app domain.
    /// </summary>
    [Serializable]
    public class BasePrintoutSettings : IPrintoutSettings
    {
        public string FontsFolder { get; set; }

        public static BasePrintoutSettings FromPrintoutSettings(IPrintoutSettings settings)
        {
            if (settings == null) throw new ArgumentNullException(nameof(settings));
            return new BasePrintoutSettings { FontsFolder = settings.FontsFolder };
        }
    }
}
