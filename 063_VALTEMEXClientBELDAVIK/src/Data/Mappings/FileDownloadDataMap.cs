/*
 * Maps FileDownloadData for FluentNHibernate: an identifier, value columns named after their
 * properties, and one link to a ServiceTool entity.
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
            // References sets up a many-to-one association, so the ServiceToolID foreign key is
            // loaded as a ServiceTool object rather than a raw key value.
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
