/*
 * Reads and saves data change history records through sessions opened per call, letting callers
 * filter the history by data type, an optional date range and a key prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class DataChangeHistoryService : IDataChangeHistoryService
    {
        private readonly IDataAccessComponent _dac;

        public DataChangeHistoryService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        private DateTime GetEndOfDay(DateTime date)
        {
            // Moves the time to the last millisecond of the same day, so 10:15 on a given day
            // becomes 23:59:59.999 that day.
            return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, 999);
        }

        public IList<IDataChangeHistory> GetDataChangeHistories(string view, DateTime startDate, DateTime endDate, string filter)
        {
            using (var session = _dac.Open())
            {
                var query = session.Query<DataChangeHistory>().Where(x => x.DataType == view);

                // DateTime.MinValue means no bound, so passing it leaves that side of the range
                // open.
                if (startDate != DateTime.MinValue)
                    query = query.Where(x => x.TimeStamp >= startDate);

                if (endDate != DateTime.MinValue)
                    query = query.Where(x => x.TimeStamp <= GetEndOfDay(endDate));

                if (!string.IsNullOrEmpty(filter))
                    query = query.Where(x => x.KeyFieldValue != null && x.KeyFieldValue.StartsWith(filter));

                return query.ToList().Cast<IDataChangeHistory>().ToList();
            }
        }

        public IDataChangeHistory SaveDataChangeHistory(IDataChangeHistory dataChangeHistory)
        {
            using (var session = _dac.Open())
            {
                // The identifier returned by the save is written back onto the passed object,
                // which is then returned.
                dataChangeHistory.EntityId.Id = session.Save(dataChangeHistory);

                return dataChangeHistory;
            }
        }
    }
}
