/*
 * Exposes the service-task remote service to the business layer. Apart from InitializeServiceTask,
 * which only builds a new entity locally, each method opens a session, creates a fresh
 * IServiceTaskService proxy from the injected factory, converts business entities or identifiers
 * into data-contract types, makes one call, translates the reply back with ToBusinessEntity, and
 * closes the session in a finally block. List results are forced with ToList inside the try so
 * that every element is translated while the session is still open.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using System.ServiceModel.Channels;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ServiceTaskProcess : IServiceTaskProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public ServiceTaskProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IServiceTask InitializeServiceTask()
        {
            return new Entities.ServiceTask();
        }


        /// <summary>
        /// AddUpdateServiceTask and SaveServiceTask have the same shape: each passes loadAll
        /// unchanged to ToDataEntity and differs only in which service operation it invokes, and
        /// both return the entity translated from the service's reply.
        /// </summary>
        public IServiceTask AddUpdateServiceTask(IServiceTask serviceTask, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();

                var ds = _proxyFactory.CreateProxy<IServiceTaskService>();
                return ds.Call(x => x.AddUpdateServiceTask(serviceTask.ToDataEntity(loadAll))).ToBusinessEntity();

                
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IServiceTask SaveServiceTask(IServiceTask serviceTask, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();

                var ds = _proxyFactory.CreateProxy<IServiceTaskService>();
                return ds.Call(x => x.SaveServiceTask(serviceTask.ToDataEntity(loadAll))).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }

        }


        /// <summary>
        /// The sequence number is a plain int sent as is, unlike GetServiceTasksByServiceEvent,
        /// which retypes an Identifier to the data-contract IServiceEvent before sending.
        /// </summary>
        public IList<IServiceTask> RetrieveServiceTasksBySequenceNumber(int serviceEventSequenceNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                var ds = _proxyFactory.CreateProxy<IServiceTaskService>();
                return ds.Call(x => x.RetrieveServiceTasksBySequenceNumber(serviceEventSequenceNumber)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }

        }


        public IList<IServiceTask> GetServiceTasksByCustomerSerialNumberAndEventName(string customerLocationNumber, string serialNumber, string eventName)
        {
            try
            {
                _sessionProcess.OpenSession();
                var ds = _proxyFactory.CreateProxy<IServiceTaskService>();
                // All three strings are forwarded unchanged; an empty reply becomes an empty list.
                return ds.Call(x => x.GetServiceTasksByCustomerSerialNumberAndEventName(customerLocationNumber, serialNumber, eventName)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }

        }

        public IList<IServiceTask> GetServiceTasksByServiceEvent(Identifier<IServiceEvent> serviceEventId)
        {
            try
            {
                _sessionProcess.OpenSession();
                var ds = _proxyFactory.CreateProxy<IServiceTaskService>();
                return ds.Call(x => x.GetServiceTasksByServiceEvent(serviceEventId.ToType<Data.Contracts.Entities.IServiceEvent>())).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                // Because OpenSession is inside the try, CloseSession runs even if opening the
                // session itself throws.
                _sessionProcess.CloseSession();
            }


        }
    }
}
