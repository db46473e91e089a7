/*
 * Maps DeviceDimensioningConfiguration for FluentNHibernate, with device, unit-of-measure and
 * dimensioner-type references, plus four height/width/length groups stored as components in the
 * same row.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	public class DeviceDimensioningConfigurationMap : ClassMap<DeviceDimensioningConfiguration>
	{
		public DeviceDimensioningConfigurationMap()
		{
			// No Table call comes before this, so the table name comes from the mapping
			// conventions and not from an explicit string.
			Id(x => x.Id).Column("DeviceDimensioningConfigurationId");
			Map(x => x.ServerId);

			References(x => x.Device).Column("DeviceID");
			References(x => x.ConveyorSpeedUnitOfMeasure).Column("ConveyorSpeedUnitOfMeasureId");
			References(x => x.UnitOfMeasure).Column("UnitOfMeasureId");
			References(x => x.Type).Column("DimensionerTypeId");
			// Each Component flattens one Height/Width/Length value object into three columns of
			// this row, and the column names are literal strings that must match the schema
			// exactly as spelled.
			Component(
				x => x.Tolerance,
				c =>
				{
					c.Map(x => x.Height, "ToleranceHeigth");
					c.Map(x => x.Width, "ToleranceWidth");
					c.Map(x => x.Length, "ToleranceLength");
				});
			Component(
				x => x.MinObjectSize,
				c =>
				{
					c.Map(x => x.Height, "MinObjectHeigth");
					c.Map(x => x.Width, "MinObjectWidth");
					c.Map(x => x.Length, "MinObjectLength");
				});
			Component(
				x => x.MaxObjectSize,
				c =>
				{
					c.Map(x => x.Height, "MaxObjectHeigth");
					c.Map(x => x.Width, "MaxObjectWidth");
					c.Map(x => x.Length, "MaxObjectLength");
				});
			Component(
				x => x.Readability,
				c =>
				{
					c.Map(x => x.Height, "ReadabilityHeigth");
					c.Map(x => x.Width, "ReadabilityWidth");
					c.Map(x => x.Length, "ReadabilityLength");
				});
			Map(x => x.MaxConveyorSpeed);
			Map(x => x.DataHasChanged);
		}
	}
}
