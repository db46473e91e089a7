/*
 * Carries one calibration and measurement capability record as a data contract. It holds paired
 * interpolation values with their units, a linear slope and intercept, a step value and test-load
 * bounds, keyed by ServerCmcId.
 */
using System.Runtime.Serialization;


namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    /// <summary>
    /// With DataContract, the serializer writes only members marked DataMember. Every property here
    /// is marked, so a new property added without the attribute would drop out of serialized
    /// payloads.
    /// </summary>
    [DataContract]
    public class CalibrationAndMeasurementCapabilityContract
    {
        [DataMember]
        public virtual string InterpolationUnitOfMeasure1 { get; set; }

        [DataMember]
        public virtual string InterpolationUnitOfMeasure2 { get; set; }

        [DataMember]
        public virtual decimal? InterpolationValue1 { get; set; }

        [DataMember]
        public virtual decimal? InterpolationValue2 { get; set; }

        [DataMember]
        public virtual string LinearInterceptUnitOfMeasure { get; set; }

        [DataMember]
        public virtual decimal? LinearInterceptValue { get; set; }

        [DataMember]
        public virtual decimal? LinearSlopeValue { get; set; }

        [DataMember]
        public virtual int ServerCmcId { get; set; }

        [DataMember]
        public virtual string ServiceProviderNumber { get; set; }

        [DataMember]
        public virtual string StepUnitOfMeasure { get; set; }

        [DataMember]
        public virtual decimal? StepValue { get; set; }

        [DataMember]
        public virtual bool Substitution { get; set; }

        [DataMember]
        public virtual decimal? TestLoadLessThanOrEqualValue { get; set; }

        /// <summary>
        /// Unlike the other numeric values this one is not nullable, so an absent value reads as 0
        /// rather than null.
        /// </summary>
        [DataMember]
        public virtual decimal TestLoadMoreThanValue { get; set; }

        [DataMember]
        public virtual string UnitOfMeasureLessThanOrEqual { get; set; }

        [DataMember]
        public virtual string UnitOfMeasureMoreThan { get; set; }

        /// <summary>
        /// Nullable, so null is a third state distinct from false.
        /// </summary>
        [DataMember]
        public virtual bool? Deleted { get; set; }
    }
}
