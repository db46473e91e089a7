using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class AssignmentTypeMap : ClassMap<AssignmentType>
    {
        public AssignmentTypeMap()
        {
            // Holds only the code; descriptions for display live in
            // EVNOVIK_AssignmentTypeLocalization.
            Table("EVNOVIK_AssignmentType");
            Id(x => x.Id).Column("AssignmentTypeID");
            Map(x => x.Code);
        }
    }
}
