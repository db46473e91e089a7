/*
 * Manages environmental factors, their localizations and their assignment to devices through an
 * IEnvironmentalFactorService proxy. Each method opens the session, creates a new proxy, makes a
 * single service call and closes the session in a finally block, so a call that throws still
 * releases it. Query methods convert data entities to business entities, some inside the proxied
 * call and some after it returns. The sync methods add, update or delete codes and localizations.
 * GetBySynchronized and SetAsSynchronized read and mark the synchronized state of device
 * assignments.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
	/// <summary>
	/// Environmental factor process
	/// </summary>
	internal class EnvironmentalFactorProcess : IEnvironmentalFactorProcess
	{
		/// <summary>
		/// Used to create one proxy per method call.
		/// </summary>
		readonly IProxyFactory _proxyFactory;
		readonly IExtendedSessionProcess _sessionProcess;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="proxyFactory">Proxy factory</param>
		/// <param name="sessionProcess">Session process</param>
		public EnvironmentalFactorProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
		{
			_proxyFactory = proxyFactory;
			_sessionProcess = sessionProcess;
		}

		/// <inheritdoc />
		public long AssignToDevice(long deviceId, Dictionary<string, bool> environmentalFactorCodes, bool synchronized)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEnvironmentalFactorService>();
				// The code-to-flag dictionary and the synchronized state are passed unchanged, and
				// the service's long result is returned as it is.
				return proxy.Call(x => x.AssignToDevice(deviceId, environmentalFactorCodes, synchronized));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public IList<IEnvironmentalFactor> GetAll()
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEnvironmentalFactorService>();
				// Translation happens inside the lambda, so the conversion runs as part of the
				// proxied call rather than after it returns.
				return proxy.Call(
					x => x.GetAll()
						.Select(ef => ef.ToBusinessEntity())
						.ToList());
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public IEnvironmentalFactor Get(string code)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEnvironmentalFactorService>();
				return proxy.Call(x => x.Get(code)
					.ToBusinessEntity());
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public IList<IEnvironmentalFactorLocalization> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEnvironmentalFactorService>();
				// The requested language is given as a three-letter code and the default language
				// as a two-letter code, and both are passed to the service unchanged.
				return proxy.Call(x => x.GetTranslations(threeLetterLanguageCode, twoLetterDefaultLanguageCode)
					.Select(efl => efl.ToBusinessEntity())
					.ToList());
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public IList<IDeviceEnvironmentalFactor> GetForDevice(long deviceId)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEnvironmentalFactorService>();
				var result = proxy.Call(x => x.GetForDevice(deviceId));

				// A null result from the service is returned as null instead of an empty list, so
				// callers must check for it.
				return (result == null)
					? null
					: result.Select(ef => ef.ToBusinessEntity()).ToList();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public void AddUpdateFromSync(string code)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEnvironmentalFactorService>();
				// Nothing is returned, so a failure shows up only as an exception from the proxied
				// call.
				proxy.Call(x => x.AddUpdateFromSync(code));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public void AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEnvironmentalFactorService>();
				proxy.Call(x => x.AddUpdateLocalizationFromSync(code, description, threeLetterLanguageCode));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public void DeleteFromSync(string code)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEnvironmentalFactorService>();
				proxy.Call(x => x.DeleteFromSync(code));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEnvironmentalFactorService>();
				proxy.Call(x => x.DeleteLocalizationFromSync(code, threeLetterLanguageCode));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public IList<IDeviceEnvironmentalFactor> GetBySynchronized(bool synchronized)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEnvironmentalFactorService>();
				// Here translation is applied to the list that Call returns, outside the proxied
				// lambda but still before the session closes.
				return proxy.Call(x => x.GetBySynchronized(synchronized))
					.Select(def => def.ToBusinessEntity())
					.ToList();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public void SetAsSynchronized(long deviceId)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IEnvironmentalFactorService>();
				// Only the device id is sent, and the service decides which assignments are
				// marked.
				proxy.Call(x => x.SetAsSynchronized(deviceId));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}
	}
}
