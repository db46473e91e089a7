/*
 * Update tracking records are read by type, or by type plus service tool, saved one at a time, and
 * written in bulk after a bulk load.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IDataUpdateTrackingService
    {
        IList<IDataUpdateTracking> GetByTypeAndServiceTool(string type, string serviceTool);

        IDataUpdateTracking SaveDataUpdateTracking(IDataUpdateTracking data);

        IList<IDataUpdateTracking> GetByType(string type);

        /// <summary>
        /// Returns unnamed (string, int) pairs, so their meaning rests on item position.
        /// </summary>
        IList<Tuple<string, int>> GetChangedEntities();

        /// <summary>
        /// Takes the tracked type together with a list of dependency type names and answers with a
        /// bool.
        /// </summary>
        bool GetCanBulkLoad(string type, IList<string> dependencyTypes);

        void SaveDataUpdateTrackingFromBulkLoad(string entityName, int sequenceNumber, IList<ITerritory> territories);
    }
}
