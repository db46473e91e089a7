using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Status Service.
    /// </summary>
    internal interface IStatusService
    {
        /// <summary>
        /// Gets all Statuss.
        /// </summary>
        /// <returns>Return all Status on success.</returns>
        IList<IStatus> GetAllStatuss();

        /// <summary>
        /// Gets a Status by Name.
        /// </summary>
        /// <param name="statusName">The Status Name.</param>
        /// <returns>Return Status on success.</returns>
        IStatus GetStatusByName(string statusName);
    }
}
