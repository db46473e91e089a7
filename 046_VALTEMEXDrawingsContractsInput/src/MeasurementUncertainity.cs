namespace VALTEMEX.Drawings.Contracts.Input;

using System;
using VALTEMEX.WPF.Core.DataModels;

/// <summary>
/// An calculation result instance.
/// </summary>
[Serializable]
public class MeasurementUncertainity : ICloneable
{
	/// <summary>
	/// Initializes a new instance of the <see cref="MeasurementUncertainity"/> class.
	/// </summary>
	public MeasurementUncertainity()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="MeasurementUncertainity"/> class.
	/// </summary>
	/// <param name="testId">The id just to guarantee keeping the measurement results in theri groups.</param>
	/// <param name="option">The option, for instance "Ascending".</param>
	/// <param name="translatedOption">The translated option, for instance "Aufsteigend" for 'german' translation.</param>
	/// <param name="absoluteUncertainty">The absolute uncertainty.</param>
	/// <param name="relativeUncertainty">The relative uncertainty.</param>
	/// <param name="netIndictionValue">The net indiction value.</param>
	/// <param name="netIndicationUom">The net indication uom.</param>
	/// <param name="absoluteUncertaintyUom">The absolute uncertainty uom.</param>
	/// <param name="isLabelPoint">Indicates whether this is a label point that shall not be drawn, e.g. if the net load is 0.</param>
	public MeasurementUncertainity(
		Guid testId,
		string option,
		TranslatableItem translatedOption,
		double? absoluteUncertainty,
		double? relativeUncertainty,
		double netIndictionValue,
		string netIndicationUom,
		string absoluteUncertaintyUom,
		bool isLabelPoint)
	{
		// Values are stored exactly as given. Both uncertainties may be null and stay null, while
		// the net indication value is always present.
		this.TestId = testId;
		// The translated option is stored by reference, so an instance made by Clone shares this
		// same object. The other fields are values or immutable strings.
		this.TranslatedOption = translatedOption;
		this.Option = option;
		this.AbsoluteUncertainty = absoluteUncertainty;
		this.RelativeUncertanity = relativeUncertainty;
		this.NetIndicationValue = netIndictionValue;
		this.NetIndicationUom = netIndicationUom;
		this.AbsoluteUncertaintyUom = absoluteUncertaintyUom;
		this.IsLabelPoint = isLabelPoint;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="MeasurementUncertainity"/> class.
	/// </summary>
	/// <param name="other">The other.</param>
	private MeasurementUncertainity(MeasurementUncertainity other)
		: this(other.TestId, other.Option, other.TranslatedOption, other.AbsoluteUncertainty, other.RelativeUncertanity, other.NetIndicationValue, other.NetIndicationUom, other.AbsoluteUncertaintyUom, other.IsLabelPoint)
	{
	}

	/// <summary>
	/// Gets or sets the absolute uncertainty of the measurement setting.
	/// </summary>
	public double? AbsoluteUncertainty { get; set; }

	/// <summary>
	/// Gets or sets the relative uncertainty of the measurement setting.
	/// </summary>
	public double? RelativeUncertanity { get; set; }

	/// <summary>
	/// Gets or sets the net indiction value.
	/// </summary>
	public double NetIndicationValue { get; set; }

	/// <summary>
	/// Gets or sets the Unit of Measurements of the NetIndicationValue.
	/// </summary>
	/// <value>
	/// The net indication uom.
	/// </value>
	public string NetIndicationUom { get; set; }

	/// <summary>
	/// Gets or sets the Unit of Measurement of the AbsoluteUncertainty.
	/// </summary>
	public string AbsoluteUncertaintyUom { get; set; }

	/// <summary>
	/// Gets or sets the test id.
	/// </summary>
	public Guid TestId { get; set; }

	/// <summary>
	/// Gets or sets the translated option.
	/// </summary>
	public TranslatableItem TranslatedOption { get; set; }

	/// <summary>
	/// Gets or sets the option.
	/// </summary>
	public string Option { get; set; }

	/// <summary>
	/// Gets a value indicating whether this instance is a label point that shall not be drawn, e.g. if the net load is 0. Set by calling class.
	/// </summary>
	public bool IsLabelPoint { get; set; }

	/// <summary>
	/// Creates a new object that is a copy of the current instance.
	/// </summary>
	/// <returns>
	/// A new object that is a copy of this instance.
	/// </returns>
	public object Clone()
	{
		// Copying goes through the private constructor, which forwards every property to the
		// public one. A new property has to be added in both places, or clones will not carry it.
		return new MeasurementUncertainity(this);
	}
}
