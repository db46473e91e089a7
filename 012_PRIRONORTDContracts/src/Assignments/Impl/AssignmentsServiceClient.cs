/*
 * WCF proxy for the assignments service. Each call logs its arguments at debug level, forwards
 * them through the channel that ClientBase builds from the given binding and endpoint, and then
 * logs the result. Null request objects are logged as empty values, so the log line itself never
 * throws.
 */
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using JetBrains.Annotations;

namespace PRIRONOR.TD.Contracts.Assignments.Impl
{
    [UsedImplicitly]
    internal sealed class AssignmentsServiceClient : ClientBase<IAssignmentsService>, IAssignmentsServiceClient
    {
        private readonly ILogger _logger;

        public AssignmentsServiceClient(ILogger logger, Binding binding, EndpointAddress endpointAddress) :
            base(binding, endpointAddress)
        {
            // A logger is required; passing null fails at construction rather than on the first
            // call.
            _logger = logger ?? throw new System.ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Created counts as available because ClientBase opens the channel on first use. Closing,
        /// Closed and Faulted all read as unavailable, which makes the factory build a new client.
        /// </summary>
        public bool IsAvailable =>
            State == CommunicationState.Created || State == CommunicationState.Opened ||
            State == CommunicationState.Opening;

        public bool HasServiceOrdered(OrderedServiceType type, AssignmentRequest assignment, DeviceRequest device)
        {
            _logger.Debug(
                $"Calling {nameof(HasServiceOrdered)} of type {type} for the assignment [{assignment?.AssignmentId}, {assignment?.OrderNumber}] and the device [{device?.SerialNumber}]");

            var result = Channel.HasServiceOrdered(type, assignment, device);

            _logger.Debug($"{type} service ordered: {result}");

            return result;
        }

        public Collection<string> GetOrderedServicesTags(AssignmentRequest assignment, DeviceRequest device)
        {
            _logger.Debug(
                $"Calling {nameof(GetOrderedServicesTags)} for the assignment [{assignment?.AssignmentId}, {assignment?.OrderNumber}] and the device [{device?.SerialNumber}]");

            var result = Channel.GetOrderedServicesTags(assignment, device);

            // A null result is logged as 0 tags but is still returned to the caller as null.
            _logger.Debug($"Retrieved {result?.Count ?? 0} tags");

            return result;
        }
    }
}
