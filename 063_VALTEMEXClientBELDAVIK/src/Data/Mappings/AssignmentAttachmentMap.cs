using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class AssignmentAttachmentMap : ClassMap<AssignmentAttachment>
    {
        public AssignmentAttachmentMap()
        {
            // The table carries the EVNOVIK_ prefix, so it does not follow the entity name.
            Table("EVNOVIK_AssignmentAttachment");

            Id(x => x.Id).Column("AssignmentAttachmentID");
            References(x => x.Assignment, "AssignmentID");
            Map(x => x.FileSize);
            Map(x => x.FilePath);
            Map(x => x.Name);
            Map(x => x.SystemName);
            // The foreign key column is spelled AssignmentAttachmentTypeId, with a different
            // casing from the ID columns above; keep it matching the database.
            References(x => x.AssignmentAttachmentType, "AssignmentAttachmentTypeId");
        }
    }
}
