/*
 * Maps per-language descriptions and a Source value for assignment attachment types to
 * EVNOVIK_AssignmentAttachmentTypeLocalization, so one attachment type can carry text in several
 * languages.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="AssignmentAttachmentTypeLocalization"/>
    /// </summary>
    public class AssignmentAttachmentTypeLocalizationMap : ClassMap<AssignmentAttachmentTypeLocalization>
    {
        public AssignmentAttachmentTypeLocalizationMap()
        {
            Table("EVNOVIK_AssignmentAttachmentTypeLocalization");
            Id(x => x.Id).Column("AssignmentAttachmentTypeLocalizationID");
            // LanguageID and AssignmentAttachmentTypeID are many-to-one foreign keys, so loading a
            // row yields Language and AssignmentAttachmentType entities rather than raw ids.
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            Map(x => x.Source);
            References(x => x.AssignmentAttachmentType).Column("AssignmentAttachmentTypeID");
        }
    }
}
