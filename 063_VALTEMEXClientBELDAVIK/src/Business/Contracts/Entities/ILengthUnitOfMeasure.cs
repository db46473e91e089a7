/*
 * Contract for a cacheable length unit, identified here only by name.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface ILengthUnitOfMeasure : IEntity<ILengthUnitOfMeasure>, ICacheable
    {
        string Name { get; set; }
    }
}
