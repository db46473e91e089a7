using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    // ReSharper disable UnusedMember.Global
    internal class ServiceDocumentStatusService : IServiceDocumentStatusService
    {
        /// <summary>
        /// A session is opened from this component on each call and disposed before the method
        /// returns.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        /// <summary>
        /// The constructor for the service document status service.
        /// </summary>
        /// <param name="dac">The data access component.</param>
        public ServiceDocumentStatusService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        /// <summary>
        /// Gets all the statuses for the service document.
        /// </summary>
        /// <returns>The list of all the statuses for the service document.</returns>
        public IList<IServiceDocumentStatus> GetAllStatuss()
        {
            IList<IServiceDocumentStatus> allServiceDocumentStatuses;
            using (var ds = _dac.Open())
            {
                // Select(m => m) and the second ToList do not change the result; it is one list of
                // every status row.
                allServiceDocumentStatuses = ds.Query<IServiceDocumentStatus>().Select(m => m).ToList().ToList();
            }

            return allServiceDocumentStatuses;
        }

        /// <summary>
        /// Gets a certain status based on the status name.
        /// </summary>
        /// <param name="statusName">The name of the status to be returned.</param>
        /// <returns>The computed status.</returns>
        public IServiceDocumentStatus GetStatusByName(string statusName)
        {
            using (var ds = _dac.Open())
            {
                // Null is returned when no status has this name; if names repeat, only the first
                // match is used.
                return ds.Query<IServiceDocumentStatus>().Where(m => m.Name == statusName).FirstOrDefault();
            }
        }
    }
}
