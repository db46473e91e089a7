using System;
using PRIRONOR.CertificatePrintouts.MetaInfo.Metadata;

namespace DSMSync.Processes.StiPrintoutDefinition
{
    public interface IPdrAddressProvider
    {       
        /// <summary>
        /// Supplies the printout definition repository address as a Uri.
        /// </summary>
        Uri GetPrintoutDefinitionRepositoryUri();
    }
}
