/*
 * Maps assignment attachments to EVNOVIK_AssignmentAttachment: each row points to its Assignment
 * and its AssignmentAttachmentType by foreign key and stores size, path, names and a checksum
 * value.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    using FluentNHibernate.Mapping;
    using Entities;

    public class AssignmentAttachmentMap : ClassMap<AssignmentAttachment>
    {
        public AssignmentAttachmentMap()
        {
            // Table name has the EVNOVIK_ prefix, so it is set explicitly.
            this.Table("EVNOVIK_AssignmentAttachment");

            this.Id(x => x.Id).Column("AssignmentAttachmentID");
            // Many-to-one, so several attachment rows can share one AssignmentID.
            this.References(x => x.Assignment).Column("AssignmentID");
            this.Map(x => x.FileSize);
            this.Map(x => x.FilePath);
            this.Map(x => x.Name);
            this.Map(x => x.SystemName);
            // The attachment type is a reference to another entity, not a plain mapped value.
            this.References(x => x.AssignmentAttachmentType).Column("AssignmentAttachmentTypeId");
            this.Map(x => x.CheckSumValue);
        }
    }
}
