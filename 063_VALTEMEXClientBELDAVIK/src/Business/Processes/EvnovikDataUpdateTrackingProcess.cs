/*
 * Gives the business layer access to a remote update-tracking service. Each query opens a session
 * through the shared session process, creates a proxy, calls the service, converts the returned
 * data entities into business entities, and closes the session in a finally block. Saving goes the
 * other way: it converts business entities to data entities and sends them in a single service
 * call.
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
    public class EvnovikDataUpdateTrackingProcess : IEvnovikDataUpdateTrackingProcess
    {
        /// <summary>
        /// Creates a fresh proxy for each call, so no service channel is kept between methods.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Shared with other processes. The queries here bracket every service call with
        /// OpenSession and CloseSession.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public EvnovikDataUpdateTrackingProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Hands callers an empty concrete entity behind the interface, so they can fill items for
        /// SaveDataUpdateTracking without referencing the entity class.
        /// </summary>
        public IEvnovikDataUpdateTracking InitializeEvnovikDataUpdateTracking()
        {
            return new EvnovikDataUpdateTracking();
        }

        public void SaveDataUpdateTracking(IList<IEvnovikDataUpdateTracking> data)
        {
            // Each item is converted with ToDataEntity inside the lambda, so the conversion runs
            // when the proxy invokes the call, and the whole list goes in one request.
            _proxyFactory.CreateProxy<IEvnovikDataUpdateTrackingService>().Call(
                    x => x.SaveDataUpdateTracking(data.Select(d => d.ToDataEntity()).ToList()));
        }

        public IList<IEvnovikDataUpdateTracking> GetByType(string type)
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList forces the conversion here, because the return value is fully evaluated
                // before the finally block closes the session.
                return
                    (_proxyFactory.CreateProxy<IEvnovikDataUpdateTrackingService>().Call(x => x.GetByType(type)))
                        .Select(d => d.ToBusinessEntity()).ToList();
            }
            finally
            {
                // Runs both on success and when OpenSession or the service call throws.
                _sessionProcess.CloseSession();
            }
        }

        public IList<IEvnovikDataUpdateTracking> GetAllTrackingsWithTimeStamp()
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    (_proxyFactory.CreateProxy<IEvnovikDataUpdateTrackingService>().Call(x => x.GetAllTrackingsWithTimeStamp()))
                        .Select(d => d.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IEvnovikDataUpdateTracking> GetByTypeAndCustomerLocationNumber(string type, string customerLocationNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    (_proxyFactory.CreateProxy<IEvnovikDataUpdateTrackingService>().Call(x => x.GetByTypeAndCustomerLocationNumber(type, customerLocationNumber)))
                        .Select(d => d.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
            
        }
    }
}
