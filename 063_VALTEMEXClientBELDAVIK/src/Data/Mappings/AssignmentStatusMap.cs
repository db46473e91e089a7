/*
 * Maps AssignmentStatus, a code and description lookup, to EVNOVIK_AssignmentStatus, keyed by
 * AssignmentStatusID, the column Assignment rows reference.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class AssignmentStatusMap : ClassMap<AssignmentStatus>
    {
        public AssignmentStatusMap()
        {
            Table("EVNOVIK_AssignmentStatus");
            Id(x => x.Id).Column("AssignmentStatusID");
            Map(x => x.Code);
            Map(x => x.Description);
        }
    }
}
