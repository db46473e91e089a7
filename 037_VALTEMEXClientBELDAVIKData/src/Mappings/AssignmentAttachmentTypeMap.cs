/*
 * Maps attachment type codes to EVNOVIK_AssignmentAttachmentType, with only a key and a Code;
 * translated text sits in a localization table whose rows point back here by
 * AssignmentAttachmentTypeID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="AssignmentAttachmentType"/>
    /// </summary>
    public class AssignmentAttachmentTypeMap : ClassMap<AssignmentAttachmentType>
    {
        public AssignmentAttachmentTypeMap()
        {
            Table("EVNOVIK_AssignmentAttachmentType");
            Id(x => x.Id).Column("AssignmentAttachmentTypeId");
            Map(x => x.Code);
        }
    }
}
