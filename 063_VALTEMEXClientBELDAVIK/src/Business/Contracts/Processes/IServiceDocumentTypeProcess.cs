/*
 * Declares service document type operations: creation, lookups by typed id, display name or system
 * name, listing all, and an add/update that returns a long rather than the entity.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IServiceDocumentTypeProcess
    {
        IServiceDocumentType InitializeServiceDocumentType();
        IServiceDocumentType GetServiceDocumentTypeById(Identifier<IServiceDocumentType> typeId);
        IServiceDocumentType GetServiceDocumentTypeByDisplayName(string name);
        IServiceDocumentType GetServiceDocumentTypeBySystemName(string name);
        IList<IServiceDocumentType> GetAllServiceDocumentTypes();
        long AddUpdateServiceDocumentType(IServiceDocumentType serviceDocumentType);
    }
}
