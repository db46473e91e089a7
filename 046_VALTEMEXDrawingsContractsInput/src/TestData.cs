/*
 * Abstract, XML-serializable base for one test record holding a test id, an option with its
 * translation, and the scale's readability precision in grams. Subclasses supply Clone and
 * IsOutsideTolerance, which XmlIgnore keeps out of serialized output.
 */
using VALTEMEX.WPF.Core.DataModels;
using System;
using System.Xml.Serialization;

namespace VALTEMEX.Drawings.Contracts.Input
{
	[Serializable]
	public abstract class TestData : ICloneable
	{
		[XmlIgnore]
		public abstract bool IsOutsideTolerance { get; }

		/// <summary>
		/// XmlSerializer needs a parameterless constructor to rebuild records.
		/// </summary>
		public TestData()
		{
		}

		public TestData(Guid testId, string option, TranslatableItem translatedOption, int scaleRangeReadabilityPrecisionInGrams) : this()
		{
			TestId = testId;
			Option = option;
			// Cloned so later edits to the caller's item do not leak into this record; a null
			// argument stays null.
			TranslatedOption = (TranslatableItem)translatedOption?.Clone();
			ScaleRangeReadabilityPrecisionInGrams = scaleRangeReadabilityPrecisionInGrams;
		}

		private TestData(TestData other) : this(other.TestId, other.Option, other.TranslatedOption, other.ScaleRangeReadabilityPrecisionInGrams)
		{
		}

		[XmlElement("TestId")]
		public Guid TestId { get; set; }

		public string Option { get; set; }

		public TranslatableItem TranslatedOption { get; set; }

		public abstract object Clone();

		public int ScaleRangeReadabilityPrecisionInGrams { get; set; }

		public int GetGraphScaleMaxValue()
		{
			// A precision above 5 g gives an axis maximum of 10: 10 g gives 10, while 5 g or less
			// gives 4.
			return ScaleRangeReadabilityPrecisionInGrams > 5 ? 10 : 4;
		}
	}
}
