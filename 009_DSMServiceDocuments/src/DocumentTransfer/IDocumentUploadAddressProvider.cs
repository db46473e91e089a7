using System;

namespace DSMServiceDocuments.DocumentTransfer
{
    /// <summary>
    /// The address of the gateway documents are uploaded to.
    /// </summary>
    public interface IDocumentUploadAddressProvider
    {
        Uri Get();
    }
}
