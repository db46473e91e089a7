/*
 * Weighing configuration for one device, with range type, class, unit and instrument type. It has
 * four capacity slots and four D slots, of which only the first of each is required, plus four
 * optional E values. It matches ModelWeighingConfiguration field for field except
 * WeighingPanTechnology, but it hangs off an IDevice and adds ServerId and CellId.
 */
#region Using statements
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class DeviceWeighingConfiguration : DataEntityBase<IDeviceWeighingConfiguration>, IDeviceWeighingConfiguration
    {
        public virtual long? ServerId { get; set; }
        public virtual string Name { get; set; }
        public virtual IDevice Device { get; set; }
        public virtual IRangeType RangeType { get; set; }
        public virtual IClass Class { get; set; }
        public virtual IUnitOfMeasure UnitOfMeasure { get; set; }
        public virtual string CellId { get; set; }
        /// <summary>
        /// Capacity1 and D1 are non-nullable, so they read 0 until set. The other slots stay null
        /// when unused.
        /// </summary>
        public virtual decimal Capacity1 { get; set; }
        public virtual decimal? Capacity2 { get; set; }
        public virtual decimal? Capacity3 { get; set; }
        public virtual decimal? Capacity4 { get; set; }
        public virtual decimal D1 { get; set; }
        public virtual decimal? D2 { get; set; }
        public virtual decimal? D3 { get; set; }
        public virtual decimal? D4 { get; set; }
        public virtual decimal? E1 { get; set; }
        public virtual decimal? E2 { get; set; }
        public virtual decimal? E3 { get; set; }
        public virtual decimal? E4 { get; set; }
        /// <summary>
        /// DataHasChanged and CustomConfiguration are plain flags with no logic behind them here.
        /// </summary>
        public virtual bool DataHasChanged { get; set; }
        public virtual bool CustomConfiguration { get; set; }
        public virtual IInstrumentType InstrumentType { get; set; }
        /// <summary>
        /// Stored apart from the slots, and nothing here checks that it agrees with how many slots
        /// are filled.
        /// </summary>
        public virtual int Ranges { get; set; }
    }
}
