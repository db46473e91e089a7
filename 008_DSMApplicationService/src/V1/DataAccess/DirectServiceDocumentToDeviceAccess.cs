/*
 * Loads the devices linked to a set of queue ids through ServiceDocumentToDevice, taking the
 * serial number, model name and model type from the joined tables, and groups them per queue.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using VALTEMEX.Data.Core;

namespace DSMApplication.Service.V1.DataAccess
{
    public class DirectServiceDocumentToDeviceAccess : DirectDataAccessService, IServiceDocumentToDeviceAccess
    {
        private const string Query = @"SELECT
                sd.QueueId, 
                sd.DeviceId as Id, 
                d.SerialNumber, 
                m.ModelName, 
                mt.ModelType
            FROM ServiceDocumentToDevice sd
            INNER JOIN Device d on sd.DeviceID = d.DeviceID
            INNER JOIN Model m ON d.ModelID = m.ModelID
            INNER JOIN ModelType mt on m.ModelTypeID = mt.ModelTypeID";

        public DirectServiceDocumentToDeviceAccess(IDataConfigurationReader dataConfigurationReader) : base(dataConfigurationReader)
        {
        }

        /// <summary>
        /// Dapper expands queueIds into an IN list. The rows are grouped by QueueId into a
        /// dictionary whose values are arrays. A queue with no linked devices has no key, so
        /// reading it with the indexer throws KeyNotFoundException.
        /// </summary>
        public IReadOnlyDictionary<int, IReadOnlyCollection<ServiceDocumentDevice>> GetDevicesByQueue(int[] queueIds)
        {
            // DeviceId is aliased to Id to match the ServiceDocumentDevice property, and QueueId
            // is selected so the rows can be grouped.
            const string sql = @"SELECT
                sd.QueueId, 
                sd.DeviceId as Id, 
                d.SerialNumber, 
                m.ModelName, 
                mt.ModelType
            FROM ServiceDocumentToDevice sd
            INNER JOIN Device d on sd.DeviceID = d.DeviceID
            INNER JOIN Model m ON d.ModelID = m.ModelID
            INNER JOIN ModelType mt on m.ModelTypeID = mt.ModelTypeID WHERE QueueId IN @queueIds";
            using (var conn = OpenConnection())
            {
                // The dictionary is built inside the using block, so all rows are read before the
                // connection closes.
                return conn.Query<ServiceDocumentDevice>(sql, new { queueIds = queueIds })
                    .GroupBy(d => d.QueueId)
                    .ToDictionary(d => d.Key, d => (IReadOnlyCollection<ServiceDocumentDevice>)d.ToArray());
            }
        }
    }
}
