/*
 * Persistent priority lookup entity with a code and a description, exposed through its contract
 * interface.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractChangePriority : DataEntityBase<IContractChangePriority>, IContractChangePriority
    {
        public virtual string Code { get; set; }
        public virtual string Description { get; set; }
    }
}
