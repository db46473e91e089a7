/*
 * Two persisted lookup entities, one for contract types and one for contract change types, each
 * holding a code and a default description.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractType : DataEntityBase<IContractType>, IContractType
    {
        public virtual string Code { get; set; }

        public virtual string Description { get; set; }
    }

    /// <summary>
    /// This class has the same shape as ContractType but implements its own interface.
    /// </summary>
    public class ContractChangeType : DataEntityBase<IContractChangeType>, IContractChangeType
    {
        public virtual string Code { get; set; }

        public virtual string Description { get; set; }
    }
}
