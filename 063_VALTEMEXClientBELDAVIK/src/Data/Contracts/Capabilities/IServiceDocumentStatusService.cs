/*
 * Declares read-only access to service document statuses: the full list, or one looked up by name.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IServiceDocumentStatusService
    {
        IList<IServiceDocumentStatus> GetAllStatuss();

        IServiceDocumentStatus GetStatusByName(string statusName);
    }
}
