/*
 * Maps assignment attachment type codes to EVNOVIK_AssignmentAttachmentType, whose key is the
 * AssignmentAttachmentTypeID column that the localization rows reference.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class AssignmentAttachmentTypeMap : ClassMap<AssignmentAttachmentType>
    {
        public AssignmentAttachmentTypeMap()
        {
            Table("EVNOVIK_AssignmentAttachmentType");
            Id(x => x.Id).Column("AssignmentAttachmentTypeId");
            // Code has no Column call, so it maps to a column named Code.
            Map(x => x.Code);
        }
    }
}
