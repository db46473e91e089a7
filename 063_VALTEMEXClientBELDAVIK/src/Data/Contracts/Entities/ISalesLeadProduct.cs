/*
 * Declares a sales lead product as a code, description and division.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ISalesLeadProduct : IEntity, IEntity<ISalesLeadProduct>
    {
        string Code { get; set; }
        string Description { get; set; }
        string Division { get; set; }
    }
}
