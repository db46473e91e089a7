/*
 * Weighing setup of one device, holding a name, range type, class, unit of measure, cell id,
 * instrument type and a custom-configuration flag. It stores up to four ranges of capacity, D and
 * E values, and Ranges gives their count as an int.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDeviceWeighingConfiguration : IEntity, IEntity<IDeviceWeighingConfiguration>
    {
        long? ServerId { get; set; }
        string Name { get; set; }
        IDevice Device { get; set; }
        IRangeType RangeType { get; set; }
        IClass Class { get; set; }
        IUnitOfMeasure UnitOfMeasure { get; set; }
        string CellId { get; set; }
        /// <summary>
        /// Capacity1 and D1 are non-nullable, while E1 and every value for ranges 2 to 4 are
        /// nullable.
        /// </summary>
        decimal Capacity1 { get; set; }
        decimal? Capacity2 { get; set; }
        decimal? Capacity3 { get; set; }
        decimal? Capacity4 { get; set; }
        decimal D1 { get; set; }
        decimal? D2 { get; set; }
        decimal? D3 { get; set; }
        decimal? D4 { get; set; }
        decimal? E1 { get; set; }
        decimal? E2 { get; set; }
        decimal? E3 { get; set; }
        decimal? E4 { get; set; }
        bool DataHasChanged { get; set; }
        bool CustomConfiguration { get; set; }
        IInstrumentType InstrumentType { get; set; }

        int Ranges { get; set; }
    }
}
