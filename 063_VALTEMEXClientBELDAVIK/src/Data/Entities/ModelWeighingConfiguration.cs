/*
 * Default weighing configuration held per model rather than per device. It has range type, class,
 * unit and instrument type, four capacity and D slots, and four optional E values. Capacity1 and
 * D1 are non-nullable decimals and read 0 until set, while the other slots stay null when unused.
 */
#region Using statements
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ModelWeighingConfiguration : DataEntityBase<IModelWeighingConfiguration>, IModelWeighingConfiguration
    {
        public virtual string Name { get; set; }
        public virtual IModel Model { get; set; }
        public virtual IRangeType RangeType { get; set; }
        public virtual IClass Class { get; set; }
        public virtual IUnitOfMeasure UnitOfMeasure { get; set; }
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
        public virtual IInstrumentType InstrumentType { get; set; }
        /// <summary>
        /// Stored apart from the slots, and nothing here checks that it agrees with how many slots
        /// are filled.
        /// </summary>
        public virtual int Ranges { get; set; }
        /// <summary>
        /// A nullable int that appears only here, not in the device configuration, and this class
        /// gives its values no meaning.
        /// </summary>
        public virtual int? WeighingPanTechnology { get; set; }
        public virtual bool DataHasChanged { get; set; }
        public virtual bool CustomConfiguration { get; set; }
    }
}
