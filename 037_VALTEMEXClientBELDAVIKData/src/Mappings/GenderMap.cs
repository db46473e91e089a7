using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;


namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Gender mapping
    /// </summary>
    public class GenderMap : ClassMap<Gender>
    {
        /// <summary>
        /// Map to DB Table
        /// </summary>
        public GenderMap()
        {
            // Gender lookup without the EVNOVIK_ prefix; the display text is held in
            // GenderLocalization.
            Table("Gender");
            Id(x => x.Id).Column("GenderId");
            Map(x => x.Code);
        }
    }
}
