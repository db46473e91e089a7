using DSMServiceDocuments.Configuration;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMServiceDocuments.DocumentGeneration.V2
{
   /// <summary>
   /// Reads a queued document's input into the service document data the generators use.
   /// </summary>
   public interface IDocumentDataPreparationService
   {
      PrepareDataDocumentResult PrepareServiceDocumentData(IServiceDocumentQueue serviceDocument, ServiceDocumentConfiguration documentConfiguration);
   }
}
