using System;
using System.ServiceModel;
using PRIRONOR.TD.Contracts.Counters.Faults;
using PRIRONOR.TD.Contracts.Tokens;
using PRIRONOR.TD.Contracts.Tokens.Faults;

namespace PRIRONOR.TD.Contracts.Counters
{
    /// <summary>
    /// Counter service interface
    /// </summary>
    [ServiceContract]
    public interface ICounterService
    {
        #region Public Methods

        /// <summary>
        /// Lease counter value
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(MultipleCountersFoundFault))]
        [FaultContract(typeof(CounterNotFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        CounterLeaseResult LeaseCounterValue(string appName, string counterName, bool isGlobal);

        /// <summary>
        /// Accept counter lease by LeaseId
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(MultipleCountersFoundFault))]
        [FaultContract(typeof(LeaseNotFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        void AcceptLease(Guid leaseId);

        /// <summary>
        /// Cancel counter lease by LeaseId
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LeaseNotFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        void CancelLease(Guid leaseId);

        /// <summary>
        /// Renew counter lease by LeaseId
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LeaseNotFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        CounterLeaseRenewResult RenewLease(Guid leaseId);

        /// <summary>
        /// Force value of registered counter
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(MultipleCountersFoundFault))]
        [FaultContract(typeof(CounterNotFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        void ForceSet(ForceSetRequest request);

        /// <summary>
        /// Check if counter is registered
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(MultipleCountersFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        bool IsCounterRegistered(string appName, string counterName, bool isGlobal);

        /// <summary>
        /// Get counter info
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(MultipleCountersFoundFault))]
        [FaultContract(typeof(CounterNotFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        CounterInfoResult GetCounterInfo(string appName, string counterName, bool isGlobal);

        /// <summary>
        /// Register new counter
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CounterAlreadyRegisteredFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        CounterInfoResult RegisterCounter(CounterRegisterRequest request);

        #endregion
    }
}
