using System.Collections.Generic;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service object to work with ServiceDocumentType entity
    /// </summary>
    public interface IServiceDocumentTypeService
    {
        /// <summary>
        /// Three lookups are offered: by id, by display name and by system name; system name is the
        /// key used by IServiceDocumentDataService.
        /// </summary>
        IServiceDocumentType GetServiceDocumentTypeById(Identifier<IServiceDocumentType> typeId);

        IServiceDocumentType GetServiceDocumentTypeByDisplayName(string name);

        IServiceDocumentType GetServiceDocumentTypeBySystemName(string name);

        IList<IServiceDocumentType> GetAllServiceDocumentTypes();

        /// <summary>
        /// Adds or updates the type and returns its id.
        /// </summary>
        long AddUpdateServiceDocumentType(IServiceDocumentType serviceDocumentType);
    }
}
