/*
 * Maps per-language descriptions of assignment types to EVNOVIK_AssignmentTypeLocalization; each
 * row points at a Language and an AssignmentType through foreign keys, so one assignment type can
 * carry a description in several languages.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="AssignmentTypeLocalization"/>
    /// </summary>
    public class AssignmentTypeLocalizationMap : ClassMap<AssignmentTypeLocalization>
    {
        public AssignmentTypeLocalizationMap()
        {
            Table("EVNOVIK_AssignmentTypeLocalization");
            Id(x => x.Id).Column("AssignmentTypeLocalizationID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            References(x => x.AssignmentType).Column("AssignmentTypeID");
        }
    }
}
