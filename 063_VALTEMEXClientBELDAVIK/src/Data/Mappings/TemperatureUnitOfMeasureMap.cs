/*
 * Maps TemperatureUnitOfMeasure with its key from TemperatureUnitOfMeasureID and its Name property
 * from TemperatureUnitOfMeasureName.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
  public class TemperatureUnitOfMeasureMap : ClassMap<TemperatureUnitOfMeasure>
  {
    public TemperatureUnitOfMeasureMap()
    {
      Id( x => x.Id ).Column( "TemperatureUnitOfMeasureID" );
      Map( x => x.Name ).Column( "TemperatureUnitOfMeasureName" );
    }
  }
}
