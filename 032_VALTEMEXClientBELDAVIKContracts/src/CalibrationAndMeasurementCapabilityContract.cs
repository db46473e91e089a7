/*
 * Describes one calibration and measurement capability for the data-contract serializer. Every
 * property carries DataMember, so all of them are written and read, and the virtual modifiers let
 * a derived type override any accessor.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Client.BELDAVIK.Contracts
{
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

        /// <summary>
        /// ServerCmcId is a non-nullable int, so an instance that never had it set reads as 0.
        /// </summary>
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
        /// Unlike the nullable TestLoadLessThanOrEqualValue, this is a plain decimal, so when unset
        /// it reads as 0 rather than null, and a reader cannot tell 0 from absent.
        /// </summary>
        [DataMember]
        public virtual decimal TestLoadMoreThanValue { get; set; }

        [DataMember]
        public virtual string UnitOfMeasureLessThanOrEqual { get; set; }

        [DataMember]
        public virtual string UnitOfMeasureMoreThan { get; set; }

        /// <summary>
        /// Deleted has three states, with null distinct from false, whereas Substitution is a plain
        /// bool that defaults to false.
        /// </summary>
        [DataMember]
        public virtual bool? Deleted { get; set; }

        [DataMember]
        public virtual string WeightSetType { get; set; }

        [DataMember]
        public virtual string WeightSetClass { get; set; }
    }
}
