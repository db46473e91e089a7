/*
 * Maps PlatterShape with its key from PlatterShapeID and its Name property from PlatterShapeName.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
  public class PlatterShapeMap : ClassMap<PlatterShape>
  {
    public PlatterShapeMap()
    {
      Id( x => x.Id ).Column( "PlatterShapeID" );
      Map( x => x.Name ).Column( "PlatterShapeName" );
    }
  }
}
