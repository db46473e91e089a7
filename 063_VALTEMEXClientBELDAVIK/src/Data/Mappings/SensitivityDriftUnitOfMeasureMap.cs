/*
 * Maps SensitivityDriftUnitOfMeasure to the table of that name, keyed by
 * SensitivityDriftUnitOfMeasureID, with Name read from a column of the same name.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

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
