/*
 * Groups the eccentricity test points with the load receptor front, the platter shape and the
 * certificate type, and deep-copies the point list on Clone.
 */
namespace VALTEMEX.Drawings.Contracts.Input
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;

	[Serializable]
	public class EccentricityGraphData : ICloneable
	{
		public EccentricityGraphData()
		{
			this.EccentricityData = new List<EccentricityTestData>();
			this.FrontOfLoadReceptor = null;
		}

		public List<EccentricityTestData> EccentricityData { get; set; }
		[XmlElement("FrontOfLoadReceptor")]
		public FrontOfLoadReceptor? FrontOfLoadReceptor { get; set; }
		[XmlElement("DevicePlatterShape")]
		public PlatterShape PlatterShape { get; set; }
		public CertificateType CertificateType { get; set; }

		public object Clone() => new EccentricityGraphData(this);

		/// <summary>
		/// Chaining to this() creates the empty list before AddRange runs. Each point is cloned,
		/// and a null point throws.
		/// </summary>
		private EccentricityGraphData(EccentricityGraphData other) : this()
		{
			this.FrontOfLoadReceptor = other.FrontOfLoadReceptor;
			this.PlatterShape = other.PlatterShape;
			this.CertificateType = other.CertificateType;

			this.EccentricityData.AddRange(other.EccentricityData.Select(x => x.Clone() as EccentricityTestData));
		}
	}
}
