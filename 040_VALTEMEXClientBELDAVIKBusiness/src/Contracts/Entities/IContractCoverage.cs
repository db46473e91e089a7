using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the ContractCoverage entity.
    /// </summary>
    public interface IContractCoverage : IEntity<IContractCoverage>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
