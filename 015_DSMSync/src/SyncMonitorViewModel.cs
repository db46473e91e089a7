/*
 * Connects an IController to the sync screen. The constructor subscribes to the controller's
 * events. Started events add a ProgressItem keyed by MessageKey, progress events update it, and
 * completion or error events remove it and append to Log. Collection changes go through the
 * Application dispatcher so they run on the UI thread. SyncCommand starts a sync when connected
 * and not syncing. When a status change finds the controller idle, the view model logs completion,
 * raises SyncCompletedEvent and saves an activity log with the duration and success.
 */
using VALTEMEX.Data.Core;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service;
using DSMApplication.Service.Utilities;
using DSMApplication.Service.V1;
using DSMSync.Events;
using DSMSync.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DSMSync.Contracts;

namespace DSMSync
{
	public class SyncMonitorViewModel : DSMBaseViewModel
	{
		public event EventHandler<EventArgs> SyncCompletedEvent;
		public event EventHandler<EventArgs> SyncStartedEvent;
		public event EventHandler<CompletedEventArgs> SyncProcessCompletedEvent;
		public event EventHandler<BaseEventArgs> TaskbarNotificationEvent;

		protected readonly IController _controller;
		private static readonly object LockObject = new object();
		/// <summary>
		/// The client is static and lazy, so it is created on the first sync and shared by all
		/// instances.
		/// </summary>
		private static readonly Lazy<ICurrentArmService> ArmClientItem = new Lazy<ICurrentArmService>(ServiceAccess.GetCurrentArmService);
		private readonly VALTEMEX.Service.Proxy.IProxy<IActivityLogProcess> _activityLogProcess;
		private readonly IServiceTool _techDashboardServiceTool;
		private bool _connected;
		private bool _errorsOccurred;
		private DateTime _lastSyncStart;
		private string _log = "";

		public SyncMonitorViewModel(IController controller)
		{
			_controller = controller;
			_controller.StartedEvent += OnStartedEvent;
			_controller.ProgressEvent += OnProgressEvent;
			_controller.CompletedEvent += OnCompletedEvent;
			_controller.ErrorEvent += OnErrorEvent;
			_controller.SyncStatusChangedEvent += OnSyncStatusChangedEvent;
			_controller.TaskbarNotificationEvent += OnTaskbarNotificationEvent;

			ProgressItems = new ObservableCollection<ProgressItem>();
			
			_activityLogProcess = Proxy.Current.Factory.CreateProxy<IActivityLogProcess>();
			// The service tool is looked up once here with a blocking call. It is attached to
			// every activity log this view model writes.
			_techDashboardServiceTool = Proxy.Current.Factory.CreateProxy<IServiceToolProcess>()
				.Call(x => x.GetServiceToolByName(DSMUtilities.ServiceTools.DSM.GetDescription()));
		}

		public string ProcessesInQueue => _controller.ProcessesInQueue;

		public bool Connected
		{
			get { return _connected; }
			set
			{
				_connected = value;
				// Raising SyncCommand makes bindings fetch a new command, whose CanExecute
				// reflects the changed connection.
				RaisePropertyChanged(() => SyncCommand);
			}
		}

		public bool IsNotSyncing => !_controller.IsSyncing;

		public string Log
		{
			get { return _log; }
			set
			{
				_log = value;
				RaisePropertyChanged("Log");
			}
		}

		public ObservableCollection<ProgressItem> ProgressItems { get; }

		/// <summary>
		/// A new DelegateCommand is built on every read, so raising SyncCommand refreshes its
		/// enabled state.
		/// </summary>
		public ICommand SyncCommand => new DelegateCommand(SyncExecuted, SyncCanExecute);

		private void CreateActivityLog(string message, string areaOccurred, bool isError)
		{
			// The log is initialized with a blocking call and saved with BeginCall, which does not
			// wait for the save.
			var activityLog = _activityLogProcess.Call(x => x.InitializeActivityLog());
			activityLog.ServiceTool = _techDashboardServiceTool;
			activityLog.Message = message;
			activityLog.AreaOccurred = areaOccurred;
			activityLog.TimeStamp = DateTime.Now;
			activityLog.IsError = isError;
			_activityLogProcess.BeginCall(x => x.SaveActivityLog(activityLog, true));
		}

		private bool SyncCanExecute(object parameters)
		{
			return IsNotSyncing && _connected;
		}

		public virtual void OnCompletedEvent(object sender, CompletedEventArgs eventArgs)
		{
			RaisePropertyChanged("ProcessesInQueue");
			Application.Current.Dispatcher.Invoke(() =>
			{
				// ToList copies the matches first, so rows are removed without changing the
				// collection while it is being enumerated.
				ProgressItems.Where(x => x.MessageKey == eventArgs.MessageKey).ToList().ForEach(x => ProgressItems.Remove(x));
				Log += DateTime.Now.ToLocalTime() + ": " + eventArgs.Message + "\n";
			});
			OnSyncProcessCompletedEvent(sender, eventArgs);
		}

		public void OnErrorEvent(object sender, ErrorEventArgs eventArgs)
		{
			RaisePropertyChanged("ProcessesInQueue");
			// Read when the sync ends to report Success as No.
			_errorsOccurred = true;
			Application.Current.Dispatcher.Invoke(() =>
			{
				ProgressItems.Where(x => x.MessageKey == eventArgs.MessageKey).ToList().ForEach(x => ProgressItems.Remove(x));
				Log += DateTime.Now.ToLocalTime() + ": ERROR: " + eventArgs.Message + (eventArgs.Exception != null ? " (" + eventArgs.Exception.Message + ")\n" : "\n");
			});
			var logMessage = eventArgs.Message + (eventArgs.Exception == null ? "" : "; Exception: " + eventArgs.Exception);
			// The Log shows only the exception message, while the activity log gets the full
			// exception text, cut to 250 characters. Example: a 300-character message keeps its
			// first 250.
			CreateActivityLog(logMessage.Substring(0, Math.Min(logMessage.Length, 250)), "Sync - " + eventArgs.MessageKey, true);
		}

		public void OnProgressEvent(object sender, ProgressEventArgs eventArgs)
		{
			RaisePropertyChanged("ProcessesInQueue");
			Application.Current.Dispatcher.Invoke(() =>
			{
				// Only rows created by a started event are updated. Progress for a key with no row
				// is dropped.
				ProgressItems.Where(x => x.MessageKey == eventArgs.MessageKey)
						.ToList()
						.ForEach(item =>
						{
							item.Message = eventArgs.Message;
							item.ProgressMaximum = eventArgs.Maximum;
							item.ProgressValue = eventArgs.Current;
						});
			});
		}

		public void OnStartedEvent(object sender, BaseEventArgs eventArgs)
		{
			RaisePropertyChanged("ProcessesInQueue");
			Application.Current.Dispatcher.Invoke(() =>
			{
				RaisePropertyChanged(() => IsNotSyncing);
				ProgressItems.Add(new ProgressItem { Message = eventArgs.Message, MessageKey = eventArgs.MessageKey });
			});
		}

		public virtual void OnSyncCompletedEvent(object sender, EventArgs args)
		{
			RaisePropertyChanged("ProcessesInQueue");
			Application.Current.Dispatcher.Invoke(() =>
			{
				ProgressItems.Clear();
				RaisePropertyChanged(() => IsNotSyncing);
			});
			EventUtilities.ProcessDelegate(SyncCompletedEvent, sender, args);
		}

		public virtual void OnSyncProcessCompletedEvent(object sender, EventArgs args)
		{
			RaisePropertyChanged("ProcessesInQueue");
			EventUtilities.ProcessDelegate(SyncProcessCompletedEvent, sender, args);
		}

		public void OnSyncStatusChangedEvent(object sender, EventArgs eventArgs)
		{
			RaisePropertyChanged("ProcessesInQueue");

			// Example: a sync started at 10:00:00 and finished at 10:03:30 logs "Duration: 3.5".
			if (!_controller.IsSyncing)
			{
				Log += DateTime.Now.ToLocalTime() + ": " + TranslationDictionary.GetText("SYNC_SYNCCOMPLETE") + "\n";
				OnSyncCompletedEvent(this, eventArgs);
				CreateActivityLog("Duration: " + (DateTime.Now - _lastSyncStart).TotalMinutes.ToString("F1") + "; Success: " + (_errorsOccurred ? "No" : "Yes"), "Sync Status", false);
			}
			// Raised on every status change so the button re-enables once syncing stops.
			RaisePropertyChanged("SyncCommand");
		}

		public void OnTaskbarNotificationEvent(object sender, BaseEventArgs args)
		{
			RaisePropertyChanged("ProcessesInQueue");
			EventUtilities.ProcessDelegate(TaskbarNotificationEvent, sender, args);
		}

		private static ICurrentArmService ArmClient => ArmClientItem.Value;

		private void SyncExecuted(object parameters)
		{
			if (ServiceAccess.ConnectionLost) return;

			if (IsNotSyncing)
			{
				// The check is repeated under a static lock, so simultaneous executions start only
				// one sync, even across instances.
				lock (LockObject)
				{
					if (IsNotSyncing)
					{
						Action action = ProgressItems.Clear;
						Application.Current.Dispatcher.Invoke(action);
						EventUtilities.ProcessDelegate(SyncStartedEvent, null, EventArgs.Empty);
						// Assigned rather than appended, so each sync starts a new log text.
						Log = DateTime.Now.ToLocalTime() + ": " + TranslationDictionary.GetText("SYNC_STARTINGSYNC") + "\n";
						ArmClient.UpdateLastSyncDate(DSMUtilities.Utilities.ConfigurationData.UserName, ServiceTools.DSM.ToContract());
						_lastSyncStart = DateTime.Now;
						_errorsOccurred = false;
						// Called last so the start time and the error flag are reset before any
						// controller event arrives.
						_controller.Sync();
					}
				}
			}
		}
	}
}
