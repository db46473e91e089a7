/*
 * Data change history is saved one record at a time and queried by a view name, a start and end
 * date and a filter string.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	internal interface IDataChangeHistoryService
    {
        IList<IDataChangeHistory> GetDataChangeHistories(string view, DateTime startDate, DateTime endDate, string filter);

        IDataChangeHistory SaveDataChangeHistory(IDataChangeHistory dataChangeHistory);
    }
}
