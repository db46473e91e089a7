using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with Status entity
	/// </summary>
	public interface IStatusService
	{
        /// <summary>
        /// Note the spelling GetAllStatuss, which implementers must match.
        /// </summary>
        IList<IStatus> GetAllStatuss();

        IStatus GetStatusByName(string statusName);
	}
}
