/*
 * Supplies the document upload address by asking the injected gateway address provider for its
 * gateway service URI on every call.
 */
using DSMServiceDocuments.DocumentTransfer;
using DSMSync.Utilities;
using System;

namespace DSMSync.Processes.File
{
    public class DocumentUploadAddressProvider : IDocumentUploadAddressProvider
    {
        private readonly IGatewayAddressProvider _gatewayAddressProvider;

        public DocumentUploadAddressProvider(IGatewayAddressProvider gatewayAddressProvider)
        {
            // Fails at construction, so Get never meets a missing provider.
            if (gatewayAddressProvider == null)
            {
                throw new ArgumentNullException(nameof(gatewayAddressProvider));
            }

            _gatewayAddressProvider = gatewayAddressProvider;
        }

        public Uri Get()
        {
            return _gatewayAddressProvider.GetGatewayServiceUri();
        }
    }
}
