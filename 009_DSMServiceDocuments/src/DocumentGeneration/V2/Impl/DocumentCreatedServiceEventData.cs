/*
 * Carries the data for a "document created" service event. `Validate` rejects a null or empty
 * title or id and a null device list. An empty device list passes.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Collections.Generic;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
    public class DocumentCreatedServiceEventData
    {
        public string ServiceDocumentTitle { get; set; }
        public string DocumentId { get; set; }
        public IEnumerable<IDevice> Devices { get; set; }

        public void Validate()
        {
            // `IsNullOrEmpty` also rejects "", despite the wording of the message.
            if (string.IsNullOrEmpty( ServiceDocumentTitle ))
                throw new ArgumentException( @"ServiceDocumentTitle cannot be null" );
            if (string.IsNullOrEmpty( DocumentId ))
                throw new ArgumentException( @"DocumentId cannot be null" );
            if (Devices == null)
                throw new ArgumentException( @"Devices cannot be null" );
        }
    }
}
