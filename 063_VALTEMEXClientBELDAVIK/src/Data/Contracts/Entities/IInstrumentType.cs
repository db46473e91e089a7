/*
 * Declares an instrument type entity as a code and description pair.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IInstrumentType : IEntity, IEntity<IInstrumentType>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
