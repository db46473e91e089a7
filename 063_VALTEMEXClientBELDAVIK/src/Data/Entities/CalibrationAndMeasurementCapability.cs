/*
 * Stores one calibration and measurement capability: a server id, a service provider number, and
 * optional interpolation, linear, step and test load values, each with a unit-of-measure string.
 * Instances come from the CreateNewCmc factory or the parameterless constructor. After that, only
 * Update changes them, because every setter is protected. Every member is virtual, so subclasses
 * can override it.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class CalibrationAndMeasurementCapability
    {
        /// <summary>
        /// Builds a capability from server values and puts cmcServerId into ServerCmcId. CmcId is
        /// not set, so it stays 0. Only substitution and testLoadMoreThanValue are non-nullable,
        /// and the other numbers may be null.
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
            string unitOfMeasureMoreThan
            )
        {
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
                           UnitOfMeasureMoreThan = unitOfMeasureMoreThan
                       };
        }

        /// <summary>
        /// Local key, never assigned in this class, so it reads 0 until set through the protected
        /// setter.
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
        /// Server-side id. Update leaves it alone, so it keeps the value the factory gave it.
        /// </summary>
        public virtual int ServerCmcId { get; protected set; }

        public virtual string ServiceProviderNumber { get; protected set; }

        public virtual string StepUnitOfMeasure { get; protected set; }

        public virtual decimal? StepValue { get; protected set; }

        public virtual bool Substitution { get; protected set; }

        public virtual decimal? TestLoadLessThanOrEqualValue { get; protected set; }

        /// <summary>
        /// Unlike TestLoadLessThanOrEqualValue, this value is not nullable, so it always holds a
        /// number, 0 by default.
        /// </summary>
        public virtual decimal TestLoadMoreThanValue { get; protected set; }

        public virtual string UnitOfMeasureLessThanOrEqual { get; protected set; }

        public virtual string UnitOfMeasureMoreThan { get; protected set; }

        /// <summary>
        /// Leaves every property at its default (null, 0 or false) and allows instances to be
        /// created without the factory.
        /// </summary>
        public CalibrationAndMeasurementCapability()
        {
        }

        /// <summary>
        /// Overwrites each value property with the contract's value, nulls included, but leaves
        /// CmcId and ServerCmcId unchanged, so identity survives an update. A null contract throws
        /// on the first read, before any field changes.
        /// </summary>
        public virtual void Update(VALTEMEX.Client.BELDAVIK.Contracts.CalibrationAndMeasurementCapabilityContract contract)
        {
            this.InterpolationUnitOfMeasure1 = contract.InterpolationUnitOfMeasure1;
            this.InterpolationUnitOfMeasure2 = contract.InterpolationUnitOfMeasure2;
            this.InterpolationValue1 = contract.InterpolationValue1;
            this.InterpolationValue2 = contract.InterpolationValue2;
            this.LinearInterceptUnitOfMeasure = contract.LinearInterceptUnitOfMeasure;
            this.LinearInterceptValue = contract.LinearInterceptValue;
            this.LinearSlopeValue = contract.LinearSlopeValue;
            this.ServiceProviderNumber = contract.ServiceProviderNumber;
            this.StepUnitOfMeasure = contract.StepUnitOfMeasure;
            this.StepValue = contract.StepValue;
            this.Substitution = contract.Substitution;
            this.TestLoadLessThanOrEqualValue = contract.TestLoadLessThanOrEqualValue;
            this.TestLoadMoreThanValue = contract.TestLoadMoreThanValue;
            this.UnitOfMeasureLessThanOrEqual = contract.UnitOfMeasureLessThanOrEqual;
            this.UnitOfMeasureMoreThan = contract.UnitOfMeasureMoreThan;
        }
    }
}
