/*
 * Maps files attached to sales leads, storing the file name, the binary content and a reference to
 * the owning lead.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesLeadAttachmentMap : FluentNHibernate.Mapping.ClassMap<VALTEMEX.Client.BELDAVIK.Data.Entities.SalesLeadAttachment>
    {
        public SalesLeadAttachmentMap()
        {
            this.Table("SalesLeadAttachment");
            this.Id(x => x.Id).Column("SalesLeadAttachmentId");
            this.Map(x => x.FileName);
            // The custom SQL type declares a SQL Server FILESTREAM varbinary(max) column, and the
            // int.MaxValue length keeps NHibernate from bounding the binary value.
            this.Map(x => x.FileContent).CustomSqlType("VARBINARY (MAX) FILESTREAM").Length(int.MaxValue);
            this.References(x => x.SalesLead).Column("SalesLeadId");
        }
    }
}
