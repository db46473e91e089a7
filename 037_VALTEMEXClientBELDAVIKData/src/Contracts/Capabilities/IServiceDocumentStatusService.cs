using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with ServiceDocumentStatus entity
	/// </summary>
	public interface IServiceDocumentStatusService
	{
        /// <summary>
        /// Note the spelling GetAllStatuss, which implementers must match.
        /// </summary>
        IList<IServiceDocumentStatus> GetAllStatuss();

        IServiceDocumentStatus GetStatusByName(string statusName);
	}
}
