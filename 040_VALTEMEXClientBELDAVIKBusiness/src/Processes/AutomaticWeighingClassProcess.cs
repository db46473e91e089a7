/*
 * Reads automatic weighing classes from the remote service inside an opened session, and serves
 * single classes by name through a cache in front of the service. GetAllClasses always goes to the
 * service. GetClassByName asks the cache first, and only on a miss does it open a session, call
 * the service and store the fetched class for later lookups.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
	internal class AutomaticWeighingClassProcess : IAutomaticWeighingClassProcess
	{
		private readonly IProxyFactory _proxyFactory;
		private readonly IExtendedSessionProcess _sessionProcess;
		private readonly ICache _cache;

		public AutomaticWeighingClassProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess, ICache cache)
		{
			this._proxyFactory = proxyFactory;
			this._sessionProcess = sessionProcess;
			this._cache = cache;
		}

		public IList<IAutomaticWeighingClass> GetAllClasses()
		{
			try
			{
				this._sessionProcess.OpenSession();

				return this._proxyFactory.CreateProxy<IAutomaticWeighingClassService>()
					.Call(x => x.GetAllClasses())
					.Select(x => x.ToBusinessEntity())
					.ToList<IAutomaticWeighingClass>();
			}
			finally
			{
				this._sessionProcess.CloseSession();
			}
		}

		public IAutomaticWeighingClass GetClassByName(string name)
		{
			// The proxy is created before the cache lookup, so it is built even when the cache
			// answers.
			var proxy = this._proxyFactory.CreateProxy<IAutomaticWeighingClassService>();
			var automaticWeighingClass = this._cache.GetCachedItem<IAutomaticWeighingClass>(name);

			if (automaticWeighingClass == null)
			{
				try
				{
					this._sessionProcess.OpenSession();

					// On a miss the class is fetched by name, translated and added to the cache,
					// all before the finally block closes the session.
					automaticWeighingClass = proxy.Call(x => x.GetClassByName(name)).ToBusinessEntity();
					this._cache.AddItemToCache<IAutomaticWeighingClass>(automaticWeighingClass);
				}
				finally
				{
					this._sessionProcess.CloseSession();
				}
			}

			return automaticWeighingClass;
		}
	}
}
