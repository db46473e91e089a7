/*
 * WCF proxy for the counter service: each ICounterService method checks its arguments locally,
 * then forwards the call to the ClientBase channel. Faults the contract declares, such as
 * LeaseNotFoundFault, reach callers as a FaultException of that fault type. Argument errors are
 * thrown before any message is sent.
 */
using System;
using System.ServiceModel;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Counters;
using PRIRONOR.TD.Contracts.Counters.Faults;

namespace PRIRONOR.TD.Contracts.Clients.Counters.Impl
{
    /// <summary>
    /// Counter service client
    /// </summary>
    public class CounterServiceClient
        : ClientBase<ICounterService>, ICounterService
    {
        #region Public

        /// <summary>
        /// Logger
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor with binding and remote address
        /// </summary>
        public CounterServiceClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        { }

        #endregion

        #region ICounterService Implementation

        /// <summary>
        /// Empty strings are rejected as well as null, both with ArgumentNullException.
        /// </summary>
        public CounterLeaseResult LeaseCounterValue(string appName, string counterName, bool isGlobal)
        {
            if (string.IsNullOrEmpty(appName))
                throw new ArgumentNullException(nameof(appName));
            if (string.IsNullOrEmpty(counterName))
                throw new ArgumentNullException(nameof(counterName));

            return Channel.LeaseCounterValue(appName, counterName, isGlobal);
        }

        /// <summary>
        /// Lease ids are not checked, so Guid.Empty is sent to the service as is.
        /// </summary>
        public void AcceptLease(Guid leaseId)
        {
            Channel.AcceptLease(leaseId);
        }

        public void CancelLease(Guid leaseId)
        {
            Channel.CancelLease(leaseId);
        }

        /// <summary>
        /// The result is returned unchanged; CounterLease treats null, or Success not true, as a
        /// failed renew.
        /// </summary>
        public CounterLeaseRenewResult RenewLease(Guid leaseId)
        {
            return Channel.RenewLease(leaseId);
        }

        public void ForceSet(ForceSetRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            Channel.ForceSet(request);
        }

        public bool IsCounterRegistered(string appName, string counterName, bool isGlobal)
        {
            if (string.IsNullOrEmpty(appName))
                throw new ArgumentNullException(nameof(appName));
            if (string.IsNullOrEmpty(counterName))
                throw new ArgumentNullException(nameof(counterName));

            return Channel.IsCounterRegistered(appName, counterName, isGlobal);
        }

        /// <summary>
        /// Same checks as LeaseCounterValue, so CounterManager.GetInfo's unchecked appName is
        /// caught here when this client is its service.
        /// </summary>
        public CounterInfoResult GetCounterInfo(string appName, string counterName, bool isGlobal)
        {
            if (string.IsNullOrEmpty(appName))
                throw new ArgumentNullException(nameof(appName));
            if (string.IsNullOrEmpty(counterName))
                throw new ArgumentNullException(nameof(counterName));

            return Channel.GetCounterInfo(appName, counterName, isGlobal);
        }

        /// <summary>
        /// Only the request reference is checked; its fields go to the service unvalidated.
        /// </summary>
        public CounterInfoResult RegisterCounter(CounterRegisterRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            return Channel.RegisterCounter(request);
        }

        #endregion
    }
}
