/*
 * Maps ModelType; its Localizations are saved, deleted and orphan-removed along with it, keyed by
 * a non-nullable ModelTypeID.
 */
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ModelTypeMap : ClassMap<Entities.ModelType>
    {
        public ModelTypeMap()
        {
            Id(x => x.Id).Column("ModelTypeID");
            Map(x => x.Name).Column("ModelType");
            HasMany(x => x.Localizations).Cascade.AllDeleteOrphan().Inverse().KeyColumn("ModelTypeID").Not.KeyNullable();
        }
    }
}
