using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="AssignmentType"/>
    /// </summary>
    public class AssignmentTypeMap : ClassMap<AssignmentType>
    {
        /// <summary>
        /// Assignment type code table; translated text lives in EVNOVIK_AssignmentTypeLocalization.
        /// </summary>
        public AssignmentTypeMap()
        {
            Table("EVNOVIK_AssignmentType");
            Id(x=>x.Id).Column("AssignmentTypeID");
            Map(x => x.Code);
        }
    }
}
