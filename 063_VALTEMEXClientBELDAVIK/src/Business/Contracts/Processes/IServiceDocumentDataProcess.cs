/*
 * Declares service document data operations: creating an instance, adding or updating it, and
 * fetching or deleting an entry by type system name plus key.
 */
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IServiceDocumentDataProcess
    {
        IServiceDocumentData InitializeServiceDocumentData();
        void AddUpdateServiceDocumentData(IServiceDocumentData data);
        IServiceDocumentData GetServiceDocumentDataByKey(string typeSystemName, string key);
        void DeleteServiceDocumentDataByKey(string typeSystemName, string key);
    }
}
