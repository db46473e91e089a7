/*
 * Contract for a validatable sales lead service type given as a code and a description.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface ISalesLeadServiceType : IEntity<ISalesLeadServiceType>, IValidate
    {
        string Code { get; set;}
        string Description { get; set;}
    }
}
