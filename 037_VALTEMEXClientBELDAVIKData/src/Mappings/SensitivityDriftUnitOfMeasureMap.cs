/*
 * Maps SensitivityDriftUnitOfMeasure, a simple id-and-name lookup, to the table of the same name
 * with an explicitly named key column.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SensitivityDriftUnitOfMeasureMap : ClassMap<SensitivityDriftUnitOfMeasure>
    {

        public SensitivityDriftUnitOfMeasureMap()
        {
            Table("SensitivityDriftUnitOfMeasure");

            Id(x => x.Id).Column("SensitivityDriftUnitOfMeasureID");
            Map(x => x.Name);
        }
    }
}
