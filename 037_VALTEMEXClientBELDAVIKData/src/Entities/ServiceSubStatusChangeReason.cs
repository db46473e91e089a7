/*
 * Lookup row for the reason behind a service sub-status change, kept as a Code with a Description.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceSubStatusChangeReason : DataEntityBase<IServiceSubStatusChangeReason>
        , IServiceSubStatusChangeReason
    {
        public virtual string Code { get; set; }

        public virtual string Description { get; set; }
    }
}
