using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the ContractType entity.
    /// </summary>
    public interface IContractType : IEntity<IContractType>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
