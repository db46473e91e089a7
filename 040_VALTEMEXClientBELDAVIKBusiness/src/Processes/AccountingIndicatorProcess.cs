/*
 * Wraps each accounting indicator operation of the remote service in a session. The read and
 * add-update methods open the session, create a service proxy from the factory and invoke the
 * service through Call. They translate any returned data entities into business entities, then
 * close the session in a finally block, so it closes even when the call throws. The two delete
 * methods call the service without touching the session.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using System.Collections.Generic;
using System.Linq;
using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
	internal class AccountingIndicatorProcess : IAccountingIndicatorProcess
	{
		private readonly IProxyFactory _proxyFactory;
		private readonly IExtendedSessionProcess _sessionProcess;

		public AccountingIndicatorProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
		{
			this._proxyFactory = proxyFactory;
			this._sessionProcess = sessionProcess;
		}

		public IList<IAccountingIndicator> GetAllAccountingIndicators(string threeLetterLanguageCode)
		{
			try
			{
				this._sessionProcess.OpenSession();

				// ToList runs the lazy Select inside the try, so every entity is translated before
				// the finally block closes the session; an empty service result gives an empty
				// list.
				return this._proxyFactory.CreateProxy<IAccountingIndicatorService>()
					.Call(x => x.GetAllAccountingIndicators(threeLetterLanguageCode))
					.Select(x => x.ToBusinessEntity())
					.ToList<IAccountingIndicator>();
			}
			finally
			{
				this._sessionProcess.CloseSession();
			}
		}

		public IAccountingIndicator GetAccountingIndicator(VALTEMEX.Core.Identifier<IAccountingIndicator> id, string threeLetterLanguageCode)
		{
			try
			{
				this._sessionProcess.OpenSession();

				// The business identifier is retyped to the data contract's identifier type with
				// ToType before it goes to the service, and a null service result translates to
				// null.
				return this._proxyFactory.CreateProxy<IAccountingIndicatorService>()
					.Call(x => x.GetAccountingIndicator(id.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IAccountingIndicator>(), threeLetterLanguageCode))
					.ToBusinessEntity();
			}
			finally
			{
				this._sessionProcess.CloseSession();
			}
		}

		public long AddUpdateAccountingIndicatorDownload(string download)
		{
			try
			{
				this._sessionProcess.OpenSession();

				// The download string goes to the service as is, and the long the service returns
				// is passed back unchanged.
				return this._proxyFactory.CreateProxy<IAccountingIndicatorService>()
					.Call(x => x.AddUpdateAccountingIndicatorDownload(download));
			}
			finally
			{
				this._sessionProcess.CloseSession();
			}
		}

		public long AddUpdateAccountingIndicatorLocalizationDownload(Tuple<string, string, string> download)
		{
			try
			{
				this._sessionProcess.OpenSession();

				// The three strings of the tuple reach the service unchanged and in the same
				// order.
				return this._proxyFactory.CreateProxy<IAccountingIndicatorService>()
					.Call(x => x.AddUpdateAccountingIndicatorLocalizationDownload(download));
			}
			finally
			{
				this._sessionProcess.CloseSession();
			}
		}

		public IAccountingIndicator GetAccountingIndicatorByCode(string code, string threeLetterLanguageCode)
		{
			try
			{
				this._sessionProcess.OpenSession();

				return this._proxyFactory.CreateProxy<IAccountingIndicatorService>()
					.Call(x => x.GetAccountingIndicatorByCode(code, threeLetterLanguageCode))
					.ToBusinessEntity();
			}
			finally
			{
				this._sessionProcess.CloseSession();
			}
		}

		public void DeleteAccountingIndicator(string code)
		{
			// Unlike the methods above, the delete calls neither open nor close a session around
			// the service call.
			this._proxyFactory.CreateProxy<IAccountingIndicatorService>()
				.Call(x => x.DeleteAccountingIndicator(code));
		}

		public void DeleteAccountingIndicatorLocalization(string code, string threeLetterLanguageCode)
		{
			this._proxyFactory.CreateProxy<IAccountingIndicatorService>()
				.Call(x => x.DeleteAccountingIndicatorLocalization(code, threeLetterLanguageCode));
		}
	}
}
