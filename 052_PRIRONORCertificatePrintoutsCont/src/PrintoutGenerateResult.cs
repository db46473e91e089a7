/*
 * Result holding only a dictionary of extra data, created empty and without a setter.
 */
using System.Collections.Generic;

namespace PRIRONOR.CertificatePrintouts.Contract
{
    public class PrintoutGenerateResult
    {
        public IDictionary<string, object> AdditionalData { get; } 
            = new Dictionary<string, object>();
    }
}
