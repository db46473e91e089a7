/*
 * Holds the points of one error-of-indication test, the two translated axis labels and the test
 * id, and copies all of them deeply on Clone. The constructors chain from the parameterless one,
 * which creates an empty point list, through the test-id one to the full one, which replaces that
 * list.
 */
namespace VALTEMEX.Drawings.Contracts.Input
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;

	using VALTEMEX.WPF.Core.DataModels;

	[Serializable]
	public class ErrorOfIndicationData : ICloneable
	{
		public List<ErrorOfIndicationTestData> ErrorOfIndicationDataPoints { get; set; }
		public TranslatableItem CalibrationPointsAxisTranslation { get; set; }
		public TranslatableItem ErrorOfIndicationAxisTranslation { get; set; }
		public Guid TestId { get; set; }

		public ErrorOfIndicationData()
		{
			this.ErrorOfIndicationDataPoints = new List<ErrorOfIndicationTestData>();
		}

		public ErrorOfIndicationData(Guid testId) : this()
		{
			this.TestId = testId;
		}

		/// <summary>
		/// A null axis translation stays null; others are cloned. A
		/// null point sequence gives an empty list. Each point is cloned, so the source list and
		/// its items are not shared.
		/// </summary>
		public ErrorOfIndicationData(Guid testId, TranslatableItem calibrationPointsAxisTranslation, TranslatableItem errorOfIndicationAxisTranslation, IEnumerable<ErrorOfIndicationTestData> errorOfIndicationDataPoints) : this(testId)
		{
			this.CalibrationPointsAxisTranslation = calibrationPointsAxisTranslation?.Clone() as TranslatableItem;
			this.ErrorOfIndicationAxisTranslation = errorOfIndicationAxisTranslation?.Clone() as TranslatableItem;
			this.ErrorOfIndicationDataPoints = errorOfIndicationDataPoints == null ? new List<ErrorOfIndicationTestData>() : errorOfIndicationDataPoints.Select(x => x.Clone() as ErrorOfIndicationTestData).ToList();
		}

		/// <summary>
		/// Passes the source's own list to the full constructor, which clones each point, so the
		/// copy and the source share no points. A null point in the source throws
		/// NullReferenceException there.
		/// </summary>
		private ErrorOfIndicationData(ErrorOfIndicationData other)
			: this(other.TestId, other.CalibrationPointsAxisTranslation, other.ErrorOfIndicationAxisTranslation, other.ErrorOfIndicationDataPoints)
		{
		}

		public object Clone() => new ErrorOfIndicationData(this);
	}
}
