/*
 * Records accessed files in FD_FilesAccessed, with an upload flag and a server-side file id.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="FD_FileAccessed"/>
    /// </summary>
    public class FD_FileAccessedMap : ClassMap<FD_FileAccessed>
    {
        public FD_FileAccessedMap()
        {
            Id(x => x.Id).Column("FilesAccessedId");
            Map(x => x.FileName);
            Map(x => x.UploadedToServer);
            Map(x => x.FileServerId);

            // Calling Table last works because FluentNHibernate gathers the whole mapping before
            // building it.
            Table("FD_FilesAccessed");
        }
    }
}
