/*
 * Maps the sub-status Id to column AssignmentSubStatusId, and Code and Description to columns of
 * the same names.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Sub-statuses live in the EVNOVIK_-prefixed table.
    /// </summary>
    public class AssignmentSubStatusMap : ClassMap<AssignmentSubStatus>
    {
        public AssignmentSubStatusMap()
        {
            Table("EVNOVIK_AssignmentSubStatus");
            Id(x => x.Id).Column("AssignmentSubStatusId");
            Map(x => x.Code);
            Map(x => x.Description);
        }
    }
}
