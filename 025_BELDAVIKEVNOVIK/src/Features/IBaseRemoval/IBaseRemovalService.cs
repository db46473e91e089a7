/*
 * Deletes customers along with all their related data by calling the customer process through a
 * service proxy. Any exception is logged instead of being passed to the caller.
 */
using System;
using Castle.Core.Logging;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.EVNOVIK.Features.IBaseRemoval
{
    public class IBaseRemovalService : IIBaseRemovalService
    {
        protected readonly ILogger Logger;
        private readonly IProxy<IAssignmentProcess> _assignmentProcess;
        private readonly IProxy<ICustomerProcess> _customerProcess;
        private readonly IProxy<IServiceDocumentQueueProcess> _serviceDocumentProcess;

        /// <summary>
        /// The logger comes from the service locator and the proxies come from
        /// Proxy.Current.Factory, so both must be set up before this object is constructed.
        /// </summary>
        public IBaseRemovalService()
        {
            Logger = ServiceLocator.Current.GetInstance<ILogger>();
            _assignmentProcess = Proxy.Current.Factory.CreateProxy<IAssignmentProcess>();
            _customerProcess = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();    
            _serviceDocumentProcess = Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>();
        }
        public void RemoveUnusedData()
        {
            try
            {
                _customerProcess.Call(x =>
                {
                    x.RemoveCustomersWithAllRelatedData();
                });
            }
            catch (Exception e)
            {
                // The exception is swallowed here, so a caller cannot tell whether the removal
                // ran.
                Logger.Error("Error during unused customers removal", e);
            }
        }
    }
}
