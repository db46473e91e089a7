/*
 * Finds which service subtypes were ordered for a device under an assignment, then turns them into
 * tags or into a yes/no check for an ordered service. Assignment identifiers are first read from a
 * certificate report root, trying the XML provider and then the JSON one. Those identifiers drive
 * a proxy lookup of stored assignments. The CSA XML of each assignment is then deserialized and
 * filtered down to the subtypes that list the device's serial number. Null input and parsing
 * failures for a single assignment give empty results and do not throw.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using PRIRONOR.TD.Contracts.Assignments;
using System.Linq;
using VALTEMEX.Core.ServiceAssignmentSerialization;
using BELDAVIK.Core.Extensions;
using Castle.Core.Logging;
using DSMUtilities;

namespace DSMApplication.Service.V1.Assignments.Impl
{
    internal sealed class AssignmentsService : IAssignmentsService, ICertificateAssignmentsService
    {
        #region Private fields

        private readonly ILogger _logger;
        private static readonly IEnumerable<string> DataIntegrityServicesCodes = new[] {"S39905225"}; //Value expected for now

        /// <summary>
        /// Turns the tag-to-codes dictionary around into a code-to-tags lookup. The single
        /// data-integrity code maps to "SST_DI", and any other code used as an index gives an empty
        /// sequence instead of throwing.
        /// </summary>
        private readonly ILookup<string, string> SSTTags = new Dictionary<string, IEnumerable<string>>()
            {
                { "SST_DI", DataIntegrityServicesCodes }
            }.SelectMany(kv => kv.Value, (kv, item) => Tuple.Create(item, kv.Key))
            .ToLookup(x => x.Item1, x => x.Item2);

        #endregion
        #region Constructor

        public AssignmentsService(ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        #endregion

        #region Public methods

        public bool HasServiceOrdered(OrderedServiceType type, AssignmentRequest assignment, DeviceRequest device)
        {
            var orderedSSTs = GetOrderedServices(assignment, device);
            // Only DataIntegrity can return true, and only when at least one ordered subtype has a
            // code listed in DataIntegrityServicesCodes.
            return type switch
            {
                OrderedServiceType.DataIntegrity => orderedSSTs.Any(x => DataIntegrityServicesCodes.Contains(x.Code)),
                _ => false
            };
        }

        /// <summary>
        /// Retrieves the service tags attached to the SSTs of an assignment
        /// </summary>
        /// <param name="assignment">The assignment obtained from the certificate's data</param>
        public Collection<string> GetOrderedServicesTags(AssignmentRequest assignment, DeviceRequest device) =>
            new Collection<string>(GetOrderedServices(assignment, device)
                    .SelectMany(sst => SSTTags[sst.Code])
                    .Where(x => !string.IsNullOrWhiteSpace(x))
                    .Distinct()
                    .ToArray());

        private Collection<ServiceSubType> GetOrderedServices(AssignmentRequest assignment, DeviceRequest device)
        {
            var result = new Collection<ServiceSubType>();

            // Without both an assignment and a device there is nothing to match, so no proxy call
            // is made.
            if(assignment == null || device == null)
                return result;

            var assignmentsProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IAssignmentProcess>();
            var ssts = assignmentsProxy.Call(x =>
                        {
                            // This first query uses both the order number and the assignment ID.
                            // The fallback below queries by assignment ID alone when the first
                            // query returns nothing.
                            var toret = x.GetAssignmentsByCSAServiceOrderAndAssignmentIdentifiers(assignment.OrderNumber, assignment.AssignmentId);
                            //The assignment has been proccessed asynchronously, and may just not be stored yet
                            if(!toret.Any())
                                toret = assignmentsProxy.Call(d => d.GetAssignmentsByAssignmentIdentifier(assignment.AssignmentId));
                            return toret;
                        })
                                .SelectMany(x => GetAssignmentServices(x, device))
                                .ToList();
            result.AddRange(ssts);
            return result;
        }

        private IEnumerable<ServiceSubType> GetAssignmentServices(IAssignment assignment, DeviceRequest device)
        {
            if (assignment == null)
                return Enumerable.Empty<ServiceSubType>();

            try
            {
                var csa = CSA.Deserialize(assignment.CSAXml);
                // ToArray runs the filter inside the try, so errors from the deserialized data
                // surface here and are logged instead of escaping to the caller.
                return csa.serviceItem.sst.Where(x => x.iObjects.Any(iobj => iobj.serialNumber == device.SerialNumber))
                        .Select(x => new ServiceSubType() { Code = x.code })
                        .ToArray();
            }
            catch (Exception ex)
            {
                _logger?.Warn($"Assignment's SSTs retrieval has failed for the device {device.SerialNumber} in [{assignment.CSAAssignmentIdentifier}, {assignment.CSAServiceOrderIdentifier}]", ex);
            }

            return Enumerable.Empty<ServiceSubType>();
        }

        /// <summary>
        /// Tries to get the assignment identifiers from the given report root
        /// </summary>
        public AssignmentRequest TryGetAssignmentFromCertificate(object reportRoot)
        {
            // Order matters: the XML provider returns a request for any XmlDocument, so the JSON
            // provider is reached only for other inputs, and its result is returned even when it
            // is null.
            var providers = new ICertificateAssignmentProvider[]{
                new XmlCustomerAssignmentProvider(),
                new JsonCustomerAssignmentProvider(_logger)
            };
            AssignmentRequest ret = null;
            foreach (var reader in providers)
            {
                ret = reader.TryGetAssignment(reportRoot);
                if (ret != null)
                    break;
            }

            return ret;
        }

        #endregion
    }
}
