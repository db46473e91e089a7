namespace VALTEMEX.Drawings.Contracts.Input;

using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.WPF.Core.DataModels;

/// <summary>
/// Input for MeasurementUncertainty-Diagram.
/// </summary>
[Serializable]
public class MeasurementUncertainties : ICloneable
{
	/// <summary>
	/// Initializes a new instance of the <see cref="MeasurementUncertainties"/> class.
	/// </summary>
	public MeasurementUncertainties()
	{
		// Start with an empty list so items can be added, also by a deserializer, without a null
		// check.
		this.MeasurementUncertainities = new ();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="MeasurementUncertainties"/> class.
	/// </summary>
	/// <param name="relativeUncertaintyAxisTranslation">The relative uncertainty axis translation.</param>
	/// <param name="absoluteUncertaintyAxisTranslation">The absolute uncertainty axis translation.</param>
	/// <param name="absoluteUncertaintyXAxisTranslation">The absolute uncertainty axis translation on the abscissa (Bereich).</param>
	/// <param name="weighingRangeAxisDescription">The weighing range axis description.</param>
	/// <param name="measurementUncertainities">The measurement uncertainities.</param>
	public MeasurementUncertainties(
		TranslatableItem relativeUncertaintyAxisTranslation,
		TranslatableItem absoluteUncertaintyAxisTranslation,
		TranslatableItem absoluteUncertaintyXAxisTranslation,
		TranslatableItem weighingRangeAxisDescription,
		IEnumerable<MeasurementUncertainity> measurementUncertainities)
	{
		// A null caption stays null. Cloning gives this instance its own copies, and if
		// Clone returned another type the as cast would leave the property null.
		this.RelativeUncertaintyAxisTranslation = relativeUncertaintyAxisTranslation?.Clone() as TranslatableItem;
		this.AbsoluteUncertaintyAxisTranslation = absoluteUncertaintyAxisTranslation?.Clone() as TranslatableItem;
		this.WeighingRangeAxisDescription = weighingRangeAxisDescription?.Clone() as TranslatableItem;
		// The X-axis caption is the third constructor argument, and the private copy constructor
		// passes it in that same position.
		this.AbsoluteUncertaintyXAxisTranlation = absoluteUncertaintyXAxisTranslation?.Clone() as TranslatableItem;
		// Unlike the captions, a null list is accepted and becomes empty. Each item is cloned, so
		// editing this list or its items leaves the source untouched, but a null item would throw.
		this.MeasurementUncertainities = measurementUncertainities == null
				? new ()
				: measurementUncertainities.Select(x => x.Clone() as MeasurementUncertainity).ToList();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="MeasurementUncertainties"/> class.
	/// </summary>
	/// <param name="other">The other.</param>
	private MeasurementUncertainties(MeasurementUncertainties other)
		: this(other.RelativeUncertaintyAxisTranslation, other.AbsoluteUncertaintyAxisTranslation, other.AbsoluteUncertaintyXAxisTranlation, other.WeighingRangeAxisDescription, other.MeasurementUncertainities)
	{
		this.TestId = other.TestId;
		this.AbsoluteAxisStringFormat = other.AbsoluteAxisStringFormat;
	}

	/// <summary>
	/// Gets or sets the measurement uncertainities.
	/// </summary>
	public List<MeasurementUncertainity> MeasurementUncertainities { get; set; }

	/// <summary>
	/// Gets or sets the relative uncertainty axis translation.
	/// </summary>
	public TranslatableItem RelativeUncertaintyAxisTranslation { get; set; }

	/// <summary>
	/// Gets or sets the absolute uncertainty axis translation.
	/// </summary>
	public TranslatableItem AbsoluteUncertaintyAxisTranslation { get; set; }

	/// <summary>
	/// Gets or sets the weighing range axis description.
	/// </summary>
	public TranslatableItem WeighingRangeAxisDescription { get; set; }

	/// <summary>
	/// Gets or sets a .NET String format applying to the <see cref="TestData.NetIndicationValue"/> and the right axis, e.g. "G8" or "g3". Initialized by calling instance.
	/// </summary>
	public string AbsoluteAxisStringFormat { get; set; }

	/// <summary>
	/// Gets or sets the test id.
	/// </summary>
	public Guid TestId { get; set; }

	/// <summary>
	/// Gets or sets the absolute uncertainty axis translation, which applies to the x-axis. This should be "Bereich" for the weighing range for instance.
	/// </summary>
	public TranslatableItem AbsoluteUncertaintyXAxisTranlation { get; set; }

	/// <summary>
	/// Creates a new object that is a copy of the current instance.
	/// </summary>
	/// <returns>
	/// A new object that is a copy of this instance.
	/// </returns>
	public object Clone()
	{
		// Passing this through the public constructor deep-copies the four captions and every item
		// in the list.
		return new MeasurementUncertainties(this);
	}
}
