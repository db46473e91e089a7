/*
 * Provides event types from the remote IEventTypeService. GetEventTypeByName first checks the
 * shared cache and fetches from the service only on a miss, adding the fetched item to the cache.
 * GetAllEventTypes always goes to the service. Service reads open and close a session around the
 * call.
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
	internal class EventTypeProcess : IEventTypeProcess
	{
		#region Data Members

		private readonly IProxyFactory _proxyFactory;
		private readonly IExtendedSessionProcess _sessionProcess;
		private readonly ICache _cache;

		#endregion

		#region Constructors

		public EventTypeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess, ICache cache)
		{
			_proxyFactory = proxyFactory;
			_sessionProcess = sessionProcess;
			_cache = cache;
		}

		#endregion

		#region IEventTypeProcess Members

		public IEventType InitializeEventType()
		{
			return new EventType();
		}

		public IList<IEventType> GetAllEventTypes()
		{
			try
			{
				_sessionProcess.OpenSession();

				// ToList materializes the translated list before the finally block closes the
				// session.
				return _proxyFactory.CreateProxy<IEventTypeService>()
					.Call(x => x.GetAllEventTypes())
					.Select(x => EventTypeTranslations.ToBusinessEntity(x))
					.ToList<IEventType>();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <summary>
		/// On a cache hit the method returns at once, with no session or service call. The proxy is
		/// created before the check, so it is created on both paths.
		/// </summary>
		public IEventType GetEventTypeByName(string eventTypeName)
		{
			IProxy<IEventTypeService> proxy = _proxyFactory.CreateProxy<IEventTypeService>();
			IEventType eventType = _cache.GetCachedItem<IEventType>(eventTypeName);
			
			if (eventType == null)
			{
				try
				{
					_sessionProcess.OpenSession();
					
					eventType = EventTypeTranslations.ToBusinessEntity(proxy.Call(x => x.GetEventTypeByName(eventTypeName)));
					
					_cache.AddItemToCache<IEventType>(eventType);
				}
				finally
				{
					_sessionProcess.CloseSession();
				}
			}
			
			return eventType;
		}

		/// <summary>
		/// Sent without opening a session.
		/// </summary>
		public void AddUpdateEventTypeDownload(string eventTypeName)
		{
			_proxyFactory.CreateProxy<IEventTypeService>().Call(x => x.AddUpdateEventTypeDownload(eventTypeName));
		}

		#endregion
	}
}
