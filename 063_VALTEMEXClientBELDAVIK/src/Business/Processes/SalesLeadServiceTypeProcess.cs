/*
 * Wraps the data-layer sales lead service type service for the business layer. Each public method
 * opens a session on the shared session process, asks the factory for a proxy, makes one service
 * call through Call, and closes the session in a finally block so it is closed even when the call
 * throws. Read methods translate data entities into business entities. The sync methods pass
 * codes, descriptions and language codes straight through and return the service's long result, or
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
 
namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
	internal class SalesLeadServiceTypeProcess : VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISalesLeadServiceTypeProcess
	{
		/// <summary>
		/// A proxy is requested from this factory on every call rather than held by the class.
		/// </summary>
		private readonly Service.Proxy.IProxyFactory _proxyFactory;
		private readonly Contracts.Processes.IExtendedSessionProcess _sessionProcess;

		public SalesLeadServiceTypeProcess(Service.Proxy.IProxyFactory proxyFactory, VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IExtendedSessionProcess sessionProcess)
		{
			_proxyFactory = proxyFactory;
			_sessionProcess = sessionProcess;
		}

		public Contracts.Entities.ISalesLeadServiceType GetById(Core.Identifier<Contracts.Entities.ISalesLeadServiceType> id)
		{
			try
			{
				_sessionProcess.OpenSession();

				// The business identifier is retyped to the data entity type before the call, and
				// the data entity that comes back is translated, so callers get only business
				// types.
				return Client.BELDAVIK.Business.Translations.SalesLeadServiceTypeTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesLeadServiceTypeService>().Call(x => x.GetById(id.ToType<Data.Contracts.Entities.ISalesLeadServiceType>())));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public IEnumerable<Contracts.Entities.ISalesLeadServiceType> GetByLanguage(string threeLetterLanguageCode)
		{
			try
			{
				_sessionProcess.OpenSession();

				// ToList forces the lazy Select, and with it every translation, to run before the
				// finally block closes the session; a bare Select would translate only when the
				// caller enumerates, after CloseSession.
				return _proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesLeadServiceTypeService>().Call(x => x.FindByLanguage(threeLetterLanguageCode)).Select(x => Client.BELDAVIK.Business.Translations.SalesLeadServiceTypeTranslations.ToBusinessEntity(x)).ToList();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public long AddUpdateFromSync(string code)
		{
			try
			{
				_sessionProcess.OpenSession();

				// Passes back the service's long result unchanged.
				return _proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesLeadServiceTypeService>().Call(x => x.AddUpdateFromSync(code));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
		{
			try
			{
				_sessionProcess.OpenSession();

				return _proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesLeadServiceTypeService>().Call(x => x.AddUpdateLocalizationFromSync(code, description, threeLetterLanguageCode));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public void DeleteFromSync(string code)
		{
			try
			{
				_sessionProcess.OpenSession();

				_proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesLeadServiceTypeService>().Call(x => x.DeleteFromSync(code));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
		{
			try
			{
				_sessionProcess.OpenSession();

				_proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesLeadServiceTypeService>().Call(x => x.DeleteLocalizationFromSync(code, threeLetterLanguageCode));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}
	}
}
