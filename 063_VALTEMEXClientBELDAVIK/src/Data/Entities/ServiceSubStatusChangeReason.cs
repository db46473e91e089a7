/*
 * Stores a reason for a change of service sub-status as a code with a description.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceSubStatusChangeReason : DataEntityBase<IServiceSubStatusChangeReason>, IServiceSubStatusChangeReason
    {
        #region Implementation of IServiceSubStatusChangeReason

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
