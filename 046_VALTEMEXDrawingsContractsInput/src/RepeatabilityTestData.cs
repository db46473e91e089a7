namespace VALTEMEX.Drawings.Contracts.Input;

using System;
using System.Xml.Serialization;
using VALTEMEX.WPF.Core.DataModels;

/// <summary>
/// Test data container for repeatability diagram. Holds deviation, tolerances and the option.
/// </summary>
[Serializable]
public class RepeatabilityTestData : TestData
{
	/// <summary>
	/// Initializes a new instance of the <see cref="RepeatabilityTestData"/> class.
	/// </summary>
	public RepeatabilityTestData()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="RepeatabilityTestData"/> class.
	/// </summary>
	/// <param name="testId">The test id.</param>
	/// <param name="option">The option.</param>
	/// <param name="translatedOption">The translated option.</param>
	/// <param name="deviationInReadability">The indication deviation, i.e. the deviation of the indication value from the nominal load.</param>
	/// <param name="toleranceInReadability">The permissible tolerance error of the measurement scale in terms of <see cref="TestData.NetLoadValue"/>.</param>
	/// <param name="scaleRangeReadabilityPrecisionInGrams">The  Readability of the scale, measured in grams.</param>
	public RepeatabilityTestData(
		Guid testId,
		string option,
		TranslatableItem translatedOption,
		double deviationInReadability,
		double? toleranceInReadability,
		int scaleRangeReadabilityPrecisionInGrams)
		: base(testId, option, translatedOption, scaleRangeReadabilityPrecisionInGrams)
	{
		// A null tolerance means none applies, and IsOutsideTolerance is then false whatever the
		// deviation.
		ToleranceInReadability = toleranceInReadability;
		DeviationInReadability = deviationInReadability;
	}

	/// <summary>Initializes a new instance of the <see cref="RepeatabilityTestData" /> class as a copy of another instance.</summary>
	/// <param name="other">The other.</param>
	private RepeatabilityTestData(RepeatabilityTestData other)
		: this(
			other.TestId,
			other.Option,
			other.TranslatedOption,
			other.DeviationInReadability,
			other.ToleranceInReadability,
			other.ScaleRangeReadabilityPrecisionInGrams)
	{
	}

	#region Public Properties

	/// <summary>
	/// Gets the permissible tolerance.
	/// </summary>
	/// <value>The permissible tolerance.</value>
	[XmlElement(IsNullable = true)]
	public double? ToleranceInReadability { get; set; }

	/// <summary>
	/// Gets the deviation in readability.
	/// </summary>
	public double DeviationInReadability { get; set; }

	/// <summary>
	/// Gets a value indicating whether this instance is outside tolerance.
	/// </summary>
	/// <value>
	/// true if this instance is outside tolerance; otherwise, false.
	/// </value>
	[XmlIgnore]
	public override bool IsOutsideTolerance
	{
		// Derived from tolerance and deviation, so it has no setter and is left out of XML.
		get
		{
			// Only a strictly greater deviation counts: tolerance 2 with deviation 3 gives true,
			// while deviation 2 gives false. The signed deviation is compared, so -5 against a
			// tolerance of 2 gives false.
			return this.ToleranceInReadability != null && this.ToleranceInReadability.Value < this.DeviationInReadability;
		}
	}

	#endregion

	/// <summary>Creates a new object that is a copy of the current instance.</summary>
	/// <returns>A new object that is a copy of this instance.</returns>
	public override object Clone()
	{
		// Returns a RepeatabilityTestData, which the cast in RepeatabilityGraphData relies on. The
		// translated option reference is passed on, not cloned.
		return new RepeatabilityTestData(this);
	}
}
