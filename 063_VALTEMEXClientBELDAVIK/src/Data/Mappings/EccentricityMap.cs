/*
 * Fluent NHibernate mapping for Eccentricity rows, keyed by EccentricityID, with foreign keys to a
 * weighing configuration and a platter shape.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	public class EccentricityMap : ClassMap<Eccentricity>
	{
		public EccentricityMap() {
	      Id(x => x.Id).Column("EccentricityID");

         References(x => x.Configuration).Column("ModelWeighingConfigurationID");
         // Columns without an explicit Column() default to the property name.
         Map(x => x.ReferenceWeight);
         Map(x => x.Tolerance);
         Map(x => x.EccMethode);
         References(x => x.PlatterShape).Column("PlatterShapeID");
		}
	}
}
