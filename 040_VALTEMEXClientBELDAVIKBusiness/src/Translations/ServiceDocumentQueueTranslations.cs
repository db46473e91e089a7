/*
 * Maps a queued service document between its data and business forms, copying file paths,
 * identifiers, customer and device details, timestamps and the canceled, printed and transferred
 * flags. Status, devices, service tool and document type are handed to their own extension
 * overloads, each chosen by the static type of its property. Devices are split into one primary
 * device and a list of secondary devices, and the secondary list is converted element by element
 * with LINQ. A null queue entry returns null in both directions.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;
    using System.Linq;

    internal static class ServiceDocumentQueueTranslations
    {
        public static Contracts.Entities.IServiceDocumentQueue ToBusinessEntity(this Data.Contracts.Entities.IServiceDocumentQueue entity)
        {
            if (entity == null) return null;
            // Each nested conversion may receive a null value, since extension methods accept a
            // null receiver. SecondaryDevices, however, is enumerated by Select, so that list has
            // to be present.
            return new Entities.ServiceDocumentQueue()
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IServiceDocumentQueue>(),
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
                ServiceProviderNumber = entity.ServiceProviderNumber,
                AssignmentId = entity.AssignmentId,
                ServiceOrder = entity.ServiceOrder,
            };
        }

        public static Data.Contracts.Entities.IServiceDocumentQueue ToDataEntity(this Contracts.Entities.IServiceDocumentQueue entity)
        {
            if (entity == null) return null;
            var result = Container.Current.Resolve<Data.Contracts.Entities.IServiceDocumentQueue>();
            // The resolved instance must already hold an EntityId object, because only its Id is
            // taken from the business entity.
            result.EntityId.Id = entity.EntityId.Id;
            result.PdfPath = entity.PdfPath;
            result.DataFilePath = entity.DataFilePath;
            result.OriginalDataFilePath = entity.OriginalDataFilePath;
            result.SerialNumber = entity.SerialNumber;
            result.DocumentId = entity.DocumentId;
            result.Status = entity.Status.ToDataEntity();
            result.LastUpdated = entity.LastUpdated;
            // The primary device is translated with true, and each secondary device below is
            // translated with false; that argument is the only difference between the two device
            // translations.
            result.PrimaryDevice = entity.PrimaryDevice.ToDataEntity(true);
            // Select builds a new list with one translated entry per secondary device, in the same
            // order; an empty list yields an empty list.
            result.SecondaryDevices = entity.SecondaryDevices.Select(x => x.ToDataEntity(false)).ToList();
            result.ServiceTool = entity.ServiceTool.ToDataEntity();
            result.DateCreated = entity.DateCreated;
            result.FilePath = entity.FilePath;
            result.ServiceDocumentType = entity.ServiceDocumentType.ToDataEntity();
            result.IsCanceled = entity.IsCanceled;
            result.IsPrinted = entity.IsPrinted;
            result.IsTransferred = entity.IsTransferred;
            result.AlternateId = entity.AlternateId;
            result.CustomerName = entity.CustomerName;
            result.CustomerLocationNumber = entity.CustomerLocationNumber;
            result.DeviceSerialNumber = entity.DeviceSerialNumber;
            result.ModelName = entity.ModelName;
            result.ServiceProviderNumber = entity.ServiceProviderNumber;
            result.AssignmentId = entity.AssignmentId;
            result.ServiceOrder = entity.ServiceOrder;
            return result;
        }
    }
}
