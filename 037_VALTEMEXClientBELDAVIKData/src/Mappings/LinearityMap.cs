/*
 * Maps Linearity, tied to its weighing configuration through ModelWeighingConfigurationID.
 * ReferenceWeight, Tolerance, MaxCap, Increment and Absolute are stored in columns of the same
 * names.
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
            References(x => x.Configuration).Column("ModelWeighingConfigurationID");

            Map(x => x.ReferenceWeight);
            Map(x => x.Tolerance);
            Map(x => x.MaxCap);
            Map(x => x.Increment);
            Map(x => x.Absolute);
        }
    }
}
