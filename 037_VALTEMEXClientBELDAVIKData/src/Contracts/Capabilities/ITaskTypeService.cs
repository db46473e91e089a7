using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with TaskType entity
	/// </summary>
	public interface ITaskTypeService
	{
		IList<ITaskType> GetAllTaskTypes();

		/// <summary>
		/// Lookup is by name.
		/// </summary>
		ITaskType GetTaskTypeByName(string name);
	}
}
