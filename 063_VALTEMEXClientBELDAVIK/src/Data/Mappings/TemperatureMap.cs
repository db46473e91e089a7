/*
 * Fluent NHibernate mapping for Temperature rows, each tied to a weighing configuration and a
 * temperature unit of measure through foreign keys.
 */
using System.Linq;
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	public class TemperatureMap : ClassMap<Temperature>
	{
		public TemperatureMap() {
	      Id(x => x.Id).Column("TemperatureID");

				References(x => x.Configuration).Column("ModelWeighingConfigurationID");
				// Order is an SQL keyword, so the column name is bracket-quoted.
				Map(x => x.Order).Column("[Order]");
				Map(x => x.TargetTemp);
				Map(x => x.TimeInterval);
				Map(x => x.ToleranceAbove);
				Map(x => x.ToleranceBelow);
				References(x => x.UnitOfMeasure).Column("TemperatureUnitOfMeasureID");
		}
	}
}
