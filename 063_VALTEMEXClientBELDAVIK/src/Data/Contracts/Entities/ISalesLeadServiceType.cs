/*
 * Declares a sales lead service type as a code and description pair.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ISalesLeadServiceType : IEntity, IEntity<ISalesLeadServiceType>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
