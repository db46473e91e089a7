/*
 * Maps FileDownloadData rows. ServiceTool is a many-to-one link through ServiceToolID. Every other
 * property, from SequenceNumber to NotificationDate, is a column named after itself.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class FileDownloadDataMap : ClassMap<FileDownloadData>
    {
        public FileDownloadDataMap()
        {
            Id(x => x.Id).Column("FileDownloadDataID");

            Map(x => x.SequenceNumber);
            // References treats ServiceToolID as a foreign key and exposes the ServiceTool entity
            // it points to, rather than the raw id.
            References(x => x.ServiceTool).Column("ServiceToolID");
            Map(x => x.FileName);
            Map(x => x.FilePath);
            Map(x => x.StoragePath);
            Map(x => x.Version);
            Map(x => x.Description1);
            Map(x => x.Description2);
            Map(x => x.Date);
            Map(x => x.IsPatchFile);
            Map(x => x.ExecutionScript);
            Map(x => x.Deployed);
            Map(x => x.AutoApply);
            Map(x => x.NotificationDate);
        }
    }
}
