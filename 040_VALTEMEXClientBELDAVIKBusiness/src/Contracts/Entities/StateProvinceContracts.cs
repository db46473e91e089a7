using System.Diagnostics.Contracts;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Code Contracts class named by the [ContractClass] attribute of IStateProvince. It holds no
    /// conditions: the contract rewriter that would weave them in is not part of this build.
    /// </summary>
    [ContractClassFor(typeof(IStateProvince))]
    internal abstract class StateProvinceContracts
    {
    }
}
