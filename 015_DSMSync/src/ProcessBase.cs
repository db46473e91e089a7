/*
 * Base for one sync process. Run calls the subclass's Start(count) inside ServiceLifeManager.Wrap,
 * and CanRun reports whether every type in ProcessDependencies is in the completed list.
 * AddListener subscribes a listener to all five events; the controller does this on each launch.
 * Subclasses report through the protected On methods, and each one tags its event with MessageKey.
 * Completion, and by default an error, removes every subscriber.
 */
using Castle.Core.Logging;
using DSMApplication.Service.Utilities;
using DSMSync.Contracts;
using DSMSync.Events;
using DSMUtilities;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using DSMSync.Utilities;

namespace DSMSync
{
	public abstract class ProcessBase : IProcess
	{
		public event EventHandler<BaseEventArgs> StartedEvent;
		public event EventHandler<ProgressEventArgs> ProgressEvent;
		public event EventHandler<CompletedEventArgs> CompletedEvent;
		public event EventHandler<ErrorEventArgs> ErrorEvent;
		public event EventHandler<BaseEventArgs> TaskbarNotificationEvent;
		
		public abstract string MessageKey { get; }
		public abstract ProcessTypes ProcessType { get; }

		protected ILogger Logger { get; }

		protected ServiceLifeManager ServiceLifeManager { get; }

		/// <summary>
		/// The lifestyle goes to a ServiceLifeManager owned by this instance.
		/// InitializeServiceClient draws its clients from that manager.
		/// </summary>
		protected ProcessBase(ServiceLifeStyle serviceLife = ServiceLifeStyle.Recreate)
		{
			Logger = ServiceLocator.Current.GetInstance<ILogger>();
			ServiceLifeManager = new ServiceLifeManager(serviceLife);
		}

		/// <summary>
		/// The default is an empty list, for which CanRun is always true.
		/// </summary>
		protected virtual IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>();

		protected T InitializeServiceClient<T>() => ServiceLifeManager.InitializeServiceClient<T>();

		public void Run(int count)
		{
			ServiceLifeManager.Wrap(() => Start(count));
		}

		public abstract void Start(int count);

		public bool CanRun(IList<ProcessTypes> processesComplete)
		{
			if (!ProcessDependencies.Any()) return true;

			// Example: dependencies [A] with an empty completed list gives false. Once A has been
			// added, it gives true.
			return ProcessDependencies.All(processesComplete.Contains);
		}

		public void AddListener(IListener listener)
		{
			StartedEvent += listener.OnStartedEvent;
			ProgressEvent += listener.OnProgressEvent;
			CompletedEvent += listener.OnCompletedEvent;
			ErrorEvent += listener.OnErrorEvent;
			TaskbarNotificationEvent += listener.OnTaskbarNotificationEvent;
		}

		protected void OnCompleted(string message, bool changesMade = false)
		{
			// Subscribers run before the cleanup. A later run gets no events unless AddListener is
			// called again.
			EventUtilities.ProcessDelegate(CompletedEvent, this, new CompletedEventArgs(message, MessageKey, ProcessType, changesMade));
			CleanupEventHandlers();
		}

		protected void OnError(string message, Exception e = null, bool cleanListeners = true)
		{
			EventUtilities.ProcessDelegate(ErrorEvent, this, new ErrorEventArgs(message, MessageKey, e));
			// With cleanListeners false, subscribers stay attached and later events still reach
			// them.
			if (cleanListeners)
			{
				CleanupEventHandlers();
			}
		}

		protected void OnProgress(int current, int max, string message)
		{
			EventUtilities.ProcessDelegate(ProgressEvent, this, new ProgressEventArgs(current, max, message, MessageKey));
		}

		protected void OnStarted(string message)
		{
			EventUtilities.ProcessDelegate(StartedEvent, this, new BaseEventArgs(message, MessageKey));
		}

		protected void OnTaskbarNotification(string message)
		{
			EventUtilities.ProcessDelegate(TaskbarNotificationEvent, this, new BaseEventArgs(message, MessageKey));
		}

		public void CleanupEventHandlers()
		{
			// Setting each event to null from inside the class removes all of its subscribers at
			// once.
			StartedEvent = null;
			ProgressEvent = null;
			CompletedEvent = null;
			ErrorEvent = null;
			TaskbarNotificationEvent = null;
		}
	}
}
