/*
 * Exposes sales lead types to the business layer by forwarding each call to the data-layer sales
 * lead type service through a proxy, between OpenSession and a CloseSession in finally. Lookups
 * translate data entities into business entities, and the language lookup can drop types whose
 * Custom flag is set. The sync methods forward a code, custom flag, description or language code
 * and return the service result unchanged.
 */
using System.Collections.Generic;
using System.Linq;
 
namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
	internal class SalesLeadTypeProcess : VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISalesLeadTypeProcess
	{
		private readonly Service.Proxy.IProxyFactory _proxyFactory;
		private readonly Contracts.Processes.IExtendedSessionProcess _sessionProcess;

		public SalesLeadTypeProcess(Service.Proxy.IProxyFactory proxyFactory, VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IExtendedSessionProcess sessionProcess)
		{
			_proxyFactory = proxyFactory;
			_sessionProcess = sessionProcess;
		}

		public Contracts.Entities.ISalesLeadType GetById(Core.Identifier<Contracts.Entities.ISalesLeadType> id)
		{
			try
			{
				_sessionProcess.OpenSession();

				// Converts the identifier to the data entity type for the service and translates
				// the result back to a business entity.
				return Client.BELDAVIK.Business.Translations.SalesLeadTypeTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesLeadTypeService>().Call(x => x.GetById(id.ToType<Data.Contracts.Entities.ISalesLeadType>())));
			}
			finally
			{
				// Runs in finally so the session opened above is closed whether the proxy call
				// returns or throws.
				_sessionProcess.CloseSession();
			}
		}

		public IEnumerable<Contracts.Entities.ISalesLeadType> GetByLanguage(string threeLetterLanguageCode, bool getCustomTypes)
		{
			try
			{
				_sessionProcess.OpenSession();
				// With getCustomTypes true, every type for the language is returned. With false,
				// only those whose Custom is false are returned: three types of which one is
				// custom yield two.
				if (getCustomTypes)
				{
					return _proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesLeadTypeService>().Call(x => x.FindByLanguage(threeLetterLanguageCode)).Select(x => Client.BELDAVIK.Business.Translations.SalesLeadTypeTranslations.ToBusinessEntity(x)).ToList();
				}
				else
				{
					// The Custom filter runs inside the Call lambda on data entities, before
					// translation. ToList then runs both the filter and the translation before the
					// session is closed.
					return _proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesLeadTypeService>().Call(x => x.FindByLanguage(threeLetterLanguageCode).Where(t => !t.Custom)).Select(x => Client.BELDAVIK.Business.Translations.SalesLeadTypeTranslations.ToBusinessEntity(x)).ToList();
				}
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public long AddUpdateFromSync(string code, bool custom)
		{
			try
			{
				_sessionProcess.OpenSession();

				return _proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesLeadTypeService>().Call(x => x.AddUpdateFromSync(code, custom));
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

				return _proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesLeadTypeService>().Call(x => x.AddUpdateLocalizationFromSync(code, description, threeLetterLanguageCode));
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

				_proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesLeadTypeService>().Call(x => x.DeleteFromSync(code));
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

				_proxyFactory.CreateProxy<Client.BELDAVIK.Data.Contracts.Capabilities.ISalesLeadTypeService>().Call(x => x.DeleteLocalizationFromSync(code, threeLetterLanguageCode));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}
	}
}
