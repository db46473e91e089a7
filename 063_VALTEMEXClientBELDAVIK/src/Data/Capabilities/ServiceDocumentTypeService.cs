/*
 * Reads and saves service document type records through the data access component. Each method
 * opens its own scope and closes it before returning. Lookups by id, display name or system name
 * return the first match or null, and the list call returns every row.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class ServiceDocumentTypeService : IServiceDocumentTypeService
    {
        private readonly IDataAccessComponent _dac;

        public ServiceDocumentTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        /// <summary>
        /// This lookup filters by Id in a query, not through Read, so an unknown id yields null
        /// from FirstOrDefault.
        /// </summary>
        public IServiceDocumentType GetServiceDocumentTypeById(Identifier<IServiceDocumentType> typeId)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentType>().Where(s => s.Id == typeId.Id).FirstOrDefault();
            }
        }

        public IServiceDocumentType GetServiceDocumentTypeByDisplayName(string name)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentType>().Where(s => s.DisplayName == name).FirstOrDefault();
            }
        }

        public IServiceDocumentType GetServiceDocumentTypeBySystemName(string name)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentType>().Where(s => s.SystemName == name).FirstOrDefault();
            }
        }

        public IList<IServiceDocumentType> GetAllServiceDocumentTypes()
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentType>().Select(c => c).ToList();
            }
        }

        /// <summary>
        /// Returns the id that Save produces without writing it back onto the passed object, unlike
        /// SaveServiceDocumentQueue.
        /// </summary>
        public long AddUpdateServiceDocumentType(IServiceDocumentType serviceDocumentType)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Save(serviceDocumentType);
            }
        }
    }
}
