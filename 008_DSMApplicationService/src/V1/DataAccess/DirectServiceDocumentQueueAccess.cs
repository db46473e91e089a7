/*
 * Reads service document queue rows together with their document type, service tool, device model
 * type, customer and file paths. Rows are selected either through a ServiceDocumentsFilter or by a
 * single document id. The filter becomes extra AND clauses and Dapper parameters appended to a
 * shared base query. One multi-mapping call then splits each result row into a queue object and
 * three child objects. The constructor registers the Dapper type maps that carry the prefixed
 * device and customer column names to their child properties, and the split relies on those maps.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Dapper;
using VALTEMEX.Data.Core;

namespace DSMApplication.Service.V1.DataAccess
{
    public class DirectServiceDocumentQueueAccess : DirectDataAccessService, IServiceDocumentQueueAccess
    {
        /// <summary>
        /// WHERE 1=1 lets every filter clause begin with AND. The column order is part of the
        /// mapping: the columns before DeviceId fill ServiceDocumentQueue, DeviceId through
        /// ModelType fill the device, CustomerLocationNumber and CustomerName fill the customer,
        /// and FilePath onward fill the paths.
        /// </summary>
        private const string ServiceDocumentQuery = @"SELECT dQueue.QueueId, dQueue.DocumentId, dType.SystemName as DocumentType, dQueue.ServiceDocumentStatusID as DocumentStatus, 
           st.ServiceToolName as ServiceTool, 
	       dQueue.DateCreated, dQueue.LastUpdated,   
	       dQueue.IsCanceled as Canceled, dQueue.IsPrinted as Printed, dQueue.IsTransferred as Transferred, 
	       dQueue.PrimaryDeviceID as DeviceId, dQueue.ModelName as DeviceModelName, dQueue.DeviceSerialNumber, mt.ModelType,
	       dQueue.CustomerLocationNumber, dQueue.CustomerName, 
	       dQueue.FilePath, dQueue.PdfPath as PdfFilePath, dQueue.DataFilePath, dQueue.OriginalDataFilePath
        FROM ServiceDocumentQueue dQueue
           INNER JOIN ServiceDocumentType dType ON dQueue.ServiceDocumentTypeID = dType.ServiceDocumentTypeID
           INNER JOIN ServiceTool st ON dQueue.ServiceToolID = st.ServiceToolID
           INNER JOIN Device d on dQueue.PrimaryDeviceID = d.DeviceID
           INNER JOIN Model m ON d.ModelID = m.ModelID
           INNER JOIN ModelType mt on m.ModelTypeID = mt.ModelTypeID
           WHERE 1=1";
        /// <summary>
        /// Names the first column of each split, in order. Renaming or reordering those columns in
        /// either query changes which object a column lands in.
        /// </summary>
        private const string ServiceDocumentSplitOn = "DeviceId,CustomerLocationNumber,FilePath";

        public DirectServiceDocumentQueueAccess(IDataConfigurationReader dataConfigurationReader) : base(dataConfigurationReader)
        {
            // Registers the maps in Dapper's static, process-wide map on every construction;
            // registering again replaces them with the same maps.
            ServiceDocumentTypeMap.SetTypeMaps();
        }

        public IEnumerable<ServiceDocumentQueue> GetServiceDocuments(ServiceDocumentsFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            // The builder starts with the base query, and CreateSqlFilter appends to it while
            // returning the matching parameters, so the clauses and their parameters come from one
            // pass.
            var sqlQuery = new StringBuilder(ServiceDocumentQuery);
            var queryParameters = CreateSqlFilter(filter, sqlQuery);

            using (var conn = OpenConnection())
            {
                return CreateQuery(conn, sqlQuery.ToString(), queryParameters).ToList();
            }
        }

        public ServiceDocumentQueue GetServiceDocument(string documentId)
        {
            // Repeats the base query with a document id condition. If no row matches, the result
            // is null.
            const string sqlQuery = @"SELECT dQueue.QueueId, dQueue.DocumentId, dType.SystemName as DocumentType, dQueue.ServiceDocumentStatusID as DocumentStatus, 
           st.ServiceToolName as ServiceTool, 
	       dQueue.DateCreated, dQueue.LastUpdated,   
	       dQueue.IsCanceled as Canceled, dQueue.IsPrinted as Printed, dQueue.IsTransferred as Transferred, 
	       dQueue.PrimaryDeviceID as DeviceId, dQueue.ModelName as DeviceModelName, dQueue.DeviceSerialNumber, mt.ModelType,
	       dQueue.CustomerLocationNumber, dQueue.CustomerName, 
	       dQueue.FilePath, dQueue.PdfPath as PdfFilePath, dQueue.DataFilePath, dQueue.OriginalDataFilePath
        FROM ServiceDocumentQueue dQueue
           INNER JOIN ServiceDocumentType dType ON dQueue.ServiceDocumentTypeID = dType.ServiceDocumentTypeID
           INNER JOIN ServiceTool st ON dQueue.ServiceToolID = st.ServiceToolID
           INNER JOIN Device d on dQueue.PrimaryDeviceID = d.DeviceID
           INNER JOIN Model m ON d.ModelID = m.ModelID
           INNER JOIN ModelType mt on m.ModelTypeID = mt.ModelTypeID
           WHERE 1=1 AND dQueue.DocumentId = @documentId";
            using (var conn = OpenConnection())
            {
                return CreateQuery(conn, sqlQuery, new { documentId = documentId }).FirstOrDefault();
            }
        }

        private static DynamicParameters CreateSqlFilter(ServiceDocumentsFilter queryFilter, StringBuilder queryBuilder)
        {
            var parameters = new DynamicParameters();

            if (queryFilter.DocumentTypeCodes.Count > 0)
            {
                queryBuilder.AppendLine(" AND dType.SystemName IN @certCodes");
                // Passed as an array so Dapper expands IN @certCodes into one parameter per code.
                parameters.Add("@certCodes", queryFilter.DocumentTypeCodes.ToArray());
            }

            if (queryFilter.DeviceId != null)
            {
                queryBuilder.AppendLine(" AND dQueue.PrimaryDeviceID = @deviceId");
                parameters.Add("@deviceId", queryFilter.DeviceId.Value);
            }

            if (queryFilter.ModifiedDateFrom != null)
            {
                // Both date bounds are inclusive.
                queryBuilder.AppendLine(" AND dQueue.LastUpdated >= @modifiedFrom");
                parameters.Add("@modifiedFrom", queryFilter.ModifiedDateFrom.Value);
            }

            if (queryFilter.ModifiedDateTo != null)
            {
                queryBuilder.AppendLine(" AND dQueue.LastUpdated <= @modifiedTo");
                parameters.Add("@modifiedTo", queryFilter.ModifiedDateTo.Value);
            }

            if (queryFilter.Statuses.Count > 0)
            {
                queryBuilder.AppendLine(" AND dQueue.ServiceDocumentStatusID in @statuses");
                // Statuses are cast to their integer values because the column holds status ids.
                parameters.Add("@statuses", queryFilter.Statuses.Cast<int>().ToArray());
            }


            if (queryFilter.Cancelled != null)
            {
                queryBuilder.AppendLine(" AND dQueue.IsCanceled = @cancelled");
                parameters.Add("@cancelled", queryFilter.Cancelled.Value);
            }

            if (queryFilter.Printed != null)
            {
                queryBuilder.AppendLine(" AND dQueue.IsPrinted = @printed");
                parameters.Add("@printed", queryFilter.Printed.Value);
            }

            if (queryFilter.Transferred != null)
            {
                queryBuilder.AppendLine(" AND dQueue.IsTransferred = @transferred");
                parameters.Add("@transferred", queryFilter.Transferred.Value);
            }


            return parameters;
        }

        private static IEnumerable<ServiceDocumentQueue> CreateQuery(SqlConnection connection, string sql, object queryParams = null)
        {
            // Multi-maps each row into four objects split at ServiceDocumentSplitOn, then attaches
            // the device, customer and paths to the queue object, giving one ServiceDocumentQueue
            // per result row. With buffered true, every row is read before the method returns.
            return connection.Query<ServiceDocumentQueue, ServiceDocumentDevice, ServiceDocumentCustomer, ServiceDocumentPaths, ServiceDocumentQueue>(sql, map: (sd, dev, customer, paths) =>
            {
                sd.Device = dev;
                sd.Customer = customer;
                sd.DocumentPaths = paths;

                return sd;
            }, param: queryParams, commandTimeout: null, buffered: true, splitOn: ServiceDocumentSplitOn);
        }

    }
}
