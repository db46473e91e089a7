/*
 * Handles event log reads and writes through an IEventLogService proxy, wrapping each service call
 * in a session that is opened first and closed in a finally block. Logs are translated to business
 * entities when read and to data entities when sent. SaveLog validates an entry before sending it.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
	/// <summary>
	/// Event log process is responsible to mediate between the business and data layer
	/// for all the event log transactions that take place in this application.
	/// </summary>
	internal class EventLogProcess : IEventLogProcess
	{
		readonly IProxyFactory _proxyFactory;
		readonly IExtendedSessionProcess _sessionProcess;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="proxyFactory">Proxy factory.</param>
		/// <param name="sessionProcess">Session process.</param>
		public EventLogProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
		{
			_proxyFactory = proxyFactory;
			_sessionProcess = sessionProcess;
		}

		/// <inheritdoc />
		public IEventLog CreateEventLog()
		{
			// Creates an empty log entry without opening a session.
			return new EventLog();
		}

		/// <inheritdoc />
		public IList<IEventLog> GetAllLogs()
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEventLogService>();
				var logs = proxy.Call(x => x.GetAllLogs());

				return logs.Select(x => x.ToBusinessEntity()).ToList();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public IList<IEventLog> GetNewLogs()
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEventLogService>();
				// Returns a translated list of whatever the service reports as new. This method
				// does not mark them as synced; that is done separately through SetAsSynced.
				var newLogs = proxy.Call(x => x.GetNewLogs());

				return newLogs.Select(x => x.ToBusinessEntity()).ToList();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public void SetAsSynced(IList<IEventLog> logs)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEventLogService>();
				// The business logs are converted into a new list of data entities inside the
				// proxied call, so the caller's own list is not what reaches the service.
				proxy.Call(x => x.SetAsSynced(logs.Select(l => l.ToDataEntity())
					.ToList()));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public void ClearLogs()
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEventLogService>();
				proxy.Call(x => x.ClearLogs());
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		/// <exception cref="ValidationException">Event log contains invalid values.</exception>
		public IEventLog SaveLog(IEventLog log)
		{
			try
			{
				_sessionProcess.OpenSession();

				// Validation runs after the session is opened. If it fails, the method throws, no
				// service call is made, and the finally block still closes the session.
				ValidationResult result = log.Validate();
				if (!result.IsValid)
					throw new ValidationException(result);

				var proxy = _proxyFactory.CreateProxy<IEventLogService>();
				var newLog = proxy.Call(x => x.SaveLog(log.ToDataEntity()));

				// Returns the entity translated from the service's result, not the instance passed
				// in, so the caller receives what the service returned.
				return newLog.ToBusinessEntity();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}
	}
}
