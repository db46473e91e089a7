/*
 * Runs one sync pass made of queued processes. Sync sets the initializing flag and calls
 * InitializeSyncAsync through a proxy. That method resets the state and has subclasses fill
 * _processesToRun, which maps each process type to an item count. When it finishes, Start launches
 * every process in ProcessList that is queued and whose dependencies are already in
 * ProcessesComplete. Each launch removes the type from the queue and increments
 * _numProcessesRunning. ProcessCompleted decrements the counter, records the type and calls Start
 * again, so dependent processes start as the ones they wait on finish. The controller listens to
 * every process and re-raises its events to its own subscribers.
 */
using Castle.Core.Logging;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using VALTEMEX.Core;
using System.Configuration;
using DSMApplication.Service.Utilities;
using DSMSync.Contracts;
using DSMSync.Events;
using DSMSync.Processes.Data;
using DSMSync.Utilities;
using DSMUtilities;
using VALTEMEX.Service.Proxy;

namespace DSMSync
{
	public abstract class Controller : IController, IListener
	{
		protected IList<IProcess> ProcessList { get; set; }

		/// <summary>
		/// Joins the remaining queued types with newlines. Before the first initialization the
		/// queue is null, so this gives an empty string.
		/// </summary>
		public string ProcessesInQueue => string.Join(Environment.NewLine, _processesToRun?.Keys ?? Enumerable.Empty<ProcessTypes>());

		protected readonly ILogger Logger;
		/// <summary>
		/// True from the start of Sync until the queue has been filled and the first Start pass has
		/// run. It counts toward IsSyncing.
		/// </summary>
		private bool _isInitializingSync;
		/// <summary>
		/// Incremented when a process launches and decremented when it completes or its proxy call
		/// throws. The lock in ProcessCompleted and ProxyOnExceptionOccurred guards only the
		/// decrement.
		/// </summary>
		private int _numProcessesRunning;
		/// <summary>
		/// Types finished in the current sync. CanRun reads this list to hold back dependent
		/// processes, and InitializeSyncAsync replaces it on every sync.
		/// </summary>
		protected IList<ProcessTypes> ProcessesComplete;
		/// <summary>
		/// Maps each pending type to the item count passed to Run. An entry is removed when its
		/// process launches, so a type starts at most once per sync.
		/// </summary>
		private Dictionary<ProcessTypes, int> _processesToRun;
		/// <summary>
		/// Types whose DataProcessBase reported UpdatedDatabase. The list is sent as the argument
		/// of SyncStatusChangedEvent.
		/// </summary>
		private IList<ProcessTypes> _processesUpdatedDatabase;

		/// <summary>
		/// Both methods write into the same dictionary, download first and then upload.
		/// </summary>
		protected abstract void GetAvailableProcessesForDownload(Dictionary<ProcessTypes, int> processList);
		protected abstract void GetAvailableProcessesForUpload(Dictionary<ProcessTypes, int> processList);

		protected Controller()
		{
			Logger = ServiceLocator.Current.GetInstance<ILogger>();
		}

		public event EventHandler<BaseEventArgs> StartedEvent;
		public event EventHandler<ProgressEventArgs> ProgressEvent;
		public event EventHandler<CompletedEventArgs> CompletedEvent;
		public event EventHandler<ErrorEventArgs> ErrorEvent;
		public event EventHandler<EventArgs> SyncStatusChangedEvent;
		public event EventHandler<EventArgs> ConfigurationDownloadedEvent;
		public event EventHandler<BaseEventArgs> TaskbarNotificationEvent;

		public bool IsSyncing => _isInitializingSync || _numProcessesRunning > 0;

		/// <summary>
		/// Only the initialization flag is checked here. The view model checks IsSyncing before it
		/// calls this.
		/// </summary>
		public virtual void Sync()
		{
			if (!_isInitializingSync)
			{
				_isInitializingSync = true;
				OnSyncStatusChangedEvent(this, null);
				var proxy = Proxy.Current.Factory.CreateProxy<Controller>(this);
				proxy.ExceptionOccurred += InitializationProxyOnExceptionOccurred;
				// On success the proxy calls InitializeSyncAsyncCompleted. On an exception it
				// calls InitializationProxyOnExceptionOccurred, which clears the flag again.
				proxy.BeginCall(x => x.InitializeSyncAsync(), InitializeSyncAsyncCompleted);
			}
		}

		/// <summary>
		/// AddListener subscribes these handlers to each process, so process events are forwarded
		/// to the controller's own subscribers.
		/// </summary>
		public void OnStartedEvent(object sender, BaseEventArgs args) => EventUtilities.ProcessDelegate(StartedEvent, sender, args);
		public void OnProgressEvent(object sender, ProgressEventArgs args) => EventUtilities.ProcessDelegate(ProgressEvent, sender, args);
		public void OnCompletedEvent(object sender, CompletedEventArgs args) => EventUtilities.ProcessDelegate(CompletedEvent, sender, args);
		public void OnErrorEvent(object sender, ErrorEventArgs args) => EventUtilities.ProcessDelegate(ErrorEvent, sender, args);
		public void OnTaskbarNotificationEvent(object sender, BaseEventArgs args) => EventUtilities.ProcessDelegate(TaskbarNotificationEvent, sender, args);
		public void OnConfigurationDownloadedEvent(object sender, EventArgs args) => EventUtilities.ProcessDelegate(ConfigurationDownloadedEvent, sender, args);
		public void OnSyncStatusChangedEvent(object sender, EventArgs args) => EventUtilities.ProcessDelegate(SyncStatusChangedEvent, sender, args);

		/// <summary>
		/// Start is re-entered from ProcessCompleted. Example: ProcessList is [A, B] and B depends
		/// on A. The first pass launches only A; when A completes, A is added to ProcessesComplete
		/// and the next pass launches B.
		/// </summary>
		public async Task Start()
		{
			if (ServiceAccess.ConnectionLost)
				return;

			foreach (var process in ProcessList)
			{
				if (!_processesToRun.ContainsKey(process.ProcessType) || !process.CanRun(ProcessesComplete))
					continue;
				
				// A PatchFileDownload is awaited here, so processes later in ProcessList wait
				// until it finishes or its wait runs out. Other types start through a proxy and
				// the loop moves on at once.
				if (process.ProcessType == ProcessTypes.PatchFileDownload)
				{
					await RunProcessAsync(process);
				}
				else
				{
					RunProcess(process);
				}
			}
		}

		private void RunProcess(IProcess process)
		{
			_numProcessesRunning++;
			Logger.Info($"Sync process {process.ProcessType} started");

			// The count is read before the entry is removed, so a Start pass running at the same
			// time skips this type.
			var count = _processesToRun[process.ProcessType];
			_processesToRun.Remove(process.ProcessType);

			process.AddListener(this);
			var proxy = Proxy.Current.Factory.CreateProxy<IProcess>(process);
			proxy.ExceptionOccurred += ProxyOnExceptionOccurred;
            // If Run throws, only ProxyOnExceptionOccurred runs. The type is not added to
            // ProcessesComplete, so processes that depend on it are not launched.
            proxy.BeginCall(x => x.Run(count), () => ProcessCompleted(process));

		}

		private async Task RunProcessAsync(IProcess process)
		{
			var count = _processesToRun[process.ProcessType];
			var completed = false;
			process.AddListener(this);
			// These handlers are added after the listener subscription, so the controller's
			// subscribers see the event before ProcessCompleted runs.
			process.CompletedEvent += (item, args) =>
			{
				ProcessCompleted(process);
				completed = true;
			};
			process.ErrorEvent += (item, args) =>
			{
				Logger.Error("Error occured in sync process.", args.Exception);
				ProcessCompleted(process);
				completed = true;
			};

			_numProcessesRunning++;
			
			_processesToRun.Remove(process.ProcessType);

			Logger.Info($"Sync process {process.ProcessType} started");
			
			process.Run(0);

			// Polls once a second for at most 600 seconds. After that the method returns even if
			// the process has not reported, and the counter stays raised until it does.
			var waitCount = 0;
			const int taskTimeoutInSeconds = 600;

			while (!completed && waitCount < taskTimeoutInSeconds)
			{
				await Task.Delay(1000);
				waitCount++;
			}

		}

		/// <summary>
		/// The error is raised under the key "SyncInit". The flag is then cleared so IsSyncing
		/// turns false and the status subscribers can react.
		/// </summary>
		private void InitializationProxyOnExceptionOccurred(object sender, EventArgs<Exception> eventArgs)
		{
			OnErrorEvent(this, new ErrorEventArgs("Error in Sync Initialization", "SyncInit", eventArgs.Argument));
			_isInitializingSync = false;
			OnSyncStatusChangedEvent(this, null);
			Logger.Error("Error during sync initialization", eventArgs.Argument);
		}

		/// <summary>
		/// Fresh lists on every sync keep completions from an earlier run from satisfying
		/// dependencies in this one.
		/// </summary>
		private void InitializeSyncAsync()
		{
			ServiceAccess.ConnectionLost = false;
			Logger.Info("Sync process initialization");
			ProcessesComplete = new List<ProcessTypes>();
			_processesUpdatedDatabase = new List<ProcessTypes>();
			_processesToRun = new Dictionary<ProcessTypes, int>();

			GetAvailableProcessesForDownload(_processesToRun);
			GetAvailableProcessesForUpload(_processesToRun);
			LogProcessesToRun(_processesToRun);
		}

		protected virtual void LogProcessesToRun(Dictionary<ProcessTypes, int> processes){}

		/// <summary>
		/// Example: a dictionary holding only PatchFileDownload with 2 items gives "Process:
		/// PatchFileDownload, Items: 2; ". An empty dictionary gives an empty string.
		/// </summary>
		protected string GetProcessesForLogging(Dictionary<ProcessTypes, int> processes)
		{
			var output = new StringBuilder();
			foreach (var kvp in processes)
			{
				output.AppendFormat("Process: {0}, Items: {1}; ", kvp.Key, kvp.Value);
			}
			return output.ToString();
		}

		private void InitializeSyncAsyncCompleted()
		{
			// Start is not awaited, so it runs only up to its first pending await. Every process
			// launched by then has already raised the counter. If nothing was eligible, clearing
			// the flag makes IsSyncing false, and the status event below tells subscribers the
			// sync has ended.
			Start();
			_isInitializingSync = false;
			OnSyncStatusChangedEvent(this, new EventArgs<IList<ProcessTypes>>(_processesUpdatedDatabase));
		}

		private void ProcessCompleted(IProcess process)
		{
			// Start runs before the status event is raised. Any process it launches raises the
			// counter first, so subscribers see IsSyncing false only when nothing is left running.
			lock (this)
			{
				_numProcessesRunning--;
				if (_numProcessesRunning == 0)
				{
					Logger.Info("Sync process finished");
				}
				Logger.Info($"Sync process {process.ProcessType} finished");
				ProcessesComplete.Add(process.ProcessType);

				// Only DataProcessBase exposes UpdatedDatabase. Other processes are never added to
				// the list.
				if (process is DataProcessBase && ((DataProcessBase) process).UpdatedDatabase)
					_processesUpdatedDatabase.Add(process.ProcessType);

				Start();
				OnSyncStatusChangedEvent(this, new EventArgs<IList<ProcessTypes>>(_processesUpdatedDatabase));

				if (process is DSMSync.Processes.Configuration.ConfigurationDownloadProcess)
				{
					OnConfigurationDownloadedEvent(this, new EventArgs());
				}
			}
		}

		private void ProxyOnExceptionOccurred(object sender, EventArgs<Exception> eventArgs)
		{
			// Unlike ProcessCompleted, this neither records the type as complete nor calls Start
			// again.
			lock (this)
			{
				_numProcessesRunning--;
				Logger.Error("Error during sync", eventArgs.Argument);
				if (_numProcessesRunning == 0)
				{
					Logger.Info("Sync process finished");
				}
				OnSyncStatusChangedEvent(this, null);
			}
		}
	}
}
