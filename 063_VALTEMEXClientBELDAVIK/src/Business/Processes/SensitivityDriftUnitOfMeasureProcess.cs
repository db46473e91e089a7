/*
 * Reads sensitivity drift units of measure from the data-layer service for the business layer,
 * either all of them, one by identifier, or one by name. Each call runs between OpenSession and a
 * CloseSession in finally, and every result is translated from data entity to business entity.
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
	internal class SensitivityDriftUnitOfMeasureProcess : VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISensitivityDriftUnitOfMeasureProcess
	{
		private readonly IProxyFactory _proxyFactory;
		private readonly IExtendedSessionProcess _sessionProcess;

		public SensitivityDriftUnitOfMeasureProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
		{
			_proxyFactory = proxyFactory;
			_sessionProcess = sessionProcess;
		}
		public IList<ISensitivityDriftUnitOfMeasure> GetAllSensitivityDriftUnitOfMeasures()
		{
			try
			{
				_sessionProcess.OpenSession();
				// ToList makes every translation happen before the finally block closes the
				// session; a lazy Select would run after it.
				return _proxyFactory.CreateProxy<ISensitivityDriftUnitOfMeasureService>().Call(x => x.GetAllSensitivityDriftUnitOfMeasures()).Select(x => SensitivityDriftUnitOfMeasureTranslations.ToBusinessEntity(x)).ToList();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}
		public ISensitivityDriftUnitOfMeasure GetSensitivityDriftUnitOfMeasure(Identifier<ISensitivityDriftUnitOfMeasure> id)
		{
			try
			{
				_sessionProcess.OpenSession();
				// The identifier is retyped to the data entity's type because the service takes
				// data-layer types.
				return SensitivityDriftUnitOfMeasureTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<ISensitivityDriftUnitOfMeasureService>().Call(x => x.GetSensitivityDriftUnitOfMeasure(id.ToType<Data.Contracts.Entities.ISensitivityDriftUnitOfMeasure>())));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}
		public ISensitivityDriftUnitOfMeasure GetSensitivityDriftUnitOfMeasureByName(string name)
		{
			try
			{
				_sessionProcess.OpenSession();
				// The name goes to the service unchanged, so any matching rules belong to the
				// service; the single result is translated like the by-identifier lookup.
				return SensitivityDriftUnitOfMeasureTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<ISensitivityDriftUnitOfMeasureService>().Call(x => x.GetSensitivityDriftUnitOfMeasureByName(name)));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}
	}
}
