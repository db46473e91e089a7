/*
 * One capability row describing measurement limits over a test load range. All properties are
 * virtual, so subclasses can override them, and nullable decimals let parts of the definition be
 * absent.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    [Serializable]
	public class CalibrationAndMeasurementCapability
	{
		#region Properties

		[DataMember]
		public virtual int CmcId { get; set; }

		[DataMember]
		public virtual bool Deleted { get; set; }

		[DataMember]
		public virtual string InterpolationUnitOfMeasure1 { get; set; }

		[DataMember]
		public virtual string InterpolationUnitOfMeasure2 { get; set; }

		/// <summary>
		/// The two interpolation points are optional pairs; each value has its own unit string in
		/// InterpolationUnitOfMeasure1 or InterpolationUnitOfMeasure2.
		/// </summary>
		[DataMember]
		public virtual decimal? InterpolationValue1 { get; set; }

		[DataMember]
		public virtual decimal? InterpolationValue2 { get; set; }

		[DataMember]
		public virtual string LinearInterceptUnitOfMeasure { get; set; }

		/// <summary>
		/// The linear slope and intercept are both optional. Only the intercept has a unit field;
		/// the slope has none.
		/// </summary>
		[DataMember]
		public virtual decimal? LinearInterceptValue { get; set; }

		[DataMember]
		public virtual decimal? LinearSlopeValue { get; set; }

		[DataMember]
		public virtual int SequenceNumber { get; set; }

		[DataMember]
		public virtual string ServiceProviderNumber { get; set; }

		[DataMember]
		public virtual string StepUnitOfMeasure { get; set; }

		[DataMember]
		public virtual decimal? StepValue { get; set; }

		[DataMember]
		public virtual bool Substitution { get; set; }

		/// <summary>
		/// The upper load bound may be null, while the lower bound TestLoadMoreThanValue below is a
		/// plain decimal and always has a value, 0 if unset. Each bound has its own unit string.
		/// </summary>
		[DataMember]
		public virtual decimal? TestLoadLessThanOrEqualValue { get; set; }

		[DataMember]
		public virtual decimal TestLoadMoreThanValue { get; set; }

		[DataMember]
		public virtual string UnitOfMeasureLessThanOrEqual { get; set; }

		[DataMember]
		public virtual string UnitOfMeasureMoreThan { get; set; }

		[DataMember]
		public virtual string WeightSetType { get; set; }

		[DataMember]
		public virtual string WeightSetClass { get; set; }
		#endregion
	}
}
