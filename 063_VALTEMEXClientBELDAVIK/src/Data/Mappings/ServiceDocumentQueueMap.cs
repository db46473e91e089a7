/*
 * Maps the ServiceDocumentQueue entity with Fluent NHibernate, linking it to status, document
 * type, service tool and devices through foreign-key columns. Properties set only with Map use a
 * column of the same name.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceDocumentQueueMap : ClassMap<ServiceDocumentQueue>
    {
        public ServiceDocumentQueueMap()
        {
            // The key is stored in column QueueId, which the device join table below also uses as
            // its parent key.
            Id(x => x.Id).Column("QueueId");
            Map(x => x.PdfPath);
            Map(x => x.DataFilePath);
            Map(x => x.OriginalDataFilePath);
            Map(x => x.SerialNumber);
            Map(x => x.DocumentId);
            References(x => x.Status).Column("ServiceDocumentStatusId");
            Map(x => x.LastUpdated);
            // NotFound.Ignore makes a PrimaryDeviceId with no matching device load as a null
            // reference instead of failing.
            References(x => x.PrimaryDevice).Column("PrimaryDeviceId").NotFound.Ignore();
            // Secondary devices come from join table ServiceDocumentToDevice, with one row for
            // each queue entry and device pair.
            HasManyToMany(x => x.SecondaryDevices)
                .Table("ServiceDocumentToDevice")
                .ParentKeyColumn("QueueId")
                .ChildKeyColumn("DeviceId");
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
        }
    }
}
