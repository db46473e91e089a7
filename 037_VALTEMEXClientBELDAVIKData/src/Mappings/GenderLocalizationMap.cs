using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Class for Gender localization class mapping
    /// </summary>
    public class GenderLocalizationMap : ClassMap<GenderLocalization>
    {
        /// <summary>
        /// Map to DB Table
        /// </summary>
        public GenderLocalizationMap()
        {
            // Unlike most lookup tables here, this one has no EVNOVIK_ prefix.
            Table("GenderLocalization");
            Id(x=> x.Id).Column("GenderLocalizationId");
            // The GenderId column must match the key column used in GenderMap.
            References(x => x.LocalizedEntity).Column("GenderId");
            Map(x=> x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
