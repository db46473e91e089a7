/*
 * Maps DataChangeHistory rows. Only the key is renamed, to DataChangeHistoryID; DataType, Message,
 * KeyFieldValue and TimeStamp use their property names as column names.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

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
