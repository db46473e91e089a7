/*
 * Loads, saves and deletes eccentricity entities through the remote IEccentricityService. Each
 * call opens a session on the shared session process, translates with EccentricityTranslations,
 * and closes the session in a finally block. InitializeEccentricity creates an empty entity
 * locally, with no service call.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
	internal class EccentricityProcess : IEccentricityProcess
	{
		#region Data Members

		private readonly IProxyFactory _proxyFactory;
		private readonly IExtendedSessionProcess _sessionProcess;

		#endregion

		#region Constructors

		public EccentricityProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
		{
			_proxyFactory = proxyFactory;
			_sessionProcess = sessionProcess;
		}

		#endregion

		#region IEccentricityProcess Members

		public IEccentricity InitializeEccentricity()
		{
			return new Eccentricity();
		}

		public IEccentricity GetEccentricityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId)
		{
			try
			{
				_sessionProcess.OpenSession();

				// The configuration identifier is converted to the data-layer model weighing
				// configuration type before the lookup.
				return
					EccentricityTranslations.ToBusinessEntity(
						_proxyFactory.CreateProxy<IEccentricityService>().Call(x => x.GetEccentricityByConfiguration(configurationId.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelWeighingConfiguration>())));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public IEccentricity SaveEccentricity(IEccentricity eccentricity, bool loadAll)
		{
			try
			{
				_sessionProcess.OpenSession();

				// The saved entity comes back from the service and is translated again, so callers
				// should use the return value.
				return
					EccentricityTranslations.ToBusinessEntity(
						_proxyFactory.CreateProxy<IEccentricityService>()
							.Call(x => x.SaveEccentricity(EccentricityTranslations.ToDataEntity(eccentricity, loadAll))));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public void DeleteEccentricity(IEccentricity eccentricity)
		{
			try
			{
				_sessionProcess.OpenSession();

				// The entity is converted with loadAll false, and the service's delete is sent
				// without returning anything.
				_proxyFactory.CreateProxy<IEccentricityService>()
					.Call(x => x.DeleteEccentricity(EccentricityTranslations.ToDataEntity(eccentricity, false)));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		#endregion
	}
}
