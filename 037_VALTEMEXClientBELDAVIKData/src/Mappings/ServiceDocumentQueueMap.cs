/*
 * Maps queued service documents: file paths, identifiers, status, document type, service tool, one
 * primary device and any number of secondary devices, plus canceled, printed and transferred
 * flags.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceDocumentQueueMap : ClassMap<ServiceDocumentQueue>
    {
        public ServiceDocumentQueueMap()
        {
            Id(x => x.Id).Column("QueueId");
            Map(x => x.PdfPath);
            Map(x => x.DataFilePath);
            Map(x => x.OriginalDataFilePath);
            Map(x => x.SerialNumber);
            Map(x => x.DocumentId);
            References(x => x.Status).Column("ServiceDocumentStatusId");
            Map(x => x.LastUpdated);
            // NotFound.Ignore makes a PrimaryDeviceId with no matching device load as null instead
            // of throwing.
            References(x => x.PrimaryDevice).Column("PrimaryDeviceId").NotFound.Ignore();
            // Secondary devices come through the ServiceDocumentToDevice join table, keyed by
            // QueueId on this side and DeviceId on the device side.
            HasManyToMany(x => x.SecondaryDevices).Table("ServiceDocumentToDevice").ParentKeyColumn("QueueId").ChildKeyColumn("DeviceId");
            References(x => x.ServiceTool).Column("ServiceToolID");
            Map(x => x.FilePath);
            References(x => x.ServiceDocumentType).Column("ServiceDocumentTypeId");
            Map(x => x.DateCreated);
            Map(x => x.IsCanceled);
            Map(x => x.IsPrinted);
            Map(x => x.IsTransferred);
            Map(x => x.AlternateId);
            Map(x => x.CustomerName);
            Map(x => x.CustomerLocationNumber);
            Map(x => x.DeviceSerialNumber);
            Map(x => x.ModelName);
            Map(x => x.ServiceProviderNumber);
            Map(x => x.AssignmentId);
            Map(x => x.ServiceOrder);
        }
    }
}
