namespace VALTEMEX.Drawings.Contracts.Input
{
	using System;
	using System.Drawing;

	using VALTEMEX.WPF.Core.DataModels;

	/// <summary>
	/// Labels for the barcode-reading positions, plus the size of the image to draw.
	/// </summary>
	[Serializable]
	public class BarcodeGraphData : ICloneable
	{
		/// <summary>
		/// Unlike the other contracts, this constructor keeps the translations by reference instead
		/// of cloning them. Size is a struct, so it is copied.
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
			this.LeftTranslation = leftTranslation;
			this.CenterTranslation = centerTranslation;
			this.RightTranslation = rightTranslation;
			this.FarTranslation = farTranslation;
			this.TopTranslation = topTranslation;
			this.NearTranslation = nearTranslation;
			this.FrontTranslation = frontTranslation;
			this.RearTranslation = rearTranslation;
			this.BarcodeGraphSize = barcodeGraphSize;
		}

		/// <summary>
		/// The parameterless constructor lets XmlSerializer create an empty instance. All
		/// translations start as null.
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
		/// Because the constructor does not clone, a copy made here shares its translation objects
		/// with the source. Editing a label through one object shows in the other.
		/// </summary>
		public object Clone() => new BarcodeGraphData(this);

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
