/*
 * Maps the AssignmentSubStatus entity to the EVNOVIK_AssignmentSubStatus table for NHibernate,
 * with Code and Description in columns of the same name.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class AssignmentSubStatusMap : ClassMap<AssignmentSubStatus>
    {
        public AssignmentSubStatusMap()
        {
            Table("EVNOVIK_AssignmentSubStatus");

            // The Id property is bound explicitly because its column, AssignmentSubStatusId, is
            // named differently.
            Id(x => x.Id).Column("AssignmentSubStatusId");
            Map(x => x.Code);
            Map(x => x.Description);
        }
    }
}
