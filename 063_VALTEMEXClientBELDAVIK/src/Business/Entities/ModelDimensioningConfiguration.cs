/*
 * Dimensioner settings for a model: tolerance, minimum and maximum object size, readability,
 * conveyor speed with its unit, dimensioner type and approval number, with Validate accepting any
 * combination.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class ModelDimensioningConfiguration : ModelConfiguration<IModelDimensioningConfiguration>, IModelDimensioningConfiguration
    {
        public Dimension Tolerance { get; set; }
        public Dimension MinObjectSize { get; set; }
        public Dimension MaxObjectSize { get; set; }
        public Dimension Readability { get; set; }
        public double? MaxConveyorSpeed { get; set; }
        public ISpeedUnitOfMeasure ConveyorSpeedUnitOfMeasure { get; set; }
        public IDimensionerType DimensionerType { get; set; }
        /// <summary>
        /// Hides the inherited UnitOfMeasure instead of overriding it, so these are two separate
        /// properties: a caller holding this object as ModelConfiguration reads and writes the base
        /// one and never sees the value set here.
        /// </summary>
        public new ILengthUnitOfMeasure UnitOfMeasure { get; set; }

        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string ApprovalNumber { get; set; }
    }
}
