/*
 * Holds the eight translated labels and the size that a barcode graph drawing needs, as a
 * serializable and cloneable input object. Labels are cloned in one place only, the full
 * constructor. The copy constructor and Clone both go through it, so each copy gets its own label
 * objects, and the Size is copied by value. The parameterless constructor leaves every label null
 * and the size at 0 by 0, so the setters must fill them.
 */
namespace VALTEMEX.Drawings.Contracts.Input
{
	using System;
	using System.Drawing;

	using VALTEMEX.WPF.Core.DataModels;

	[Serializable]
	public class BarcodeGraphData : ICloneable
	{
		/// <summary>
		/// Translations are cloned with null checks, so a null label stays null. Size is a struct,
		/// so it is copied.
		/// </summary>
		public BarcodeGraphData(
			GenericTranslatableItem<string> leftTranslation,
			GenericTranslatableItem<string> centerTranslation,
			GenericTranslatableItem<string> rightTranslation,
			GenericTranslatableItem<string> farTranslation,
			GenericTranslatableItem<string> topTranslation,
			GenericTranslatableItem<string> nearTranslation,
			GenericTranslatableItem<string> frontTranslation,
			GenericTranslatableItem<string> rearTranslation,
			Size barcodeGraphSize)
		{
			// The `as` turns a Clone result of another type into null instead of throwing.
			this.LeftTranslation = leftTranslation?.Clone() as GenericTranslatableItem<string>;
			this.CenterTranslation = centerTranslation?.Clone() as GenericTranslatableItem<string>;
			this.RightTranslation = rightTranslation?.Clone() as GenericTranslatableItem<string>;
			this.FarTranslation = farTranslation?.Clone() as GenericTranslatableItem<string>;
			this.TopTranslation = topTranslation?.Clone() as GenericTranslatableItem<string>;
			this.NearTranslation = nearTranslation?.Clone() as GenericTranslatableItem<string>;
			this.FrontTranslation = frontTranslation?.Clone() as GenericTranslatableItem<string>;
			this.RearTranslation = rearTranslation?.Clone() as GenericTranslatableItem<string>;
			this.BarcodeGraphSize = barcodeGraphSize;
		}

		/// <summary>
		/// Leaves all eight labels null and BarcodeGraphSize at 0 by 0, so any label may be null
		/// when it is read.
		/// </summary>
		public BarcodeGraphData()
		{
		}

		public Size BarcodeGraphSize { get; set; }
		public GenericTranslatableItem<string> CenterTranslation { get; set; }
		public GenericTranslatableItem<string> FarTranslation { get; set; }
		public GenericTranslatableItem<string> FrontTranslation { get; set; }
		public GenericTranslatableItem<string> LeftTranslation { get; set; }
		public GenericTranslatableItem<string> NearTranslation { get; set; }
		public GenericTranslatableItem<string> RearTranslation { get; set; }
		public GenericTranslatableItem<string> RightTranslation { get; set; }
		public GenericTranslatableItem<string> TopTranslation { get; set; }

		/// <summary>
		/// The copy goes through the full constructor, so its translations are clones and editing a
		/// label on the copy leaves the source unchanged.
		/// </summary>
		public object Clone() => new BarcodeGraphData(this);

		/// <summary>
		/// All eight label arguments share one type, so their order here must match the main
		/// constructor's parameter order exactly. A swap would still compile and would silently
		/// move a label to another side. A null source throws NullReferenceException when its
		/// properties are read.
		/// </summary>
		public BarcodeGraphData(BarcodeGraphData otherBarcodeGraphData)
			: this(
				otherBarcodeGraphData.LeftTranslation,
				otherBarcodeGraphData.CenterTranslation,
				otherBarcodeGraphData.RightTranslation,
				otherBarcodeGraphData.FarTranslation,
				otherBarcodeGraphData.TopTranslation,
				otherBarcodeGraphData.NearTranslation,
				otherBarcodeGraphData.FrontTranslation,
				otherBarcodeGraphData.RearTranslation,
				otherBarcodeGraphData.BarcodeGraphSize)
		{
		}
	}
}
