/*
 * Attaches ILocalization's description and language to one instrument type.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IInstrumentTypeLocalization : ILocalization, IEntity, IEntity<IInstrumentTypeLocalization>
    {
        IInstrumentType InstrumentType { get; set; }
    }
}
