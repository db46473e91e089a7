/*
 * Names a range type and states how many ranges it has.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IRangeType : IEntity, IEntity<IRangeType>
    {
        string Name { get; set; }
        int NumberOfRanges { get; set; }
    }
}
