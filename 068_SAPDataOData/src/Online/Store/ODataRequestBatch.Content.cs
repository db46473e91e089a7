/*
 * Builds the HTTP body of an OData batch request from the batch parameters. CreateBatchContent
 * drives an ODataBatchWriter over an in-memory stream, writing each change set as a nested change
 * set and every other item as a top-level operation. WriteOperation creates each operation with
 * its HTTP verb and resource path, applies SetHeaders, then writes the serialized payload. The
 * finished bytes become a ByteArrayContent whose Content-Type carries the boundary the writer
 * used.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.Data.OData;
using SAP.Data.OData.Store;

namespace SAP.Data.OData.Online.Store
{
    internal partial class ODataRequestBatch
    {
        /// <summary>
        /// Writes the batch of the request parameters as multipart/mixed content: single requests at top level,
        /// change sets as nested parts, each request with its headers (SetHeaders) and payload.
        /// </summary>
        private HttpContent CreateBatchContent()
        {
            var batch = (IODataRequestParametersBatch)this.requestInfo.RequestParameters;
            var output = new MemoryStream();
            var message = new ODataUtilities.RequestMessageForWriting(output);
            message.SetHeader("Content-Type", "multipart/mixed; boundary=" + Batch + MultipartBoundary);

            using (var messageWriter = new ODataMessageWriter(message, new ODataMessageWriterSettings { BaseUri = this.baseUri }))
            {
                var writer = messageWriter.CreateODataBatchWriter();
                writer.WriteStartBatch();
                // Items that are not change sets are cast to single requests; any other kind of
                // item throws an InvalidCastException.
                foreach (var item in batch)
                {
                    var changeSet = item as IODataRequestChangeSet;
                    if (changeSet != null)
                    {
                        writer.WriteStartChangeset();
                        foreach (var single in changeSet)
                        {
                            this.WriteOperation(writer, single, true);
                        }

                        writer.WriteEndChangeset();
                    }
                    else
                    {
                        this.WriteOperation(writer, (IODataRequestParametersSingle)item, false);
                    }
                }

                writer.WriteEndBatch();
            }

            // The stream is read only after the using block, by which point the batch end has been
            // written and the writer disposed.
            var content = new ByteArrayContent(output.ToArray());
            // Copying the header from the message keeps the HTTP Content-Type and its boundary
            // identical to the one the body was written with.
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(message.GetHeader("Content-Type"));
            return content;
        }

        private void WriteOperation(ODataBatchWriter writer, IODataRequestParametersSingle single, bool isChangeSet)
        {
            var operation = writer.CreateOperationRequestMessage(MapRequestModeToHttpVerb(single.Mode), new Uri(single.ResourcePath, UriKind.RelativeOrAbsolute));
            // Headers are applied before the body is written; the change-set flag is passed on to
            // SetHeaders.
            this.SetHeaders(single, operation, isChangeSet);
            var payload = this.PayloadToBinary(single.Payload);
            // When PayloadToBinary gives null, the operation is written without a body.
            if (payload != null)
            {
                operation.GetStream().Write(payload, 0, payload.Length);
            }
        }
    }
}
