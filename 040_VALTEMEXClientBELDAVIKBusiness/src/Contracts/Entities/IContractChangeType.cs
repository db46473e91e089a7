using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the ContractChangeType entity.
    /// </summary>
    public interface IContractChangeType : IEntity<IContractChangeType>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
