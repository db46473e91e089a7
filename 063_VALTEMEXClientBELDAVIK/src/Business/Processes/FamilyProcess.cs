/*
 * Looks up families by name through the remote IFamilyService, checking the shared cache first. On
 * a miss it opens a session, fetches and translates the family, adds it to the cache, and closes
 * the session in a finally block.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
	internal class FamilyProcess : IFamilyProcess
	{
		#region Data Members

		private readonly IProxyFactory _proxyFactory;
		private readonly IExtendedSessionProcess _sessionProcess;
		private readonly ICache _cache;

		#endregion

		#region Constructors

		public FamilyProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess, ICache cache)
		{
			_proxyFactory = proxyFactory;
			_sessionProcess = sessionProcess;
			_cache = cache;
		}

		#endregion

		#region IFamilyProcess Members

		/// <summary>
		/// A cache hit skips both the session and the service call. The proxy is still created
		/// first on every path.
		/// </summary>
		public IFamily GetFamilyByName(string name)
		{
			IProxy<IFamilyService> proxy = _proxyFactory.CreateProxy<IFamilyService>();
			IFamily family = _cache.GetCachedItem<IFamily>(name);
			
			if (family == null)
			{
				try
				{
					_sessionProcess.OpenSession();
					
					family = FamilyTranslations.ToBusinessEntity(proxy.Call(x => x.GetFamilyByName(name)));
					
					_cache.AddItemToCache<IFamily>(family);
				}
				finally
				{
					_sessionProcess.CloseSession();
				}
			}

			return family;
		}

		#endregion
	}
}
