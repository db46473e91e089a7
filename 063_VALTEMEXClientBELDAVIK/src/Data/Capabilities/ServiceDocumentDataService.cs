/*
 * Stores keyed data entries for each service document type, one entry per type and key. Writes
 * match an existing entry by the type's Id and the key. Reads and deletes match by the type's
 * SystemName and the key.
 */
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class ServiceDocumentDataService : IServiceDocumentDataService
    {
        private readonly IDataAccessComponent _dac;

        public ServiceDocumentDataService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public void AddUpdateServiceDocumentData(IServiceDocumentData data)
        {
            using (var dataAccess = _dac.Open())
            {
                // For example, a second call with the same type Id and key finds the row stored by
                // the first call.
                var existingData = dataAccess.Query<ServiceDocumentData>().Where(m => m.ServiceDocumentType.Id == data.ServiceDocumentType.Id && m.Key == data.Key).FirstOrDefault();

                if (existingData != null)
                {
                    // Copying the stored row's id onto the incoming entity means Save receives
                    // that row's id rather than an empty one.
                    data.EntityId.Id = existingData.EntityId.Id;
                }

                dataAccess.Save(data);
            }
        }

        public IServiceDocumentData GetServiceDocumentDataByKey(string typeSystemName, string key)
        {
            using (var dataAccess = _dac.Open())
            {
                // Returns null when no entry matches.
                return dataAccess.Query<ServiceDocumentData>().Where(m => m.ServiceDocumentType.SystemName == typeSystemName && m.Key == key).FirstOrDefault(); ;
            }
        }

        public void DeleteServiceDocumentDataByKey(string typeSystemName, string key)
        {

            using (var dataAccess = _dac.Open())
            {
                ServiceDocumentData sdd = dataAccess.Query<ServiceDocumentData>().Where(m => m.ServiceDocumentType.SystemName == typeSystemName && m.Key == key).FirstOrDefault();
                // A missing entry is ignored.
                if (sdd != null)
                {
                    dataAccess.Delete(sdd);
                }
            }
        }
    }
}
