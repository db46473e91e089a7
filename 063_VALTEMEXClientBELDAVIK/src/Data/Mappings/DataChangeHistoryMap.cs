/*
 * Maps DataChangeHistory records with DataChangeHistoryID as the key; every other property is
 * stored in a column with the same name.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Enumerations;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class DataChangeHistoryMap : ClassMap<DataChangeHistory>
    {
        public DataChangeHistoryMap()
        {
            Id(x => x.Id).Column("DataChangeHistoryID");
            Map(x => x.DataType);
            Map(x => x.Message);
            Map(x => x.KeyFieldValue);
            Map(x => x.TimeStamp);
        }
    }
}
