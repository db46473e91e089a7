/*
 * Links an instrument type to a model type with a maximum range and three Allow flags, and builds
 * Key from the pair.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class ModelTypeInstrument : EntityBase<IModelTypeInstrument>, IModelTypeInstrument, ICacheable
    {
        public IInstrumentType InstrumentType { get; set; }
        public IModelType ModelType { get; set; }
        public int? MaxRange { get; set; }
        public bool AllowClass { get; set; }
        public bool AllowConfiguration { get; set; }
        public bool AllowUnitOfMeasure { get; set; }

        public string Key
        {
            // Plain concatenation with no separator, so ToString results of "A" and "B" give "AB";
            // both references must be set first, or reading Key throws NullReferenceException.
            get { return ModelType.ToString() + InstrumentType.ToString(); }
        }

        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
