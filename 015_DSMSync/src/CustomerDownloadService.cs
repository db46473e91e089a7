/*
 * Runs one iBase search download for a customer location and serial number on top of the shared
 * CustomerSearchController singleton, and turns its events into download events. BeginDownload
 * stores the pair, resets progress and calls Download. Download raises DownloadStarted, points the
 * controller at the customer, rebuilds its process list, takes the per-process progress step and
 * starts the sync. Each controller completion adds one step to the progress. When a status change
 * shows the controller is no longer syncing, progress 1 and success are raised and the in-progress
 * flag is cleared. Controller errors are only logged.
 */
using Castle.Core.Logging;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.Domain;
using DSMSync.Events;
using DSMSync.Processes.iBaseSearch;
using DSMUtilities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using Microsoft.Practices.ServiceLocation;
using System;
using ErrorEventArgs = DSMSync.Events.ErrorEventArgs;

namespace DSMSync
{
	public class CustomerDownloadService : ICustomerDownloadService
	{
		protected readonly ILogger Logger;
		protected readonly CustomerSearchController Controller;

		public bool DownloadInProgress { get; private set; }

		public event EventHandler<DownloadErrorEventArgs> DownloadError;
		public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;
		public event EventHandler<DownloadEventArgs> DownloadStarted;
		public event EventHandler<DownloadEventArgs> DownloadSucceded;

		/// <summary>
		/// Fraction of progress added per completed process; Download replaces it with 1 divided by
		/// the process count, so nine processes give about 0.111.
		/// </summary>
		private double progressStep = 0.01;
		private string _customerLo;
		private string _serialNumber;
		private double actualProgress;

		public CustomerDownloadService()
		{
			Logger = ServiceLocator.Current.GetInstance<ILogger>();
			Controller = CustomerSearchController.Current;
			// The handlers are attached to the shared singleton, so every instance of this service
			// reacts to any sync that controller runs.
			Controller.CompletedEvent += Controller_CompletedEvent;
			Controller.ErrorEvent += Controller_ErrorEvent;
			Controller.SyncStatusChangedEvent += Controller_SyncStatusChangedEvent;
		}

		protected void RaiseDownloadError(string customerLo, string serialNo, string errorMessage)
		{
			DownloadError?.Invoke(
				this,
				new DownloadErrorEventArgs(customerLo, serialNo,  errorMessage));
		}

		public void ClearDownloadSuccessEventHandlers()
		{
			if(DownloadSucceded != null)
			{
				// GetInvocationList returns a separate array, so unsubscribing inside the loop
				// does not disturb the iteration.
				foreach(var eventDelegate in DownloadSucceded.GetInvocationList())
				{
					DownloadSucceded -= (EventHandler<DownloadEventArgs>) eventDelegate;
				}
			}
		}

		private void Controller_SyncStatusChangedEvent(object sender, EventArgs e)
		{
			if (!Controller.IsSyncing)
			{
				DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs(1));
				// Success reports the customer and serial number stored by BeginDownload.
				DownloadSucceded?.Invoke(this, new DownloadEventArgs(_customerLo, _serialNumber));
				DownloadInProgress = false;
			}
		}

		private void Controller_ErrorEvent(object sender, ErrorEventArgs e)
		{
			Logger.Error("Error during iBase Search download", e.Exception);
		}
	
		private void Controller_CompletedEvent(object sender, CompletedEventArgs e)
		{
			// Example: with a step of 0.111, the third completion reports about 0.333.
			actualProgress += progressStep;
			DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs(actualProgress));
		}

		public void BeginDownload(string customerLo, string serialNumber)
		{
			// Only one download at a time: a second call while the flag is set throws.
			if(DownloadInProgress)
				throw new InvalidOperationException();

			_customerLo = customerLo;
			_serialNumber = serialNumber;
			actualProgress = 0;

			Download();

			DownloadInProgress = true;
		}
	   

		private void Download()
		{
			try
			{
				DownloadStarted?.Invoke(this, new DownloadEventArgs(_customerLo, _serialNumber));
				Controller.CustomerLocationNumber = _customerLo;
				Controller.SetProcessList();
				progressStep = Controller.GetProgressStep();
				Controller.Sync();
			}
			catch (Exception ex)
			{
				Logger.Error("Error during iBase search sync", ex);
				// Rethrowing keeps the original stack trace after logging, and BeginDownload then
				// stops before it sets DownloadInProgress.
				throw;
			}
		}
	}
}
