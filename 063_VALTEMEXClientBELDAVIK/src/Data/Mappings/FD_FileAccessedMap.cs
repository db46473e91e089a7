/*
 * Maps FD_FileAccessed to the FD_FilesAccessed table, with its key in FilesAccessedId and each
 * other property in a same-named column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class FD_FileAccessedMap : ClassMap<FD_FileAccessed>
    {
        public FD_FileAccessedMap()
        {
            Id(x => x.Id).Column("FilesAccessedId");
            Map(x => x.FileName);
            Map(x => x.UploadedToServer);
            Map(x => x.FileServerId);
            Table("FD_FilesAccessed");
        }
    }
}
