/*
 * Declares storage for service document data addressed by a type system name plus a key.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service object to work with ServiceDocumentData entity
    /// </summary>
    public interface IServiceDocumentDataService
    {
        void AddUpdateServiceDocumentData(IServiceDocumentData data);

        /// <summary>
        /// Both the type system name and the key are needed to locate an entry.
        /// </summary>
        IServiceDocumentData GetServiceDocumentDataByKey(string typeSystemName, string key);

        /// <summary>
        /// Deletion uses the same two-part address as the lookup.
        /// </summary>
        void DeleteServiceDocumentDataByKey(string typeSystemName, string key);
    }
}
