/*
 * Carries the settings for dimensioning graphs: which test types to draw, whether the device is
 * static, seven translated labels, and six image sizes. The sizes cover dynamic and static
 * accuracy, performance and clipping-zone images. Every constructor is private, so instances come
 * from the static CreateGraphData factory or from Clone. Both paths end in the fifteen-argument
 * constructor, which clones each label, copies each Size by value and copies the test types into a
 * new list, so a clone shares no list with its source.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using VALTEMEX.WPF.Core.DataModels;

namespace VALTEMEX.Drawings.Contracts.Input
{
	[Serializable]
	public class DimensioningGraphData : ICloneable
	{
		public static DimensioningGraphData CreateGraphData(
			bool isStaticDevice,
			IEnumerable<DimensioningTestType> graphsToGenerate,
			GenericTranslatableItem<string> fieldOfViewTranslation,
			GenericTranslatableItem<string> leftTranslation,
			GenericTranslatableItem<string> rightTranslation,
			GenericTranslatableItem<string> centerTranslation,
			GenericTranslatableItem<string> widthTranslation,
			GenericTranslatableItem<string> heightTranslation,
			GenericTranslatableItem<string> lengthTranslation,
			Size dynamicAccuracyImageSize,
			Size dynamicPerformanceImageSize,
			Size dynamicFieldOfViewImageSize,
			Size staticAccuracyImageSize,
			Size staticPerformanceImageSize,
			Size staticFieldOfViewImageSize)
		{
			// Reorders the arguments for the private constructor: isStaticDevice moves to third
			// place, the field-of-view sizes land in the ClippingZone properties, and both
			// performance sizes go last. For example, dynamicFieldOfViewImageSize becomes
			// DynamicClippingZoneImageSize. Many arguments share a type, so a misplaced one still
			// compiles.
			return new DimensioningGraphData(graphsToGenerate, fieldOfViewTranslation, isStaticDevice, centerTranslation, leftTranslation, rightTranslation, heightTranslation, lengthTranslation, widthTranslation, dynamicAccuracyImageSize, dynamicFieldOfViewImageSize, staticAccuracyImageSize, staticFieldOfViewImageSize, dynamicPerformanceImageSize, staticPerformanceImageSize);
		}

		/// <summary>
		/// Leaves GraphsToGenerate and all labels null and every size empty; no list is created
		/// here.
		/// </summary>
		private DimensioningGraphData()
		{
		}

		/// <summary>
		/// Feeds the source's values back into the main constructor, so the clone gets cloned
		/// labels and a fresh list. The order must match that constructor's parameters, including
		/// passing the ClippingZone sizes in the field-of-view slots. A null source throws
		/// NullReferenceException.
		/// </summary>
		private DimensioningGraphData(DimensioningGraphData other)
			: this(other.GraphsToGenerate, other.FieldOfViewTranslation, other.IsStatic, other.CenterTranslation, other.LeftTranslation, other.RightTranslation, other.HeightTranslation, other.LengthTranslation, other.WidthTranslation, other.DynamicAccuracyImageSize, other.DynamicClippingZoneImageSize, other.StaticAccuracyImageSize, other.StaticClippingZoneImageSize, other.DynamicPerformanceImageSize, other.StaticPerformanceImageSize)
		{
		}

		private DimensioningGraphData(
			Size dynamicPerformanceImageSize,
			Size staticPerformanceImageSize)
		{
			this.StaticClippingZoneImageSize = this.StaticAccuracyImageSize = this.DynamicClippingZoneImageSize = this.DynamicAccuracyImageSize = this.DynamicPerformanceImageSize = this.StaticPerformanceImageSize = new Size();

			this.GraphsToGenerate = new List<DimensioningTestType>();
		}

		private DimensioningGraphData(
			IEnumerable<DimensioningTestType> graphsToGenerate,
			GenericTranslatableItem<string> fieldOfViewTranslation,
			bool isStatic,
			GenericTranslatableItem<string> centerTranslation,
			GenericTranslatableItem<string> leftTranslation,
			GenericTranslatableItem<string> rightTranslation,
			GenericTranslatableItem<string> heightTranslation,
			GenericTranslatableItem<string> lengthTranslation,
			GenericTranslatableItem<string> widthTranslation,
			Size dynamicAccuracyImageSize,
			Size dynamicFieldOfViewImageSize,
			Size staticAccuracyImageSize,
			Size staticFieldOfViewImageSize,
			Size dynamicPerformanceImageSize,
			Size staticPerformanceImageSize)
		{
			// A null label stays null, and `as` gives null instead of an exception if Clone
			// returns another type.
			this.FieldOfViewTranslation = fieldOfViewTranslation?.Clone() as GenericTranslatableItem<string>;
			this.IsStatic = isStatic;

			this.DynamicAccuracyImageSize = dynamicAccuracyImageSize;
			this.DynamicClippingZoneImageSize = dynamicFieldOfViewImageSize;
			this.StaticAccuracyImageSize = staticAccuracyImageSize;
			this.StaticClippingZoneImageSize = staticFieldOfViewImageSize;
			this.DynamicPerformanceImageSize = dynamicPerformanceImageSize;
			this.StaticPerformanceImageSize = staticPerformanceImageSize;

			this.CenterTranslation = centerTranslation?.Clone() as GenericTranslatableItem<string>;
			this.LeftTranslation = leftTranslation?.Clone() as GenericTranslatableItem<string>;
			this.RightTranslation = rightTranslation?.Clone() as GenericTranslatableItem<string>;
			this.HeightTranslation = heightTranslation?.Clone() as GenericTranslatableItem<string>;
			this.LengthTranslation = lengthTranslation?.Clone() as GenericTranslatableItem<string>;
			this.WidthTranslation = widthTranslation?.Clone() as GenericTranslatableItem<string>;

			// Copying into a new list keeps later changes to the caller's sequence out of this
			// object, and duplicates and order are kept as given. The List constructor throws
			// ArgumentNullException when graphsToGenerate is null, so both the factory and Clone
			// need a non-null sequence.
			this.GraphsToGenerate = new List<DimensioningTestType>(graphsToGenerate);
		}

		#region Translations
		public GenericTranslatableItem<string> CenterTranslation { get; set; }
		public GenericTranslatableItem<string> FieldOfViewTranslation { get; set; }
		public GenericTranslatableItem<string> HeightTranslation { get; set; }
		public GenericTranslatableItem<string> LeftTranslation { get; set; }
		public GenericTranslatableItem<string> LengthTranslation { get; set; }
		public GenericTranslatableItem<string> RightTranslation { get; set; }
		public GenericTranslatableItem<string> WidthTranslation { get; set; }

		#endregion

		#region Size

		public Size DynamicAccuracyImageSize { get; set; }
		public Size DynamicClippingZoneImageSize { get; set; }
		public Size DynamicPerformanceImageSize { get; set; }
		public Size StaticAccuracyImageSize { get; set; }
		public Size StaticClippingZoneImageSize { get; set; }
		public Size StaticPerformanceImageSize { get; set; }
		#endregion

		/// <summary>
		/// When serialized to XML, each entry is written as a Type element inside the list's
		/// element.
		/// </summary>
		[XmlArrayItem(ElementName = "Type")]
		public List<DimensioningTestType> GraphsToGenerate { get; set; }
		public bool IsStatic { get; set; }

		public object Clone() => new DimensioningGraphData(this);
	}

}
