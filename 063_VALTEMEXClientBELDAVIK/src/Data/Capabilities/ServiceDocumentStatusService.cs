/*
 * Looks up service document status records through the data access component, opening and
 * disposing a scope for each call and materializing results inside it.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class ServiceDocumentStatusService : IServiceDocumentStatusService
    {
        private readonly IDataAccessComponent _dac;

        public ServiceDocumentStatusService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IServiceDocumentStatus> GetAllStatuss()
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentStatus>().Select(m => m).ToList().ToList();
            }
        }

        /// <summary>
        /// Returns null when no status has this name, and the first one the query yields if several
        /// do.
        /// </summary>
        public IServiceDocumentStatus GetStatusByName(string statusName)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentStatus>().Where(m => m.Name == statusName).FirstOrDefault();
            }
        }
    }
}
