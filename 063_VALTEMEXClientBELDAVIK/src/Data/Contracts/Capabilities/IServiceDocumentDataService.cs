using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Declares service document data storage addressed by a type system name plus key. Fetch and
    /// delete take that pair, while the upsert takes the whole entity.
    /// </summary>
    internal interface IServiceDocumentDataService
    {
        void AddUpdateServiceDocumentData(IServiceDocumentData data);

        IServiceDocumentData GetServiceDocumentDataByKey(string typeSystemName, string key);

        void DeleteServiceDocumentDataByKey(string typeSystemName, string key);
    }
}
