/*
 * Carries a model's weighing setup as plain settable properties: model, range type, class, unit of
 * measure, instrument type and up to four capacity, D and E values, with a range count and a
 * custom-configuration flag.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind IModelWeighingConfiguration; Validate accepts every instance.
    /// </summary>
    internal class ModelWeighingConfiguration : EntityBase<IModelWeighingConfiguration>, IModelWeighingConfiguration
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Nothing is checked, so a zero Capacity1 or a null UnitOfMeasure still passes.
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region IModelWeighingConfiguration Members

        public string Name { get; set; }
        public IModel Model { get; set; }
        public IRangeType RangeType { get; set; }
        public IClass Class { get; set; }
        public IUnitOfMeasure UnitOfMeasure { get; set; }
        /// <summary>
        /// Only Capacity1 and D1 are required values; Capacity2 to Capacity4, D2 to D4 and all of
        /// E1 to E4 are nullable and can stay null.
        /// </summary>
        public decimal Capacity1 { get; set; }
        public decimal? Capacity2 { get; set; }
        public decimal? Capacity3 { get; set; }
        public decimal? Capacity4 { get; set; }
        public decimal D1 { get; set; }
        public decimal? D2 { get; set; }
        public decimal? D3 { get; set; }
        public decimal? D4 { get; set; }
        public decimal? E1 { get; set; }
        public decimal? E2 { get; set; }
        public decimal? E3 { get; set; }
        public decimal? E4 { get; set; }
        public IInstrumentType InstrumentType { get; set; }
        /// <summary>
        /// Ranges is a separate int; nothing here keeps it in step with RangeType or with how many
        /// capacities are set.
        /// </summary>
        public int Ranges { get; set; }
        public bool CustomConfiguration { get; set; }
        /// <summary>
        /// Nullable, so a configuration may carry no value here.
        /// </summary>
        public int? WeighingPanTechnology { get; set; }

        #endregion IModelWeighingConfiguration Members
    }
}
