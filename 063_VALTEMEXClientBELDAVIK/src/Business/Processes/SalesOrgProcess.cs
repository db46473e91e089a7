/*
 * Gives the business layer access to sales organizations held by the data-layer sales org service.
 * Every method opens a session, gets a proxy from the factory, makes one service call through Call
 * and closes the session in finally, so opens and closes stay paired even when a call throws.
 * Lookups by identifier, service provider or code translate the returned data entity into a
 * business entity. The name list and the download upsert return the service's values as they come,
 * and delete returns nothing.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
 
namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
	internal class SalesOrgProcess : VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISalesOrgProcess
	{
		private readonly IProxyFactory _proxyFactory;
		private readonly IExtendedSessionProcess _sessionProcess;

		public SalesOrgProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
		{
			_proxyFactory = proxyFactory;
			_sessionProcess = sessionProcess;
		}

		/// <summary>
		/// Retrieves all sales organizations
		/// </summary>
		/// <returns>A list of sales organization entities</returns>
		public IList<ISalesOrg> GetAllSalesOrgs()
		{
			try
			{
				_sessionProcess.OpenSession();
				// ToList translates each sales org while the session is still open, instead of
				// returning a lazy sequence that would be enumerated after CloseSession.
				return _proxyFactory.CreateProxy<ISalesOrgService>().Call(x => x.GetAllSalesOrgs()).Select(x => SalesOrgTranslations.ToBusinessEntity(x)).ToList();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}



		/// <summary>
		/// Returns the service's string list as is, with no translation; any ordering of the names
		/// comes from the service, as this method does not reorder them.
		/// </summary>
		public IList<string> GetAvailableSalesOrgNamesWithFirstDefault(string technicianServiceprovider)
		{
			try
			{
				_sessionProcess.OpenSession();
				return _proxyFactory.CreateProxy<ISalesOrgService>().Call(x => x.GetAvailableSalesOrgNamesWithFirstDefault(technicianServiceprovider));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <summary>
		/// Retrieves a sales organization entity by its ID
		/// </summary>
		/// <param name="id">A sales organization ID</param>
		/// <returns>A sales organization entity</returns>
		public VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISalesOrg GetSalesOrg(Identifier<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISalesOrg> id)
		{
			try
			{
				_sessionProcess.OpenSession();
				// The business identifier is retyped to the data entity type for the service, and
				// the returned data entity is translated to the business contract.
				return SalesOrgTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<ISalesOrgService>().Call(x => x.GetSalesOrg(id.ToType<Client.BELDAVIK.Data.Contracts.Entities.ISalesOrg>())));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public long AddUpdateSalesOrgDownload(long salesOrgServerId, string serviceProviderId, string code, string name, string salesOrgCommonName, string csaDoc, string coverPageDoc, string serviceProviderBusinessGroup, string address)
		{
			try
			{
				_sessionProcess.OpenSession();
				// All nine values are forwarded in the order received, and the service's long
				// result is returned unchanged.
				return _proxyFactory.CreateProxy<ISalesOrgService>().Call(x => x.AddUpdateSalesOrgDownload(salesOrgServerId, serviceProviderId, code, name, salesOrgCommonName, csaDoc, coverPageDoc, serviceProviderBusinessGroup, address));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}

		}

		public VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISalesOrg GetSalesOrgByServiceProvider(string id)
		{
			try
			{
				_sessionProcess.OpenSession();
				// Looks up by service provider id instead of by sales org id; the result goes
				// through the same translation as GetSalesOrg.
				return SalesOrgTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<ISalesOrgService>().Call(x => x.GetSalesOrgByServiceProvider(id)));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}


		public VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISalesOrg GetSalesOrgByCode(string code)
		{
			try
			{
				_sessionProcess.OpenSession();
				return SalesOrgTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesOrgService>().Call(x => x.GetSalesOrgByCode(code)));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public void DeleteSalesOrg(string code)
		{
			try
			{
				_sessionProcess.OpenSession();

				_proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesOrgService>().Call(x => x.DeleteSalesOrg(code));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}
	}
}
