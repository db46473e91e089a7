/*
 * Maps a file attached to a sales lead, with the file's bytes stored in a large binary column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesLeadAttachmentMap : ClassMap<SalesLeadAttachment>
    {
        public SalesLeadAttachmentMap()
        {
            Table("SalesLeadAttachment");
            Id(x => x.Id).Column("SalesLeadAttachmentId");
            Map(x => x.FileName);
            // CustomSqlType only shapes generated DDL; Length(int.MaxValue) keeps NHibernate from
            // capping the byte parameter at its default binary length.
            Map(x => x.FileContent).CustomSqlType("VARBINARY (MAX) FILESTREAM").Length(int.MaxValue);

            // This reference writes SalesLeadId, because the lead's Attachments collection is
            // inverse, so set SalesLead on each attachment before saving.
            References(x => x.SalesLead).Column("SalesLeadId");

        }
    }
}
