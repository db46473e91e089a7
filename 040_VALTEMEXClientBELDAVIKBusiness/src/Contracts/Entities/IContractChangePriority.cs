/*
 * Business contract for a contract change priority, a code and description pair that also takes
 * IValidate's members.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the ContractChangePriority entity.
    /// </summary>
    public interface IContractChangePriority : IEntity<IContractChangePriority>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
