/*
 * Fluent NHibernate mapping of ModelType: Id to ModelTypeID and Name to a column called ModelType.
 * No table name is given.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ModelTypeMap : ClassMap<ModelType>
    {
        public ModelTypeMap()
        {
            Id(x => x.Id).Column("ModelTypeID");
            Map(x => x.Name).Column("ModelType");
        }
    }
}
