/*
 * Looks up device data by joining Device to Model and ModelType. It also turns a service document
 * queue element's primary and secondary devices into their SAPiObjectID strings: the public method
 * gathers the entity ids, then a single IN query fetches the matching ids.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Data.Core;
using System.Linq;
using Dapper;

namespace DSMApplication.Service.V1.DataAccess
{
    public class DirectDeviceDataAccessService : DirectDataAccessService, IDeviceDataAccessService
    {
        public DirectDeviceDataAccessService(IDataConfigurationReader dataConfigurationReader) : base(dataConfigurationReader)
        {
        }

        public string GetDeviceType(int deviceId)
        {
            using (var conn = OpenConnection())
            {
                // Returns null when the device id matches no row, since FirstOrDefault on strings
                // yields null.
                return conn.Query<string>(@"SELECT mt.ModelType 
                FROM Device d
                INNER JOIN Model m ON d.ModelID = m.ModelID
                INNER JOIN ModelType mt on m.ModelTypeID = mt.ModelTypeID
                WHERE d.DeviceID = @deviceId",
                    new
                    {
                        deviceId = deviceId
                    }).FirstOrDefault();
            }
        }

        private IEnumerable<string> GetDeviceSapiObjectIdsByDevicesEntityIds(IEnumerable<long> deviceIds)
        {
            // A null or empty id list returns an empty result without opening a connection.
            if (deviceIds == null || !deviceIds.Any())
            {
                return Enumerable.Empty<string>();
            }

            using (var conn = OpenConnection())
            {
                // Dapper expands the list parameter into one SQL parameter per id. ToList reads
                // the rows before the connection is disposed, and the result order follows the
                // database, not the input.
                return conn.Query<string>("SELECT SAPiObjectID FROM Device " +
                    "WHERE DeviceID IN @deviceIds",
                    new { deviceIds = deviceIds }).ToList();
            }
        }

        public IEnumerable<string> GetSapIObjectsStringsFromIServiceDocumentQueueElement(IServiceDocumentQueue serviceDocumentQueueElement)
        {
            if (serviceDocumentQueueElement == null)
            {
                return Enumerable.Empty<string>();
            }

            // The primary device id goes first, followed by each secondary device id.
            List<long> deviceIds = new List<long>();
            deviceIds.Add(serviceDocumentQueueElement.PrimaryDevice.EntityId.Id);
            foreach (IDevice deviceEntity in serviceDocumentQueueElement.SecondaryDevices)
            {
                deviceIds.Add(deviceEntity.EntityId.Id);
            }

            return GetDeviceSapiObjectIdsByDevicesEntityIds(deviceIds);
        }
    }
}
