/*
 * Maps per-language descriptions of assignment attachment types for NHibernate, tying each row to
 * one Language and one AssignmentAttachmentType through many-to-one foreign keys.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class AssignmentAttachmentTypeLocalizationMap : ClassMap<AssignmentAttachmentTypeLocalization>
    {
        public AssignmentAttachmentTypeLocalizationMap()
        {
            Table("EVNOVIK_AssignmentAttachmentTypeLocalization");
            Id(x => x.Id).Column("AssignmentAttachmentTypeLocalizationID");
            References(x => x.Language).Column("LanguageID");
            // Description and Source have no Column call, so each maps to a column with the
            // property's own name.
            Map(x => x.Description);
            Map(x => x.Source);
            References(x => x.AssignmentAttachmentType).Column("AssignmentAttachmentTypeID");
        }
    }
}
