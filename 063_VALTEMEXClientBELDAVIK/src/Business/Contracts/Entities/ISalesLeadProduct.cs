/*
 * Contract for a validatable sales lead product identified by code, with division and description.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface ISalesLeadProduct : IEntity<ISalesLeadProduct>, IValidate
    {
        string Code { get; set;}
        string Division { get; set;}
        string Description { get; set;}
    }
}
