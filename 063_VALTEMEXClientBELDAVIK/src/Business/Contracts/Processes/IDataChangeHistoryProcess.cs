namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using System.Collections.Generic;
    using System;

    /// <summary>
    /// Interface for data change history processes.
    /// </summary>
    public interface IDataChangeHistoryProcess
    {
        /// <summary>
        /// Gets the change histories of the given view between the two dates, narrowed by the
        /// filter text.
        /// </summary>
        IList<IDataChangeHistory> GetDataChangeHistories(string view, DateTime startDate, DateTime endDate, string filter);

        /// <summary>
        /// Saves a DataChangeHistory.
        /// </summary>
        /// <param name="dataChangeHistory">The DataChangeHistory to save.</param>
        /// <returns></returns>
        IDataChangeHistory SaveDataChangeHistory(IDataChangeHistory dataChangeHistory);

        /// <summary>
        /// Initializes a DataChangeHistory for addition (all values are default).
        /// </summary>
        /// <returns></returns>
        IDataChangeHistory InitializeDataChangeHistory();
    }
}
