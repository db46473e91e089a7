/*
 * Bundles the per-graph inputs of a drawing, any of which may be null, into one object. Its Clone
 * copies each part that is present through that part's own Clone.
 */
namespace VALTEMEX.Drawings.Contracts.Input
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;

	using VALTEMEX.WPF.Core.DataModels;

	[Serializable]
	public class GraphData : ICloneable
	{
		public GraphData()
		{
		}

		public DimensioningGraphData DimensioningGraphData { get; set; }
		public EccentricityGraphData EccentricityGraphData { get; set; }
		/// <summary>
		/// Written as a RepeatabilityGraphData element that holds one RepeatabilityTestData element
		/// per entry.
		/// </summary>
		[XmlArray("RepeatabilityGraphData")]
		[XmlArrayItem("RepeatabilityTestData")]
		public List<RepeatabilityGraphData> RepeatabilityGraphDataList { get; set; }
		public TranslatableItem TranslatedTestPointText { get; set; }
		public TranslatableItem TranslatedToleranceText { get; set; }
		public MeasurementUncertainties UncertaintyData { get; set; }
		public GwpData GwpData { get; set; }
		public ErrorOfIndicationData ErrorOfIndicationData { get; set; }
		public BarcodeGraphData BarcodeGraphData { get; set; }

		public object Clone() => new GraphData(this);

		/// <summary>
		/// A null part stays null in the copy. Eccentricity, GwpData, the repeatability items and
		/// the two text items use direct casts, which throw InvalidCastException on a wrong Clone
		/// result. The other parts use `as` and get null instead.
		/// </summary>
		private GraphData(GraphData other) : this()
		{
			if(other.EccentricityGraphData != null)
				this.EccentricityGraphData = (EccentricityGraphData)other.EccentricityGraphData.Clone();

			if(other.RepeatabilityGraphDataList != null)
				this.RepeatabilityGraphDataList = other.RepeatabilityGraphDataList.Select(x => (RepeatabilityGraphData)x.Clone()).ToList();

			this.TranslatedTestPointText = (TranslatableItem)other.TranslatedTestPointText?.Clone();
			this.TranslatedToleranceText = (TranslatableItem)other.TranslatedToleranceText?.Clone();

			if(other.GwpData != null)
				this.GwpData = (GwpData)other.GwpData.Clone();

			this.DimensioningGraphData = other.DimensioningGraphData?.Clone() as DimensioningGraphData;

			this.UncertaintyData = other.UncertaintyData?.Clone() as MeasurementUncertainties;
			this.ErrorOfIndicationData = other.ErrorOfIndicationData?.Clone() as ErrorOfIndicationData;
			this.BarcodeGraphData = other.BarcodeGraphData?.Clone() as BarcodeGraphData;
		}
	}
}
