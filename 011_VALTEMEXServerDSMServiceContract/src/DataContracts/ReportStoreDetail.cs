/*
 * Pairs two folder paths, one for report files and one for report data files.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class ReportStoreDetail
	{
		#region Constructors

		/// <summary>
		/// Leaves both folders null so the serializer or callers can fill them.
		/// </summary>
		public ReportStoreDetail()
		{
		}

		/// <summary>
		/// The report file folder comes first, then the data folder, which is the reverse of the
		/// order the properties are declared in.
		/// </summary>
		public ReportStoreDetail(string reportFileFolder, string reportDataFileFolder)
		{
			ReportFileFolder = reportFileFolder;
			ReportDataFileFolder = reportDataFileFolder;
		}

		#endregion

		#region Properties

		[DataMember]
		public string ReportDataFileFolder { get; set; }

		[DataMember]
		public string ReportFileFolder { get; set; }

		#endregion
	}
}
