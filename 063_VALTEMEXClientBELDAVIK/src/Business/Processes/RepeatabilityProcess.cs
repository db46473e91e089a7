/*
 * Reads, saves and deletes repeatability records through IRepeatabilityService. Each of these
 * three operations opens a session before its call and closes it in a finally block. Business
 * entities are translated into data entities on the way out, and results are translated back on
 * the way in.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using Bus = VALTEMEX.Client.BELDAVIK.Business;
using BusT = VALTEMEX.Client.BELDAVIK.Business.Translations;
using Data = VALTEMEX.Client.BELDAVIK.Data;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class RepeatabilityProcess : Bus.Contracts.Processes.IRepeatabilityProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly Bus.Contracts.Processes.IExtendedSessionProcess _sessionProcess;

        public RepeatabilityProcess(IProxyFactory proxyFactory, Business.Contracts.Processes.IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IRepeatability InitializeRepeatability()
        {
            // Creates a blank business entity locally with no service call. It reaches the service
            // only through SaveRepeatability.
            return new Bus.Entities.Repeatability();
        }

        public IRepeatability GetRepeatabilityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Looks the record up by its owning configuration, whose business identifier is
                // retyped to the data-contract configuration type before the call.
                return BusT.RepeatabilityTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<IRepeatabilityService>()
                    .Call(x => x.GetRepeatabilityByConfiguration(configurationId.ToType<Data.Contracts.Entities.IModelWeighingConfiguration>())));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IRepeatability SaveRepeatability(IRepeatability repeatability, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();
                // loadAll only shapes the translation to a data entity. The entity the service
                // returns is translated back and handed to the caller in place of the input.
                return BusT.RepeatabilityTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<IRepeatabilityService>()
                    .Call(x => x.SaveRepeatability(BusT.RepeatabilityTranslations.ToDataEntity(repeatability, loadAll))));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteRepeatability(IRepeatability repeatability)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Translates with loadAll set to false before the delete. The service returns
                // nothing that this method passes on.
                _proxyFactory.CreateProxy<IRepeatabilityService>()
                    .Call(x => x.DeleteRepeatability(BusT.RepeatabilityTranslations.ToDataEntity(repeatability, false)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
