/*
 * Supplies the printout definition repository address as a Uri.
 */
using System;

namespace DSMSync.Processes.StiPrintoutDefinition
{
    public interface IPdrAddressProvider
    {       
        Uri GetPrintoutDefinitionRepositoryUri();
    }
}
