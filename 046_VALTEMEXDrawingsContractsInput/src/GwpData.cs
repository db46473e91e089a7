/*
 * Holds the labels, formatted values and unit for the graph chosen by GwpGraphType, and builds
 * from them the strings the drawing prints. The full constructor clones each of the nine
 * translations and stores the strings as given. Clone passes every value of the source back
 * through that constructor. The ToPrint properties are computed on each read and excluded from
 * XML, so only the raw parts are stored.
 */
namespace VALTEMEX.Drawings.Contracts.Input
{
	using System;
	using System.Xml;
	using System.Xml.Serialization;

	using VALTEMEX.WPF.Core.DataModels;

	[Serializable]
	public class GwpData : ICloneable
	{
		public GwpData()
		{
		}
		public GwpData(
			GwpGraphTypes gwpGraphType,
			TranslatableItem verticalAxisTranslation,
			TranslatableItem horizontalAxisTranslation,
			TranslatableItem capacityTranslation,
			TranslatableItem weighingToleraneTranslation,
			TranslatableItem curveTranslation,
			TranslatableItem safeToWeightAreaTranslation,
			TranslatableItem readabilityPointTranslation,
			TranslatableItem minimumWeightPointTranslation,
			TranslatableItem smallestNetWeightPointTranslation,
			string formattedWeighingTolerance,
			string formattedRepeatability,
			string formattedMinimumWeight,
			string formattedSmallestNetWeight,
			string deviceUnitOfMesure)
		{
			this.GwpGraphType = gwpGraphType;
			// Clone is called without a null check, so every translation argument must be non-null
			// or this throws NullReferenceException. The same holds when Clone copies an instance
			// whose translations were never set.
			this.VerticalAxisTranslation = verticalAxisTranslation.Clone() as TranslatableItem;
			this.HorizontalAxisTranslation = horizontalAxisTranslation.Clone() as TranslatableItem;
			this.CapacityTranslation = capacityTranslation.Clone() as TranslatableItem;
			this.WeighingToleraneTranslation = weighingToleraneTranslation.Clone() as TranslatableItem;
			this.CurveTranslation = curveTranslation.Clone() as TranslatableItem;
			this.SafeToWeightAreaTranslation = safeToWeightAreaTranslation.Clone() as TranslatableItem;
			this.ReadabilityPointTranslation = readabilityPointTranslation.Clone() as TranslatableItem;
			this.MinimumWeightPointTranslation = minimumWeightPointTranslation.Clone() as TranslatableItem;
			this.SmallestNetWeightPointTranslation = smallestNetWeightPointTranslation.Clone() as TranslatableItem;
			this.FormattedWeighingTolerance = formattedWeighingTolerance;
			this.FormattedRepeatability = formattedRepeatability;
			this.FormattedMinimumWeight = formattedMinimumWeight;
			this.FormattedSmallestNetWeight = formattedSmallestNetWeight;
			this.DeviceUnitOfMesure = deviceUnitOfMesure;
		}

		public TranslatableItem VerticalAxisTranslation { get; set; }
		public TranslatableItem HorizontalAxisTranslation { get; set; }
		public TranslatableItem CapacityTranslation { get; set; }
		public TranslatableItem WeighingToleraneTranslation { get; set; }
		public TranslatableItem CurveTranslation { get; set; }
		public TranslatableItem SafeToWeightAreaTranslation { get; set; }
		public TranslatableItem ReadabilityPointTranslation { get; set; }
		public TranslatableItem MinimumWeightPointTranslation { get; set; }
		public TranslatableItem SmallestNetWeightPointTranslation { get; set; }
		public GwpGraphTypes GwpGraphType { get; set; }

		public string FormattedWeighingTolerance { get; set; }
		public string FormattedRepeatability { get; set; }
		public string FormattedMinimumWeight { get; set; }
		public string FormattedSmallestNetWeight { get; set; }
		/// <summary>
		/// Serialized under the element name UnitOfMeasure.
		/// </summary>
		[XmlElement("UnitOfMeasure")]
		public string DeviceUnitOfMesure { get; set; }

		[XmlIgnore]
		public string ReadabilityToPrint
			=> $"{this.FormattedRepeatability} {this.DeviceUnitOfMesure}{Environment.NewLine}{this.ReadabilityPointTranslation?.TranslationValue}";
		[XmlIgnore]
		public string MinimumWeightToPrint
			=> $"{this.FormattedMinimumWeight ?? ""} {(string.IsNullOrWhiteSpace(this.FormattedMinimumWeight) ? "" : this.DeviceUnitOfMesure)}{(string.IsNullOrWhiteSpace(this.FormattedMinimumWeight) ? "" : Environment.NewLine)}{this.MinimumWeightPointTranslation.TranslationValue}";
		[XmlIgnore]
		public string SmallestNetWeightToPrint
			=> $"{this.FormattedSmallestNetWeight} {(string.IsNullOrWhiteSpace(this.FormattedSmallestNetWeight) ? "" : this.DeviceUnitOfMesure)}{(string.IsNullOrWhiteSpace(this.FormattedSmallestNetWeight) ? "" : Environment.NewLine)}{this.SmallestNetWeightPointTranslation.TranslationValue}";
		[XmlIgnore]
		public string HorizontalAxisDescriptionToPrint
			=> $"{this.HorizontalAxisTranslation.TranslationValue} [{this.DeviceUnitOfMesure}]";
		[XmlIgnore]
		public string WeighingTolenraceToPrint
			=> $"{this.WeighingToleraneTranslation.TranslationValue}{(this.GwpGraphType == GwpGraphTypes.ToleranceNotSpecified && string.IsNullOrWhiteSpace(this.FormattedWeighingTolerance) ? "" : ": " + this.FormattedWeighingTolerance)}";

		public object Clone() => new GwpData(this);

		private GwpData(GwpData other)
			: this(other.GwpGraphType, other.VerticalAxisTranslation, other.HorizontalAxisTranslation, other.CapacityTranslation, other.WeighingToleraneTranslation, other.CurveTranslation, other.SafeToWeightAreaTranslation, other.ReadabilityPointTranslation, other.MinimumWeightPointTranslation, other.SmallestNetWeightPointTranslation, other.FormattedWeighingTolerance, other.FormattedRepeatability, other.FormattedMinimumWeight, other.FormattedSmallestNetWeight, other.DeviceUnitOfMesure)
		{
		}
	}
}
