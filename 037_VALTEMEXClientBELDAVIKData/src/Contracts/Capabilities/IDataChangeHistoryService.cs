/*
 * Declares reading data change history records and saving one, which hands back an
 * IDataChangeHistory.
 */
using VALTEMEX.Core;
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Entity Manager for DataChangeHistory Entities (DataChangeHistory)
	/// </summary>
	public interface IDataChangeHistoryService
	{
		/// <summary>
		/// Reads take a view name, a start and an end DateTime, and a filter string.
		/// </summary>
		IList<IDataChangeHistory> GetDataChangeHistories(string view, DateTime startDate, DateTime endDate, string filter);
		IDataChangeHistory SaveDataChangeHistory(IDataChangeHistory dataChangeHistory);

	}
}
