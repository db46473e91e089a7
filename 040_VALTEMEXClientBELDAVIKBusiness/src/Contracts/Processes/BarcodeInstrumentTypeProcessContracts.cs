using System.Diagnostics.Contracts;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Code Contracts class named by the [ContractClass] attribute of IBarcodeInstrumentTypeProcess. It holds no
    /// conditions: the contract rewriter that would weave them in is not part of this build.
    /// </summary>
    [ContractClassFor(typeof(IBarcodeInstrumentTypeProcess))]
    internal abstract class BarcodeInstrumentTypeProcessContracts
    {
    }
}
