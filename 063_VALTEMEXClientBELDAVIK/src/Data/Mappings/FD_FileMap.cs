/*
 * Maps FD_File to a table named by Fluent NHibernate's default or a configured convention, since
 * no Table call is made. Properties use same-named columns except the three that are renamed.
 */
using FluentNHibernate.Mapping;
using System;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class FD_FileMap : ClassMap<FD_File>
    {
        public FD_FileMap()
        {
            Id(x => x.Id).Column("FileId");
            Map(x => x.FileName);
            // The FileType property is stored in the FileTypeName column, so any query that uses
            // raw column names must use FileTypeName.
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
            // ModifiedOnDate is read from and written to the ModifiedDate column.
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
