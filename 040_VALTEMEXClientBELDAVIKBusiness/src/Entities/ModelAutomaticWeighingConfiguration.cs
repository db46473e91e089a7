/*
 * Carries a model's automatic weighing setup as plain settable properties: the model, weighing
 * type and class, lane layout, units for mass, speed and length, belt speed, lane width,
 * direction, and child configurations held as a JSON string.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind IModelAutomaticWeighingConfiguration; Validate accepts every instance.
    /// </summary>
    internal class ModelAutomaticWeighingConfiguration : EntityBase<IModelAutomaticWeighingConfiguration>, IModelAutomaticWeighingConfiguration
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // No property is checked, so null references, zero lanes or a negative belt speed all
            // pass.
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region IModelAutomaticWeighingConfiguration Members

        public string Name { get; set; }
        public IModel Model { get; set; }
        public IAutomaticWeighingType AutomaticWeighingType { get; set; }
        public int NumberOfLanes { get; set; }
        /// <summary>
        /// Unlike the int counts around it, ServerId can be null.
        /// </summary>
        public int? ServerId { get; set; }
        public int WeighingConveyorsPerLanes { get; set; }
        public IAutomaticWeighingClass Class { get; set; }
        public IUnitOfMeasure Mass { get; set; }
        public ISpeedLengthUnitOfMeasure SpeedLength { get; set; }
        public ISpeedTimeUnitOfMeasure SpeedTime { get; set; }
        public ILengthUnitOfMeasure Length { get; set; }
        /// <summary>
        /// Child configurations stay a single JSON string; nothing in this class parses or checks
        /// it.
        /// </summary>
        public string ChildConfigurationsJson { get; set; }
        /// <summary>
        /// MaxBeltSpeed and LaneWidth are bare decimals with no unit of their own; the unit
        /// properties above are separate values.
        /// </summary>
        public decimal MaxBeltSpeed { get; set; }
        public decimal LaneWidth { get; set; }
        public bool IsBidirectional { get; set; }

        #endregion IModelAutomaticWeighingConfiguration Members
    }
}
