/*
 * Maps a service sub-status change reason, identified by its code, to
 * EVNOVIK_ServiceSubStatusChangeReason. Its per-language descriptions are rows in
 * EVNOVIK_ServiceSubStatusChangeReasonLocalization.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceSubStatusChangeReasonMap : ClassMap<ServiceSubStatusChangeReason>
    {
        public ServiceSubStatusChangeReasonMap()
        {
            Table("EVNOVIK_ServiceSubStatusChangeReason");

            Id(x => x.Id).Column("ServiceSubStatusChangeReasonId");

            Map(x => x.Code);
        }
    }
}
