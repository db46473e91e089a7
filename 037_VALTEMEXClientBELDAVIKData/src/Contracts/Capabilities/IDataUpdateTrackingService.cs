/*
 * Declares reads and saves of data update tracking records by type, or by type and service tool,
 * plus bulk-load support.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IDataUpdateTrackingService
	{
		IList<IDataUpdateTracking> GetByTypeAndServiceTool(string type, string serviceTool);
		IDataUpdateTracking SaveDataUpdateTracking(IDataUpdateTracking data);
		IList<IDataUpdateTracking> GetByType(string type);
		/// <summary>
		/// Each returned tuple pairs a string with an int.
		/// </summary>
		IList<Tuple<string, int>> GetChangedEntities();
		/// <summary>
		/// Takes an entity type and the types it depends on, and returns a yes-or-no answer.
		/// </summary>
		bool GetCanBulkLoad(string type, IList<string> dependencyTypes);
		void SaveDataUpdateTrackingFromBulkLoad(string entityName, int sequenceNumber, IList<ITerritory> territories);
	}
}
