/*
 * Stores a contract type as a code with a description, both plain virtual auto-properties.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractType : DataEntityBase<IContractType>, IContractType
    {
        #region Implementation of IContractType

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
