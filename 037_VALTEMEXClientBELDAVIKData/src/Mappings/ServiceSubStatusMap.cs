/*
 * Maps a service sub-status with IsServiced and IsCompleted flags, SAPZCode and Priority to the
 * ServiceSubStatus table.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceSubStatusMap : ClassMap<ServiceSubStatus>
    {
        public ServiceSubStatusMap()
        {
            Table("ServiceSubStatus");
            Id(x => x.Id).Column("ServiceSubStatusId");
            Map(x => x.IsServiced);
            Map(x => x.IsCompleted);
            Map(x => x.SAPZCode);
            Map(x => x.Priority);
            // HQL and criteria queries use Name, while the table and raw SQL use the Description
            // column.
            Map(x => x.Name).Column("Description");
        }
    }
}
