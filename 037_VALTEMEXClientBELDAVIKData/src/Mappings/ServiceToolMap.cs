/*
 * Maps ServiceTool keyed by ServiceToolID, with Name in ServiceToolName and the PatchMessage and
 * PatchReady columns under their property names.
 */
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceToolMap : ClassMap<Entities.ServiceTool>
    {
        public ServiceToolMap()
        {
            Id(x => x.Id).Column("ServiceToolID");
            Map(x => x.Name).Column("ServiceToolName");
            Map(x => x.PatchMessage);
            Map(x => x.PatchReady);
        }
    }
}
