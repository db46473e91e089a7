/*
 * Reads and maintains file download data through the remote IFileDownloadDataService, translating
 * with FileDownloadDataTranslations. Only the list and single-item reads are wrapped in
 * OpenSession and CloseSession on the shared session process. The version lookup, notification
 * date, deploy mark, delete and save go straight to the service without a session.
 * InitializeFileDownloadData creates an empty entity locally.
 */
using System.Collections.Generic;
using System.Linq;

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
	internal class FileDownloadDataProcess : IFileDownloadDataProcess
	{
		#region Data Members

		private readonly IProxyFactory _proxyFactory;
		private readonly IExtendedSessionProcess _sessionProcess;

		#endregion

		#region Constructors

		public FileDownloadDataProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
		{
			_proxyFactory = proxyFactory;
			_sessionProcess = sessionProcess;
		}

		#endregion

		#region IFileDownloadDataProcess Members

		/// <summary>
		/// ToList translates the whole list inside the try, before the session is closed.
		/// </summary>
		public IList<IFileDownloadData> GetFileDownloadDataByServiceTool(string serviceToolName)
		{
			try
			{
				_sessionProcess.OpenSession();

				return _proxyFactory.CreateProxy<IFileDownloadDataService>()
					.Call(x => x.GetFileDownloadDataByServiceTool(serviceToolName))
					.Select(x => FileDownloadDataTranslations.ToBusinessEntity(x))
					.ToList<IFileDownloadData>();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <summary>
		/// Returns the service's string as is, without opening a session.
		/// </summary>
		public string GetSoftwareVersion(string serviceToolName)
		{
			return _proxyFactory.CreateProxy<IFileDownloadDataService>().Call<string>(x => x.GetSoftwareVersion(serviceToolName));
		}

		public void SetPatchNotificationDate(long id)
		{
			_proxyFactory.CreateProxy<IFileDownloadDataService>().Call(x => x.SetPatchNotificationDate(id));
		}

		public void MarkAsDeployed(long sequenceNumber)
		{
			_proxyFactory.CreateProxy<IFileDownloadDataService>().Call(x => x.MarkAsDeployed(sequenceNumber));
		}

		public void DeleteFileDownloadData(string fileName, string serviceTool)
		{
			_proxyFactory.CreateProxy<IFileDownloadDataService>().Call(x => x.DeleteFileDownloadData(fileName, serviceTool));
		}

		/// <summary>
		/// The explicit generic argument fixes the call's result to the data-layer entity that
		/// ToBusinessEntity takes. loadAll is passed to ToDataEntity, and no session is opened.
		/// </summary>
		public IFileDownloadData SaveFileDownloadData(IFileDownloadData data, bool loadAll)
		{
			return
				FileDownloadDataTranslations.ToBusinessEntity(
					_proxyFactory.CreateProxy<IFileDownloadDataService>()
						.Call<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFileDownloadData>(
							x => x.SaveFileDownloadData(FileDownloadDataTranslations.ToDataEntity(data, loadAll))));
		}

		public IFileDownloadData InitializeFileDownloadData()
		{
			return new FileDownloadData();
		}

		/// <summary>
		/// Looks up one item by name inside a session. The service's result is translated before
		/// the session closes.
		/// </summary>
		public IFileDownloadData GetFileDownloadData(string name)
		{
			try
			{
				_sessionProcess.OpenSession();

				return FileDownloadDataTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<IFileDownloadDataService>()
					.Call(x => x.GetFileDownloadData(name)));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		#endregion
	}
}
