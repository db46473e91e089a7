/*
 * Two readers pull customer assignment identifiers out of a report root, one for an XmlDocument
 * and one for any object that can be turned into JSON; each returns null when it cannot handle the
 * input, so a caller can try them in turn.
 */
using PRIRONOR.TD.Contracts.Assignments;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;
using Castle.Core.Logging;

namespace DSMApplication.Service.V1.Assignments
{
    internal sealed class XmlCustomerAssignmentProvider : ICertificateAssignmentProvider
    {
        #region Public methods

        /// <summary>
        /// Any XmlDocument yields a request even without Customer nodes, and a missing AssignmentId
        /// or OrderNumber becomes an empty string, so null here means only that the input was not
        /// XML.
        /// </summary>
        public AssignmentRequest TryGetAssignment(object reportRoot) =>
            reportRoot is XmlDocument xmlDocument
                ? new AssignmentRequest
                {
                    AssignmentId = xmlDocument.SelectSingleNode("//Customer/AssignmentId")?.InnerText ?? string.Empty,
                    OrderNumber = xmlDocument.SelectSingleNode("//Customer/OrderNumber")?.InnerText ?? string.Empty
                }
                : null;

        #endregion
    }

    internal sealed class JsonCustomerAssignmentProvider : ICertificateAssignmentProvider
    {
        #region Private fields

        private readonly ILogger _logger;

        #endregion

        #region Constructor

        public JsonCustomerAssignmentProvider(ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        #endregion

        #region Public methods

        public AssignmentRequest TryGetAssignment(object reportRoot)
        {
            // Failures are logged as warnings and not thrown, such as input that cannot become a
            // JSON object or a missing Customer property that makes the indexer return null.
            try
            {
                var json = JObject.FromObject(reportRoot);
                return json["Customer"].ToObject<AssignmentRequest>();
            }
            catch(Exception ex)
            {
                _logger.Warn("Provided reportRoot obj is not a valid json for assignment extraction", ex);
            }
            return null;
        }

        #endregion
    }
}
