/*
 * WCF contract for counters, each addressed by application name, counter name and a global flag. A
 * value is leased first, and that lease, identified by its Guid, is then accepted, cancelled or
 * renewed. Every operation declares the same three validation token faults, so any request can be
 * refused because of its token; the counter-specific faults differ from one operation to the next.
 */
using System;
using System.ServiceModel;

using PRIRONOR.TD.Contracts.Counters.Faults;
using PRIRONOR.TD.Contracts.Tokens.Faults;

namespace PRIRONOR.TD.Contracts.Counters
{
    [ServiceContract]
    public interface ICounterService
    {
        /// <summary>
        /// Leasing can fail when no counter matches the key or when more than one does.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(MultipleCountersFoundFault))]
        [FaultContract(typeof(CounterNotFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        CounterLeaseResult LeaseCounterValue(string appName, string counterName, bool isGlobal);

        /// <summary>
        /// Unlike cancelling or renewing, accepting a lease also declares the multiple-counters
        /// fault alongside the missing-lease fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(MultipleCountersFoundFault))]
        [FaultContract(typeof(LeaseNotFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        void AcceptLease(Guid leaseId);

        /// <summary>
        /// Declares no counter faults here, only a missing lease and the token faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LeaseNotFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        void CancelLease(Guid leaseId);

        /// <summary>
        /// Has the same faults as CancelLease, but returns a renewal result object instead of
        /// nothing.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LeaseNotFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        CounterLeaseRenewResult RenewLease(Guid leaseId);

        /// <summary>
        /// Sets a value directly from a request, outside the lease flow; it fails when no counter
        /// or several counters match.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(MultipleCountersFoundFault))]
        [FaultContract(typeof(CounterNotFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        void ForceSet(ForceSetRequest request);

        /// <summary>
        /// Declares no counter-not-found fault, so an unregistered counter is answered through the
        /// returned bool.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(MultipleCountersFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        bool IsCounterRegistered(string appName, string counterName, bool isGlobal);

        /// <summary>
        /// Declares the same faults as leasing, including not-found and multiple matches.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(MultipleCountersFoundFault))]
        [FaultContract(typeof(CounterNotFoundFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        CounterInfoResult GetCounterInfo(string appName, string counterName, bool isGlobal);

        /// <summary>
        /// Registering a key that already exists fails with the already-registered fault instead of
        /// returning that counter's info.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CounterAlreadyRegisteredFault))]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        CounterInfoResult RegisterCounter(CounterRegisterRequest request);
    }
}
