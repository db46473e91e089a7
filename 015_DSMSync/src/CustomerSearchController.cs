/*
 * Configures the iBase search sync for one customer location. A lazily created singleton holds the
 * location number, which must be set before SetProcessList or the availability check runs.
 * SetProcessList builds nine download processes. Each one is seeded with the sequence numbers the
 * tracking proxy reports for its entity type, plus the shared batch, page, wait, technician and
 * division-filter settings. The download availability check fetches the same sequence numbers,
 * sends them to the user service and maps each returned entity type and count to a process type.
 * The upload check adds nothing.
 */
using Castle.Core.Logging;
using DSMApplication.Service.Utilities;
using DSMSync.Contracts;
using VALTEMEX.Service.Proxy; 
using DSMSync.Processes.iBaseSearch;
using DSMUtilities; 
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System; 
using System.Collections.Generic;
using System.Linq; 

namespace DSMSync
{
	public class CustomerSearchController: Controller
	{
		/// <summary>
		/// Lazily created shared instance returned by Current; the constructor is private, so
		/// Current is the only way to obtain one.
		/// </summary>
		private static CustomerSearchController _current;
		private static readonly object LockObject = new object();
		private string technicianNumber;

		private ServiceLifeManager _serviceLifeManager;

		public string CustomerLocationNumber { get; set; }

		/// <summary>
		/// Gets the current Controller instance
		/// </summary>
		public static CustomerSearchController Current
		{
			get
			{
				if (_current == null)
				{
					lock (LockObject)
					{
						// Second check under the lock: two threads can both see null outside it,
						// and this keeps the later one from replacing the instance the first one
						// created.
						if (_current != null)
							return _current;

						_current = new CustomerSearchController();
					}
				}

				return _current;
			}
		}

		protected string TechnicianNumber
		{
			get
			{
				// Fetched once from user information and then cached; an empty result is fetched
				// again on the next read.
				if (string.IsNullOrEmpty(technicianNumber))
					technicianNumber = DSMUtilities.Utilities.GetUserInformation().TechnicianId;
				return technicianNumber;
			}
		}

		private bool ShouldFilterDivisions()
		{
			var userInfo = DSMUtilities.Utilities.GetUserInformation();
			// Division filtering is on only for distributors who are also allowed iBase search;
			// every other user gets false.
			if (userInfo.IsDistributor && userInfo.AllowIBaseSearch)
				return true;
			return false;
		}

		private CustomerSearchController()
		{
			ProcessList = new List<IProcess>();
			_serviceLifeManager = new ServiceLifeManager(ServiceLifeStyle.Reuse, false);
		}

		public double GetProgressStep()
		{
			// Step per process, so the steps add up to 1: nine processes give 1/9, about 0.111,
			// and an empty list falls back to 100, giving 0.01.
			return 1.0 / ((ProcessList.Count == 0) ? 100 : ProcessList.Count);
		}

		public void SetProcessList()
		{
			int batchUploadSize = DSMUtilities.Utilities.ConfigurationData.BatchUploadSize; //This is not used in iBaseSearch
			// The configured batch download size is scaled up a hundredfold, so a setting of 50
			// gives 5000.
			int batchDownloadSize = DSMUtilities.Utilities.ConfigurationData.BatchDownloadSize * 100;

			// Page size and wait are fixed values passed unchanged to every process.
			const int pageSize = 4;
			const int waitBetweenDownloadCalls = 500;

			// Read once, so all nine processes built here share the same filter setting.
			bool shouldFilterDivisions = ShouldFilterDivisions();
			
			var iEvnovikDataUpdateTrackingProxy = Proxy.Current.Factory.CreateProxy<IEvnovikDataUpdateTrackingProcess>();
			// Replaces the whole list. CustomerLocationNumber is read for each process here, so it
			// must already hold the target location, and each entity type makes its own tracking
			// proxy call.
			ProcessList = new List<IProcess>
			{
				new IBaseSearchCustomerDownloadProcess(GetSequenceNumbers(iEvnovikDataUpdateTrackingProxy,"Customer",CustomerLocationNumber), batchDownloadSize, pageSize, waitBetweenDownloadCalls, TechnicianNumber,shouldFilterDivisions),
				new IBaseSearchDeviceDownloadProcess(GetSequenceNumbers(iEvnovikDataUpdateTrackingProxy,"Device",CustomerLocationNumber), batchDownloadSize, pageSize, waitBetweenDownloadCalls, TechnicianNumber, shouldFilterDivisions),
				new IBaseSearchDeviceWeighingConfigurationDownloadProcess(GetSequenceNumbers(iEvnovikDataUpdateTrackingProxy,"DeviceWeighingConfiguration",CustomerLocationNumber), batchDownloadSize, pageSize, waitBetweenDownloadCalls, TechnicianNumber, shouldFilterDivisions),
				new IBaseSearchDeviceAutomaticWeighingConfigurationDownloadProcess(GetSequenceNumbers(iEvnovikDataUpdateTrackingProxy,"DeviceAutomaticWeighingConfiguration",CustomerLocationNumber), batchDownloadSize, pageSize, waitBetweenDownloadCalls, TechnicianNumber, shouldFilterDivisions),
				new IBaseSearchProposedCustomerChangeDownloadProcess(GetSequenceNumbers(iEvnovikDataUpdateTrackingProxy,"ProposedCustomerChange",CustomerLocationNumber), batchDownloadSize, pageSize, waitBetweenDownloadCalls, TechnicianNumber, shouldFilterDivisions),
				new IBaseSearchServiceEventDownloadProcess(GetSequenceNumbers(iEvnovikDataUpdateTrackingProxy,"ServiceEvent",CustomerLocationNumber), batchDownloadSize, pageSize, waitBetweenDownloadCalls, TechnicianNumber, shouldFilterDivisions),
				new IBaseSearchSpecificationDownloadProcess(GetSequenceNumbers(iEvnovikDataUpdateTrackingProxy, "Specification", CustomerLocationNumber), batchDownloadSize, pageSize, waitBetweenDownloadCalls, TechnicianNumber, shouldFilterDivisions),
				new IBaseSearchDeviceDimensioningConfigurationDownloadProcess(GetSequenceNumbers(iEvnovikDataUpdateTrackingProxy, "DeviceDimensioningConfiguration", CustomerLocationNumber), batchDownloadSize, pageSize, waitBetweenDownloadCalls, TechnicianNumber, shouldFilterDivisions),
				new IBaseSearchDeviceBarcodeConfigurationDownloadProcess(GetSequenceNumbers(iEvnovikDataUpdateTrackingProxy, "DeviceBarcodeConfiguration", CustomerLocationNumber), batchDownloadSize, pageSize, waitBetweenDownloadCalls,TechnicianNumber, shouldFilterDivisions)
			};
		}

		private List<EvnovikSequenceNumberData> GetSequenceNumbers(IProxy<IEvnovikDataUpdateTrackingProcess> proxy, string entityType, string customerLocationNumber)
		{
			// Projects each tracking record into the location and sequence number pair that the
			// processes and the user service take.
			var list = proxy.Call(e => e.GetByTypeAndCustomerLocationNumber(entityType, customerLocationNumber)
				.Select(q => new EvnovikSequenceNumberData() { CustomerLocationNumber = q.CustomerLocationNumber, SequenceNumber = q.SequenceNumber })).ToList();

			// An entity type with no tracking record gets one entry for the requested location at
			// sequence 0, so the returned list always holds at least one item.
			if (!list.Any())
				list.Add(new EvnovikSequenceNumberData() { CustomerLocationNumber = customerLocationNumber, SequenceNumber = 0 });
			return list;
		}
	   
		protected override void GetAvailableProcessesForDownload(Dictionary<ProcessTypes,int> processList)
		{
			// The lookup runs inside the service life manager's Wrap, the same manager that
			// supplies the IUserService client used inside it.
			_serviceLifeManager.Wrap(() =>
			{
				InternalGetAvailableProcessesForDownload(processList);
			});
		}

		private void InternalGetAvailableProcessesForDownload(Dictionary<ProcessTypes, int> processList)
		{
			var proxy = Proxy.Current.Factory.CreateProxy<IEvnovikDataUpdateTrackingProcess>();

			var customerSequenceNumber = GetSequenceNumbers(proxy,"Customer", CustomerLocationNumber);
			var deviceSequenceNumber = GetSequenceNumbers(proxy,"Device", CustomerLocationNumber);
			var deviceBarcodeConfigurationSequenceNumber = GetSequenceNumbers(proxy,"DeviceBarcodeConfiguration", CustomerLocationNumber);
			var deviceDimensioningConfigurationSequenceNumber = GetSequenceNumbers(proxy,"DeviceDimensioningConfiguration", CustomerLocationNumber);
			var deviceWeighingConfigurationSequenceNumber = GetSequenceNumbers(proxy,"DeviceWeighingConfiguration", CustomerLocationNumber);
			var proposedCustomerChangeSequenceNumber = GetSequenceNumbers(proxy,"ProposedCustomerChange", CustomerLocationNumber);
			var specificationSequenceNumber = GetSequenceNumbers(proxy,"Specification", CustomerLocationNumber);
			var serviceEventSequenceNumber = GetSequenceNumbers(proxy,"ServiceEvent", CustomerLocationNumber);
			var deviceAutomaticWeighingConfigurationSequenceNumber = GetSequenceNumbers(proxy, "DeviceAutomaticWeighingConfiguration", CustomerLocationNumber);

			// The nine sequence lists go to the service in this argument order, which is not the
			// order they were fetched in, so swapping two arguments here would send one entity's
			// numbers as another's.
			var availableDownload = _serviceLifeManager.InitializeServiceClient<IUserService>().GetSapEnabledRelatedChangedEntities(
				customerSequenceNumber, 
				proposedCustomerChangeSequenceNumber,
				deviceSequenceNumber,
				deviceWeighingConfigurationSequenceNumber,
				deviceDimensioningConfigurationSequenceNumber,
				deviceBarcodeConfigurationSequenceNumber,
				deviceAutomaticWeighingConfigurationSequenceNumber,
				specificationSequenceNumber,
				serviceEventSequenceNumber, 
				ShouldFilterDivisions(), 
				TechnicianNumber, 
				false);

			var availableDownloads = new List<AvailableDownload>();
			// Copies the response into a local list before mapping.
			foreach (var d in availableDownload)
				availableDownloads.Add(d);
			
			foreach (var d in availableDownloads)
			{
				// Each returned entity type maps to its download process type with the reported
				// count. Unmatched types are skipped, and a type returned twice makes
				// Dictionary.Add throw ArgumentException.
				switch (d.EntityType)
				{
					case EntityType.Customer:
						processList.Add(ProcessTypes.CustomerDownload, d.Count);
						break;
					case EntityType.Device:
						processList.Add(ProcessTypes.DeviceDownload, d.Count);
						break;
					case EntityType.DeviceWeighingConfiguration:
						processList.Add(ProcessTypes.DeviceWeighingConfigurationDownload, d.Count);
						break;
					case EntityType.DeviceDimensioningConfiguration:
						processList.Add(ProcessTypes.DeviceDimensioningConfigurationDownload, d.Count);
						break;
					case EntityType.DeviceBarcodeConfiguration:
						processList.Add(ProcessTypes.DeviceBarcodeConfigurationDownload, d.Count);
						break;
					case EntityType.DeviceAutomaticWeighingConfiguration:
						processList.Add(ProcessTypes.DeviceAutomaticWeighingConfigurationDownload, d.Count);
						break;
					case EntityType.Specification:
						processList.Add(ProcessTypes.SpecificationDownload, d.Count);
						break;
					case EntityType.ProposedCustomerChange:
					    processList.Add(ProcessTypes.ProposedCustomerChangeDownload, d.Count);
						break;
					case EntityType.ServiceEvent:
						processList.Add(ProcessTypes.ServiceEventDownload, d.Count);
						break;
				}
			}
		}

		protected override void GetAvailableProcessesForUpload(Dictionary<ProcessTypes, int> processList)
		{
		    //No uploads are performed by IBaseSearch sync
        }
		protected override void LogProcessesToRun(Dictionary<ProcessTypes, int> processes)
		{
			// Logs at info level with the customer location and GetProcessesForLogging's text for
			// the chosen processes.
			Logger.InfoFormat("iBase search processes for customer '{0}': {1}", CustomerLocationNumber, GetProcessesForLogging(processes));
		}
	}
}
