/*
 * Declares service document type access by identifier, display name or system name, a full
 * listing, and an upsert that returns a long.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IServiceDocumentTypeService
    {
        IServiceDocumentType GetServiceDocumentTypeById(Identifier<IServiceDocumentType> typeId);

        /// <summary>
        /// Display name and system name are separate lookups, so a type can be found by either.
        /// </summary>
        IServiceDocumentType GetServiceDocumentTypeByDisplayName(string name);

        IServiceDocumentType GetServiceDocumentTypeBySystemName(string name);

        IList<IServiceDocumentType> GetAllServiceDocumentTypes();

        long AddUpdateServiceDocumentType(IServiceDocumentType serviceDocumentType);
    }
}
