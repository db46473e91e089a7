/*
 * Maps file metadata: descriptive names, version, service type, access level, tags, language,
 * checksums, local and repository paths, size and flags for online-only use and auto-download.
 * With no Table call, FluentNHibernate's default convention chooses the table name, and every Map
 * without a Column uses the property name as its column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="FD_File"/>
    /// </summary>
    public class FD_FileMap : ClassMap<FD_File>
    {
        public FD_FileMap()
        {
            Id(x => x.Id).Column("FileId");
            Map(x => x.FileName);
            // Apart from the key, FileType and ModifiedOnDate are the only properties whose
            // columns are renamed, to FileTypeName and ModifiedDate.
            Map(x => x.FileType).Column("FileTypeName");
            Map(x => x.MOName);
            Map(x => x.DivName);
            Map(x => x.SBUName);
            Map(x => x.ModelName);
            Map(x => x.Version);
            Map(x => x.ServiceType);
            Map(x => x.Description);
            Map(x => x.IsOnlineOnly);
            Map(x => x.AccessLevel);
            Map(x => x.Tags);
            Map(x => x.ModifiedOnDate).Column("ModifiedDate");
            Map(x => x.Language);
            Map(x => x.AutoDownload);
            Map(x => x.CheckSum);
            Map(x => x.ServerId);
            Map(x => x.FileLocalPath);
            Map(x => x.FileSize);
            Map(x => x.RepositoryName);
            Map(x => x.RelativePath);
            Map(x => x.DownloadedFileCheckSum);

        }
    }
}
