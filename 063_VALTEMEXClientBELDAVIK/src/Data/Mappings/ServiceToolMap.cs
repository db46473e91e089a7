/*
 * Maps ServiceTool: Id to ServiceToolID and Name to ServiceToolName. PatchMessage and PatchReady
 * map to columns named after the properties.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceToolMap : ClassMap<ServiceTool>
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
