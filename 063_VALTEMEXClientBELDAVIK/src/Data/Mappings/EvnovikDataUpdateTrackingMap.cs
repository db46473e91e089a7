using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	/// <summary>
	/// Maps update-tracking records to the EVNOVIK_DataUpdateTracking table; columns without an
	/// explicit name use the property name.
	/// </summary>
	public class EvnovikDataUpdateTrackingMap : ClassMap<EvnovikDataUpdateTracking>
    {
		 public EvnovikDataUpdateTrackingMap()
        {
            Table("EVNOVIK_DataUpdateTracking");
            // The key column is named explicitly because the convention would expect a column
            // called Id.
            Id(x => x.Id).Column("EVNOVIK_DataUpdateTrackingId");
            Map(x => x.DataType);
            Map(x => x.SequenceNumber);
            Map(x => x.CustomerLocationNumber);
            Map(x => x.TimeStamp);
        }

    }
}
