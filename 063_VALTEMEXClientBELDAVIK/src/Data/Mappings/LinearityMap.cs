/*
 * Maps the Linearity entity to its table with Fluent NHibernate, linking each row to a weighing
 * configuration by foreign key.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class LinearityMap : ClassMap<Linearity>
    {
        public LinearityMap()
        {
            Id(x => x.Id).Column("LinearityID");
            // Many-to-one link: the entity holds the configuration object, while the column stores
            // only its key.
            References(x => x.Configuration).Column("ModelWeighingConfigurationID");
            Map(x => x.ReferenceWeight);
            Map(x => x.Tolerance);
            Map(x => x.MaxCap);
            Map(x => x.Increment);
            Map(x => x.Absolute);
        }
    }
}
