/*
 * Stores a contract change type as a code with a description; both members are virtual
 * auto-properties and nothing here validates them.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractChangeType : DataEntityBase<IContractChangeType>, IContractChangeType
    {
        #region Implementation of IContractChangeType

        public virtual string Code
        {
            get;
            set;
        }

        public virtual string Description
        {
            get;
            set;
        }

        #endregion
    }
}
