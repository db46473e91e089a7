/*
 * Describes one calibration and measurement capability held on the client. It can be built only
 * through CreateNewCmc and changed only through Update, because every property setter is
 * protected. Unlike the other entities here, it has no data entity base and implements no entity
 * interface. Its fields describe test load limits with their units, interpolation points, a linear
 * intercept and slope, a step, and the type and class of a weight set.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using VALTEMEX.Client.BELDAVIK.Contracts;

    /// <summary>
    /// Original contract is <see cref="CalibrationAndMeasurementCapabilityContract"/>
    /// </summary>
    public class CalibrationAndMeasurementCapability
    {
        /// <summary>
        /// Fills every property except CmcId, which keeps its default of 0. The server-side id is
        /// taken from cmcServerId, and the parameter order does not match the order of the
        /// assignments.
        /// </summary>
        public static CalibrationAndMeasurementCapability CreateNewCmc(
            int cmcServerId,
            string serviceProviderNumber,
            string interpolationUnitOfMeasure1,
            string interpolationUnitOfMeasure2,
            decimal? interpolationValue1,
            decimal? interpolationValue2,
            string linearInterceptUnitOfMeasure,
            decimal? linearInterceptValue,
            decimal? linearSlopeValue,
            string stepUnitOfMeasure,
            decimal? stepValue,
            bool substitution,
            decimal? testLoadLessThanOrEqualValue,
            decimal testLoadMoreThanValue,
            string unitOfMeasureLessThanOrEqual,
            string unitOfMeasureMoreThan,
            string weightSetType,
            string weightSetClass)
        {
            // An object initializer is allowed to set the protected setters here because the code
            // runs inside the class itself.
            return new CalibrationAndMeasurementCapability
                       {
                           ServerCmcId = cmcServerId,
                           InterpolationUnitOfMeasure1 = interpolationUnitOfMeasure1,
                           InterpolationUnitOfMeasure2 = interpolationUnitOfMeasure2,
                           InterpolationValue1 = interpolationValue1,
                           InterpolationValue2 = interpolationValue2,
                           LinearInterceptUnitOfMeasure = linearInterceptUnitOfMeasure,
                           LinearInterceptValue = linearInterceptValue,
                           LinearSlopeValue = linearSlopeValue,
                           ServiceProviderNumber = serviceProviderNumber,
                           StepUnitOfMeasure = stepUnitOfMeasure,
                           StepValue = stepValue,
                           Substitution = substitution,
                           TestLoadLessThanOrEqualValue = testLoadLessThanOrEqualValue,
                           TestLoadMoreThanValue = testLoadMoreThanValue,
                           UnitOfMeasureLessThanOrEqual = unitOfMeasureLessThanOrEqual,
                           UnitOfMeasureMoreThan = unitOfMeasureMoreThan,
                           WeightSetType = weightSetType,
                           WeightSetClass = weightSetClass
                       };
        }

        /// <summary>
        /// No code in this class assigns this key; only CreateNewCmc, Update and subclasses can
        /// write to the properties.
        /// </summary>
        public virtual int CmcId { get; protected set; }

        public virtual string InterpolationUnitOfMeasure1 { get; protected set; }

        public virtual string InterpolationUnitOfMeasure2 { get; protected set; }

        public virtual decimal? InterpolationValue1 { get; protected set; }

        public virtual decimal? InterpolationValue2 { get; protected set; }

        public virtual string LinearInterceptUnitOfMeasure { get; protected set; }

        public virtual decimal? LinearInterceptValue { get; protected set; }

        public virtual decimal? LinearSlopeValue { get; protected set; }

        /// <summary>
        /// This is the server's identifier for the capability. Update leaves it unchanged, so a
        /// record stays tied to the server id it was created with.
        /// </summary>
        public virtual int ServerCmcId { get; protected set; }

        public virtual string ServiceProviderNumber { get; protected set; }

        public virtual string StepUnitOfMeasure { get; protected set; }

        public virtual decimal? StepValue { get; protected set; }

        public virtual bool Substitution { get; protected set; }

        /// <summary>
        /// The upper bound of the load range is nullable, while the lower bound,
        /// TestLoadMoreThanValue, always has a value.
        /// </summary>
        public virtual decimal? TestLoadLessThanOrEqualValue { get; protected set; }

        public virtual decimal TestLoadMoreThanValue { get; protected set; }

        public virtual string UnitOfMeasureLessThanOrEqual { get; protected set; }

        public virtual string UnitOfMeasureMoreThan { get; protected set; }

        public virtual string WeightSetType { get; protected set; }

        public virtual string WeightSetClass { get; protected set; }

        /// <summary>
        /// Overwrites every descriptive field from the contract but leaves CmcId and ServerCmcId
        /// alone. The contract must not be null, because its first property read would throw.
        /// </summary>
        public virtual void Update(CalibrationAndMeasurementCapabilityContract contract)
        {
            this.InterpolationUnitOfMeasure1 = contract.InterpolationUnitOfMeasure1;
            this.InterpolationUnitOfMeasure2 = contract.InterpolationUnitOfMeasure2;
            this.InterpolationValue1 = contract.InterpolationValue1;
            this.InterpolationValue2 = contract.InterpolationValue2;
            this.LinearInterceptUnitOfMeasure = contract.LinearInterceptUnitOfMeasure;
            this.LinearInterceptValue = contract.LinearInterceptValue;
            this.LinearSlopeValue = contract.LinearSlopeValue;
            // The service provider number can change on update, unlike the two identifiers.
            this.ServiceProviderNumber = contract.ServiceProviderNumber;
            this.StepUnitOfMeasure = contract.StepUnitOfMeasure;
            this.StepValue = contract.StepValue;
            this.Substitution = contract.Substitution;
            this.TestLoadLessThanOrEqualValue = contract.TestLoadLessThanOrEqualValue;
            // The contract value is copied into the non-nullable lower load bound.
            this.TestLoadMoreThanValue = contract.TestLoadMoreThanValue;
            this.UnitOfMeasureLessThanOrEqual = contract.UnitOfMeasureLessThanOrEqual;
            this.UnitOfMeasureMoreThan = contract.UnitOfMeasureMoreThan;
            this.WeightSetType = contract.WeightSetType;
            this.WeightSetClass = contract.WeightSetClass;
        }
    }
}
