/*
 * Converts a service document queue record between its data-layer interface and its business-layer
 * form, in both directions, field by field. ToBusinessEntity builds a new ServiceDocumentQueue and
 * hands each nested object (status, devices, service tool, document type) to that type's own
 * ToBusinessEntity extension. ToDataEntity does the reverse, filling an instance resolved from
 * Container.Current. Paths, flags and customer details are copied as they stand. Both methods
 * carry the same field list, so a field added to one and not the other is lost on a round trip.
 */
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ServiceDocumentQueueTranslations
    {
        /// <summary>
        /// Null in gives null out. The document's own fields are never null-checked, so a nested
        /// value is handed to its translation even when it is null; a null status, for example,
        /// comes back as InProgress rather than null.
        /// </summary>
        public static IServiceDocumentQueue ToBusinessEntity(this IDataElements.IServiceDocumentQueue entity)
        {
            if (entity == null) return null;

            return new ServiceDocumentQueue()
            {
                EntityId = entity.EntityId.ToType<IServiceDocumentQueue>(),
                PdfPath = entity.PdfPath,
                DataFilePath = entity.DataFilePath,
                OriginalDataFilePath = entity.OriginalDataFilePath,
                SerialNumber = entity.SerialNumber,
                DocumentId = entity.DocumentId,
                Status = entity.Status.ToBusinessEntity(),
                LastUpdated = entity.LastUpdated,
                PrimaryDevice = entity.PrimaryDevice.ToBusinessEntity(),
                SecondaryDevices = entity.SecondaryDevices.Select(x => x.ToBusinessEntity()).ToList(),
                ServiceTool = entity.ServiceTool.ToBusinessEntity(),
                DateCreated = entity.DateCreated,
                FilePath = entity.FilePath,
                ServiceDocumentType = entity.ServiceDocumentType.ToBusinessEntity(),
                IsCanceled = entity.IsCanceled,
                IsPrinted = entity.IsPrinted,
                IsTransferred = entity.IsTransferred,
                AlternateId = entity.AlternateId,
                CustomerName = entity.CustomerName,
                CustomerLocationNumber = entity.CustomerLocationNumber,
                DeviceSerialNumber = entity.DeviceSerialNumber,
                ModelName = entity.ModelName,
                ServiceProviderNumber = entity.ServiceProviderNumber
            };

        }

        /// <summary>
        /// Null in gives null out, mirroring ToBusinessEntity.
        /// </summary>
        public static IDataElements.IServiceDocumentQueue ToDataEntity(this IServiceDocumentQueue entity)
        {
            if (entity == null) return null;

            // The data instance is resolved from the container rather than constructed. Only its
            // EntityId.Id is then overwritten, so the resolved instance must already carry an
            // EntityId object.
            var newEntity = Container.Current.Resolve<IDataElements.IServiceDocumentQueue>();

           
                newEntity.EntityId.Id = entity.EntityId.Id;
                newEntity.PdfPath = entity.PdfPath;
                newEntity.DataFilePath = entity.DataFilePath;
                newEntity.OriginalDataFilePath = entity.OriginalDataFilePath;
                newEntity.SerialNumber = entity.SerialNumber;
                newEntity.DocumentId = entity.DocumentId;
                newEntity.Status = entity.Status.ToDataEntity();
                newEntity.LastUpdated = entity.LastUpdated;
                // The primary device is translated with true and each secondary device with false
                // for the flag the device translation takes. A device moved between the primary
                // slot and the secondary list is therefore translated with a different flag value.
                newEntity.PrimaryDevice = entity.PrimaryDevice.ToDataEntity(true);
                // As on the read path, SecondaryDevices must be non-null, or Select throws.
                newEntity.SecondaryDevices = entity.SecondaryDevices.Select(x => x.ToDataEntity(false)).ToList();
                newEntity.ServiceTool = entity.ServiceTool.ToDataEntity();
                newEntity.DateCreated = entity.DateCreated;
                newEntity.FilePath = entity.FilePath;
                newEntity.ServiceDocumentType = entity.ServiceDocumentType.ToDataEntity();
                newEntity.IsCanceled = entity.IsCanceled;
                newEntity.IsPrinted = entity.IsPrinted;
                newEntity.IsTransferred = entity.IsTransferred;
                newEntity.AlternateId = entity.AlternateId;
                newEntity.CustomerName = entity.CustomerName;
                newEntity.CustomerLocationNumber = entity.CustomerLocationNumber;
                newEntity.DeviceSerialNumber = entity.DeviceSerialNumber;
                newEntity.ModelName = entity.ModelName;
                newEntity.ServiceProviderNumber = entity.ServiceProviderNumber;
                

            return newEntity;
        }
    }
}
