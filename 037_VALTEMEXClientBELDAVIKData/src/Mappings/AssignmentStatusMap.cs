/*
 * Maps assignment status rows to EVNOVIK_AssignmentStatus; unlike assignment types, the
 * Description is stored on the row itself rather than in a localization table.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="AssignmentStatus"/>
    /// </summary>
    public class AssignmentStatusMap : ClassMap<AssignmentStatus>
    {
        public AssignmentStatusMap()
        {
            Table("EVNOVIK_AssignmentStatus");
            Id(x=>x.Id).Column("AssignmentStatusID");
            Map(x=>x.Code);
            Map(x=>x.Description);
        }
    }
}
