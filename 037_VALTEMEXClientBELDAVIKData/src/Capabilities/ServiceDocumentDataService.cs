/*
 * Stores service document data, where a row is identified by its service document type together
 * with its Key, and each call uses its own data access scope. Adding matches the type by id, while
 * reading and deleting match it by the type's SystemName.
 */
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class ServiceDocumentDataService: IServiceDocumentDataService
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
                // Reusing the id of a row with the same type id and Key makes Save overwrite that
                // row instead of adding another; when there is no such row, the input's own id is
                // kept.
                var existingData = dataAccess.Query<ServiceDocumentData>()
                    .Where(m => m.ServiceDocumentType.Id == data.ServiceDocumentType.Id
                                && m.Key == data.Key).FirstOrDefault();
                if (existingData != null)
                    data.EntityId.Id = existingData.EntityId.Id;

                dataAccess.Save(data);
            }
        }

        public IServiceDocumentData GetServiceDocumentDataByKey(string typeSystemName, string key)
        {
            using (var da = _dac.Open())
            {
                // Returns null when no row matches, because of FirstOrDefault.
                return da.Query<ServiceDocumentData>().Where(m => m.ServiceDocumentType.SystemName == typeSystemName && m.Key == key).FirstOrDefault();
            }
        }

        public void DeleteServiceDocumentDataByKey(string typeSystemName, string key)
        {
            using (var da = _dac.Open())
            {
                var existingDocumentData = da.Query<ServiceDocumentData>()
                    .Where(m => m.ServiceDocumentType.SystemName == typeSystemName
                                && m.Key == key).FirstOrDefault();
                // A missing row is ignored, so deleting an unknown key does nothing.
                if (existingDocumentData != null)
                    da.Delete<ServiceDocumentData>(existingDocumentData);
            }
        }
    }
}
