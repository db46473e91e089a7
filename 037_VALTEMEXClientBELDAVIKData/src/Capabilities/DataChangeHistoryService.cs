/*
 * Looks up change-history records for one data type, narrowed by an optional date range and key
 * prefix, and saves new records. Each call opens and disposes its own session.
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

        /// <summary>
        /// Moves a date to the last millisecond of its day, 23:59:59.999. An end date given at any
        /// time of day then still includes every record stamped later that same day.
        /// </summary>
        private DateTime GetEndOfDay(DateTime date)
        {
            return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, 999);
        }

        #region IDataChangeHistoryService Members

        public IList<IDataChangeHistory> GetDataChangeHistories(string view, DateTime startDate, DateTime endDate, string filter)
        {
            using (var session = _dac.Open())
            {
                var query = session.Query<DataChangeHistory>().Where(c => c.DataType == view);

                // DateTime.MinValue means no bound, for the start and end dates alike.
                if (startDate != DateTime.MinValue)
                {
                    query = query.Where(x => x.TimeStamp >= startDate);
                }
                if (endDate != DateTime.MinValue)
                {
                    query = query.Where(x => x.TimeStamp <= GetEndOfDay(endDate));
                }
                // Matches on the prefix of KeyFieldValue and excludes rows with a null key; a null
                // or empty filter adds no condition.
                if (!string.IsNullOrEmpty(filter))
                {
                    query = query.Where(x => x.KeyFieldValue != null && x.KeyFieldValue.StartsWith(filter));
                }
                
                return  query.ToList().Cast<IDataChangeHistory>().ToList();
            }
        }

        public IDataChangeHistory SaveDataChangeHistory(IDataChangeHistory dataChangeHistory)
        {
            using (var session = _dac.Open())
            {
                // The id returned by Save is written back onto the passed-in record, which is then
                // returned.
                dataChangeHistory.EntityId.Id = session.Save(dataChangeHistory);
                return dataChangeHistory;
            }
        }

        #endregion
    }
}
