/*
 * Maps language-specific descriptions of an assignment type to EVNOVIK_AssignmentTypeLocalization.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class AssignmentTypeLocalizationMap : ClassMap<AssignmentTypeLocalization>
    {
        public AssignmentTypeLocalizationMap()
        {
            Table("EVNOVIK_AssignmentTypeLocalization");
            Id(x => x.Id).Column("AssignmentTypeLocalizationID");
            // LanguageID and AssignmentTypeID are foreign keys, so one assignment type can have
            // descriptions in several languages.
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            References(x => x.AssignmentType).Column("AssignmentTypeID");
        }
    }
}
