/*
 * Adds a rounded deviation, an optional rounded tolerance and an optional centre-reading flag to
 * the shared test data, and derives from them whether a point is out of tolerance.
 */
namespace VALTEMEX.Drawings.Contracts.Input
{
	using System;
	using System.Xml.Serialization;

	using VALTEMEX.WPF.Core.DataModels;

	[Serializable]
	public class EccentricityTestData : TestData
	{
		public EccentricityTestData()
		{
		}

		public EccentricityTestData(Guid testId, string option, TranslatableItem translatedOption, int roundedDeviationInReadability, int? roundedToleranceInReadability, int scaleRangeReadabilityPrecisionInGrams, bool? hideCenterReading) : base(testId, option, translatedOption, scaleRangeReadabilityPrecisionInGrams)
		{
			this.RoundedToleranceInReadability = roundedToleranceInReadability;
			this.RoundedDeviationInReadability = roundedDeviationInReadability;
			this.HideCenterReading = hideCenterReading;
		}

		/// <summary>
		/// With IsNullable set, the XML serializer writes a nil element for null instead of leaving
		/// the element out.
		/// </summary>
		[XmlElement(IsNullable = true)]
		public bool? HideCenterReading { get; set; }

		[XmlElement(IsNullable = true)]
		public int? RoundedToleranceInReadability { get; set; }
		public int RoundedDeviationInReadability { get; set; }

		[XmlIgnore]
		public override bool IsOutsideTolerance => this.RoundedToleranceInReadability != null && this.RoundedToleranceInReadability < this.RoundedDeviationInReadability;

		public override object Clone() => new EccentricityTestData(this);

		private EccentricityTestData(EccentricityTestData other) : this(other.TestId, other.Option, other.TranslatedOption, other.RoundedDeviationInReadability, other.RoundedToleranceInReadability, other.ScaleRangeReadabilityPrecisionInGrams, other.HideCenterReading)
		{
		}
	}
}
