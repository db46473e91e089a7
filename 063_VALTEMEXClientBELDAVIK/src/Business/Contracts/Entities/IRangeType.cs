/*
 * Contract for a cacheable range type: a name and the integer number of ranges it has.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IRangeType : IEntity<IRangeType>, ICacheable
    {
        // Name
        string Name { get; set; }

        // NumberOfRanges
        int NumberOfRanges { get; set; }
    }
}
