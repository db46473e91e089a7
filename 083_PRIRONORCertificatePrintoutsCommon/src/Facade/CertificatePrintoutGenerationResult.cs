using System;
using System.Collections.Generic;

namespace PRIRONOR.CertificatePrintouts.Common.Facade
{
    /// <summary>
    /// What a package's generator reports back besides the printout written to the stream. It is
    /// passed back from the package's app domain, so it is serializable.
    /// </summary>
    [Serializable]
    public class CertificatePrintoutGenerationResult
    {
        public IDictionary<string, object> AdditionalData { get; set; }
    }
}
