/*
 * Describes one error-of-indication point: test load, deviation and extended uncertainty with
 * their units, plus whether the point carries a label. It adds these to the shared test data and
 * copies them through its public copy constructor.
 */
namespace VALTEMEX.Drawings.Contracts.Input
{
	using System;
	using System.Xml.Serialization;

	using VALTEMEX.WPF.Core.DataModels;

	[Serializable]
	public class ErrorOfIndicationTestData : TestData
	{
		public ErrorOfIndicationTestData()
		{
		}

		/// <summary>
		/// Always passes 0 for the base's precision argument.
		/// </summary>
		public ErrorOfIndicationTestData(Guid testId, string option, TranslatableItem translatedOption, double testLoad, double deviation, double extendedUncertainty, string testLoadUom, string deviationUnitOfMeasure, bool isLabelPoint) : base(testId, option, translatedOption, 0)
		{
			this.TestLoad = testLoad;
			this.Deviation = deviation;
			this.ExtendedUncertainty = extendedUncertainty;
			this.TestLoadUom = testLoadUom;
			this.DeviationUnitOfMeasue = deviationUnitOfMeasure;
			this.IsLabelPoint = isLabelPoint;
		}

		public ErrorOfIndicationTestData(ErrorOfIndicationTestData other) : this(other.TestId, other.Option, other.TranslatedOption, other.TestLoad, other.Deviation, other.ExtendedUncertainty, other.TestLoadUom, other.DeviationUnitOfMeasue, other.IsLabelPoint)
		{
		}

		/// <summary>
		/// Serialized under the EOI-prefixed element names instead of the property names.
		/// </summary>
		[XmlElement("EOITestLoad")]
		public double TestLoad { get; set; }
		[XmlElement("EOIDeviation")]
		public double Deviation { get; set; }
		public double ExtendedUncertainty { get; set; }
		public string TestLoadUom { get; set; }
		public string DeviationUnitOfMeasue { get; set; }
		public bool IsLabelPoint { get; set; }
		[XmlIgnore]
		public override bool IsOutsideTolerance => false;

		public override object Clone() => new ErrorOfIndicationTestData(this);
	}
}
