/*
 * Converts between the data-access document queue types and the document contracts. One Map
 * overload turns a client query request into a ServiceDocumentsFilter, translating flag statuses
 * into business statuses. The row-level Map turns a queue row into a CertificateDocumentInfo by
 * calling the device, secondary-device, customer and paths overloads. Every public overload throws
 * ArgumentNullException on a null argument, so a row with no Device, Customer or DocumentPaths
 * fails as a whole. The two private helpers pair statuses the same way both ways: Processed with
 * Printed, Sealed with NotPrinted, NotProcessable with NotProcessed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DSMApplication.Service.V1.DataAccess;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using PRIRONOR.TD.Contracts.Documents;

using ServiceDocumentStatus = PRIRONOR.TD.Contracts.Documents.ServiceDocumentStatus;
using BusinessDocumentStatus = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ServiceDocumentStatus;

namespace DSMApplication.Service.Mappings
{
    /// <summary>
    /// Class for mapping DataAccess requests and responses for repositories
    /// </summary>
    public static class DocumentRepositoryMapper
    {
        #region Map

        /// <summary>
        /// Performs mapping from query request to service filter
        /// </summary>
        /// <param name="request">Repository request</param>        
        /// <returns>Service filter</returns>
        public static ServiceDocumentsFilter Map(QueryCertificateDocumentsRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            // Cancelled is true when the Canceled flag is requested; Canceled has no case in
            // MapStatusesToFilter, so it reaches the filter only through this property. Example:
            // Status = Printed | Canceled gives Cancelled = true and Statuses = [Processed].
            var filter = new ServiceDocumentsFilter
            {
                DeviceId = request.DeviceId,
                ModifiedDateFrom = request.ModifiedDateFrom,
                ModifiedDateTo = request.ModifiedDateTo,                          
                Printed = request.Printed,
                Transferred = request.Transferred,
                Cancelled = request.Status.HasFlag(ServiceDocumentStatuses.Canceled)
            };

            // CertficateCodes is enumerated with no null check, and the codes are appended to the
            // filter's existing DocumentTypeCodes collection.
            foreach (var code in request.CertficateCodes)
            {
                filter.DocumentTypeCodes.Add(code);
            }

            // The lazy iterator runs here, adding one business status per set flag; if none of
            // Printed, NotPrinted or NotProcessed is set, Statuses gets nothing.
            foreach (var status in MapStatusesToFilter(request.Status))
            {
                filter.Statuses.Add(status);
            }

            return filter;
        }

        /// <summary>
        /// Performs mapping for service document queue item
        /// </summary>
        /// <param name="serviceDocumentQueue">Service document from database</param>
        /// <param name="deviceIds">Secondary device for each service document</param>
        /// <returns>Service document info</returns>
        public static CertificateDocumentInfo Map(ServiceDocumentQueue serviceDocumentQueue, IReadOnlyDictionary<int, IReadOnlyCollection<ServiceDocumentDevice>> deviceIds)
        {
            if (serviceDocumentQueue == null)
            {
                throw new ArgumentNullException("serviceDocumentQueue");
            }

            // CertificateId comes from DocumentId, but secondary devices are looked up by QueueId.
            // SecondaryDevices is null when the dictionary has no entry for that queue.
            return new CertificateDocumentInfo
            {
                CertificateId = serviceDocumentQueue.DocumentId,
                ModifiedDate = serviceDocumentQueue.LastUpdated,
                Status = MapStatusToResponse(serviceDocumentQueue),
                DeviceInfo = Map(serviceDocumentQueue.Device),
                SecondaryDevices = Map(serviceDocumentQueue.QueueId, deviceIds),
                CustomerInfo = Map(serviceDocumentQueue.Customer),
                FilesInfo = Map(serviceDocumentQueue.DocumentPaths)
            };   
        }

        /// <summary>
        /// Performs mapping for service document paths
        /// </summary>
        /// <param name="paths">Service document paths from database</param>        
        /// <returns>Document files info</returns>
        public static CertificateDocumentFilesInfo Map(ServiceDocumentPaths paths)
        {
            if (paths == null)
            {
                throw new ArgumentNullException("paths");
            }

            // Both paths stay null when every source path is null, empty or whitespace.
            string mainDataFilePath = null;
            string transformedDataFilePath = null;

            // The three checks run in order, and each later non-blank path overrides the earlier
            // ones. Example: FilePath "a", DataFilePath "b", OriginalDataFilePath "c" gives main
            // "c" and transformed "b"; with only FilePath "a", both are "a".
            if (!string.IsNullOrWhiteSpace(paths.FilePath))
            {
                mainDataFilePath = paths.FilePath;
                transformedDataFilePath = paths.FilePath;
            }

            if (!string.IsNullOrWhiteSpace(paths.DataFilePath))
            {
                mainDataFilePath = paths.DataFilePath;
                transformedDataFilePath = paths.DataFilePath;                
            }
                              
            // Only the main path changes here, so the transformed path keeps the DataFilePath or
            // FilePath value.
            if (!string.IsNullOrWhiteSpace(paths.OriginalDataFilePath))
            {
                mainDataFilePath = paths.OriginalDataFilePath;            
            }

            // PdfFilePath is copied as is, with no blank check.
            return new CertificateDocumentFilesInfo
            {
                MainDataFilePath = mainDataFilePath,
                ReportFilePath = paths.PdfFilePath,
                TransformedDataFilePath = transformedDataFilePath
            };
        }

        /// <summary>
        /// Performs mapping for service document device response
        /// </summary>        
        /// <param name="device">Device from database</param>
        /// <returns>Service document device</returns>        
        public static ServiceDocumentDeviceInfo Map(ServiceDocumentDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            return new ServiceDocumentDeviceInfo
            {
                Id = device.Id,
                ModelName = device.ModelName,
                ModelType = device.ModelType,
                SerialNumber = device.SerialNumber
            };
        }

        /// <summary>
        /// Maps service document devices
        /// </summary>        
        /// <param name="queueId">Queue Id</param>
        /// <param name="deviceIds">DeviceIds</param>
        /// <returns>Service document devices</returns>        
        public static ServiceDocumentDeviceInfo[] Map(int queueId, IReadOnlyDictionary<int, IReadOnlyCollection<ServiceDocumentDevice>> deviceIds)
        {
            if (deviceIds == null)
            {
                throw new ArgumentNullException("deviceIds");
            }
            
            // A missing key yields null rather than an empty array.
            if (!deviceIds.ContainsKey(queueId))
            {
                return null;
            }

            // Each device goes through the single-device Map, so a null element in the collection
            // throws ArgumentNullException.
            return deviceIds[queueId].Select(device => Map(device)).ToArray();            
        }

        /// <summary>
        /// Performs mapping for service document customer response
        /// </summary>        
        /// <param name="customer">Customer from database</param>
        /// <returns>Service document customer</returns>        
        public static ServiceDocumentCustomerInfo Map(ServiceDocumentCustomer customer)
        {
            if (customer == null)
            {
                throw new ArgumentNullException("customer");
            }

            return new ServiceDocumentCustomerInfo
            {
                Name = customer.Name,
                LocationNumber = customer.LocationNumber
            };
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Performs mapping for document status
        /// </summary>
        /// <param name="info">Service document queue info</param>        
        /// <returns>Service document status</returns>
        private static ServiceDocumentStatus MapStatusToResponse(ServiceDocumentQueue info)
        {
            // Canceled is checked before Printed, so a row that is both reports Canceled.
            // DocumentStatus is consulted only when neither flag is set.
            if (info.Canceled)
            {
                return ServiceDocumentStatus.Canceled;
            }

            if (info.Printed)
            {
                return ServiceDocumentStatus.Printed;
            }

            switch (info.DocumentStatus)
            {
                // As in the filter, Sealed stands for NotPrinted.
                case BusinessDocumentStatus.Sealed:
                    return ServiceDocumentStatus.NotPrinted;
                    
                // Processed also reports Printed, matching the filter, where the Printed flag
                // selects Processed.
                case BusinessDocumentStatus.Processed:
                    return ServiceDocumentStatus.Printed;

                case BusinessDocumentStatus.NotProcessable:
                    return ServiceDocumentStatus.NotProcessed;

                // Any other status value fails the whole row mapping.
                default:
                    throw new NotSupportedException(string.Format("Not supported document status {0}", info.DocumentStatus));  
            }
        }

        /// <summary>
        /// Performs mapping for document statuses for filter
        /// </summary>
        /// <param name="statuses">Document statuses from client</param>
        /// <returns>Map document statuses to business</returns>
        private static IEnumerable<BusinessDocumentStatus> MapStatusesToFilter(ServiceDocumentStatuses statuses)
        {
            // The checks are independent, so a combined value yields several statuses in the order
            // Processed, Sealed, NotProcessable. Example: Printed | NotProcessed yields Processed,
            // then NotProcessable.
            if (statuses.HasFlag(ServiceDocumentStatuses.Printed))
            {
                yield return BusinessDocumentStatus.Processed;
            }

            if (statuses.HasFlag(ServiceDocumentStatuses.NotPrinted))
            {
                yield return BusinessDocumentStatus.Sealed;
            }

            if (statuses.HasFlag(ServiceDocumentStatuses.NotProcessed))
            {
                yield return BusinessDocumentStatus.NotProcessable;
            }
        }

        #endregion
    }
}
