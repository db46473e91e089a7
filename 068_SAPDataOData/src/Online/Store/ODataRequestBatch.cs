using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Data.OData;
using SAP.Data.OData.Extensions;
using SAP.Data.OData.Store;
using System.Collections.Generic;

using System.Security.Cryptography;
using Microsoft.Data.OData.Atom;
using ODataVersion = Microsoft.Data.OData.ODataVersion;

namespace SAP.Data.OData.Online.Store
{
    /// <summary>
    /// Builds one multipart batch POST from several single requests and turns the batch reply back
    /// into per-item results, keeping the cache in step with each item.
    /// </summary>
    internal partial class ODataRequestBatch : ODataRequest
    {
        private const string Batch = "batch_";

        public const string MultipartBoundary = "08B7DCFC-F1D3-4502-BD76-058426D95FC2";

        internal ODataRequestBatch(SAP.Net.Http.HttpClient httpClient, Uri requestUri, Uri baseUri, ODataMetadata metadata, ODataRequestInfo requestInformation = null) : base(httpClient, requestUri, baseUri, metadata, requestInformation)
        {
        }

        #region Batch Request

        /// <summary>
        /// Rewrites the serialized batch so each Content-I header line is moved above the last
        /// request line read before it, with one blank line between them. Reads the stream to the
        /// end and disposes it.
        /// </summary>
        private string TranslocateContentId(Stream output)
        {
            string line;

            int counter = 0;
            string streamContent = string.Empty;
            // conc always holds one more slot than counter: the slot at index counter takes the
            // most recent request line, and a new slot opens each time a Content-I line is paired.
            List<string> conc = new List<string> { string.Empty };
            List<string> actualCrnt = new List<string> { };
            using (StreamReader reader = new StreamReader(output))
            {
                while ((line = reader.ReadLine()) != null)
                {
                    try
                    {
                        if (Regex.IsMatch(line, "^(POST|PUT|PATCH|MERGE|DELETE) "))
                        {
                            // A numbered marker makes each request line distinct, so the later
                            // replace calls find only this line even when two requests have
                            // identical text. The closing ';' keeps Marker1 from matching inside
                            // Marker10.
                            string replaceMarker = line + "Marker" + counter + ";";
                            conc[counter] = replaceMarker;
                            streamContent += replaceMarker + "\r\n";
                        }
                        else if (line.Contains("Content-I") && conc.Count == (counter + 1))
                        {
                            string replaceMarker = line + "Marker" + counter++ + ";";
                            conc.Add(string.Empty);
                            actualCrnt.Add(replaceMarker);
                            streamContent += replaceMarker + "\r\n";
                        }
                        else
                        {
                            streamContent += line + "\r\n";
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }

            for (int i = 0; i < counter; i++)
            {
                // The Content-I line is first removed from its old place, then reinserted above
                // the marked request line it belongs to.
                streamContent = streamContent.Replace(actualCrnt[i] + "\r\n", "");
                streamContent = ReplaceLastOccurrence(streamContent, conc[i], actualCrnt[i] + "\r\n\r\n" + conc[i] + "\r\n");
            }
            // The loop runs to counter inclusive because the last slot may hold a request line that
            // never got a Content-I pair, and its marker must still be removed.
            for (int i = 0; i <= counter; i++)
            {
                streamContent = streamContent.Replace("Marker" + i + ";", "");
            }
            // These two replace calls remove the extra line breaks left behind by the move.
            streamContent = streamContent.Replace("\r\nContent-I", "Content-I");
            streamContent = streamContent.Replace("\r\n\r\nHost", "\r\nHost");
            return streamContent;
        }


        /// <summary>
        /// Returns an empty string, not Source, when Find is absent, so a missing marker empties
        /// the whole content.
        /// </summary>
        private string ReplaceLastOccurrence(string Source, string Find, string Replace)
        {
            int place = Source.LastIndexOf(Find);

            if (place == -1)
                return string.Empty;

            return Source.Remove(place, Find.Length).Insert(place, Replace);
        }

        private void SetHeaders(IODataRequestParametersSingle single, ODataBatchOperationRequestMessage msg, bool isChangeSet = false)
        {
            msg.SetHeader("Host", baseUri.Host);

            var contentType = PayloadToContentType(single.Payload);
            if (contentType != null)
                msg.SetHeader("Content-Type", contentType);

            // Updates, and replace-existing-only writes inside a change set, need an If-Match
            // header. The ETag falls back to the entity's own ETag, then to "*", which matches any
            // version. The chosen value is written back to single.Etag.
            if ((isChangeSet && single.Mode == RequestMode.WriteReplaceExistingOnly) || single.Mode == RequestMode.Update)
            {
                single.Etag = single.Etag ?? (single.Payload is IODataEntity ? ((IODataEntity)single.Payload).Etag : "*");
                msg.SetHeader("If-Match", single.Etag);
            }
            // Content-ID is sent only inside a change set, where other operations can refer to it.
            if (isChangeSet && !string.IsNullOrWhiteSpace(single.ContentId))
            {
                msg.SetHeader("Content-ID", single.ContentId);
            }

            // The conditional If-Modified-Since is only for read-mode requests outside a change
            // set.
            if (!isChangeSet)
            {
                string lastMod = SAP.Data.OData.Extensions.ODataRequestParametersSingle.GetLastModified(single).ToString();
                if (single.Mode == RequestMode.Require && !string.IsNullOrWhiteSpace(lastMod))
                    msg.SetHeader("If-Modified-Since", lastMod);
            }

            // Custom headers are set last, so a custom header with the same name can replace any
            // header set above.
            if (single.CustomHeaders != null)
            {
                foreach (var header in single.CustomHeaders)
                {
                    msg.SetHeader(header.Key, header.Value);
                }
            }
        }

        #endregion

        #region Batch Response

        protected override Task<HttpResponseMessage> SendRequestAsync()
        {
            // The request is built inside a factory, so each send gets a new message and new batch
            // content.
            return NetClient.SendAsync(() =>
            {
                var httpRequest = new HttpRequestMessage(HttpMethod.Post, this.Uri);
                httpRequest.Content = this.CreateBatchContent();
                // Turns off Expect: 100-continue on both the message and the client, so the batch
                // body is sent at once.
                httpRequest.Headers.ExpectContinue = false;
                NetClient.DefaultRequestHeaders.ExpectContinue = false;
                if (this.requestInfo.RequestParameters.CustomHeaders != null)
                {
                    foreach (KeyValuePair<string, string> CustHeaders in this.requestInfo.RequestParameters.CustomHeaders)
                    {
                        httpRequest.Headers.Add(CustHeaders.Key, CustHeaders.Value);
                    }
                }
                return httpRequest;
            });
        }

        /// <summary>
        /// Walks the batch reply in order. Index i must line up with the request parameters and
        /// with the cached batch reply. An error payload evicts that path. A full result replaces
        /// the cache entry. A delta result is merged with the cached item.
        /// </summary>
        protected override async Task<IODataResponse> SaveToCache(IODataResponse result, IODataResponse innerCacheResponse)
        {
            var batchResponse = result as ODataResponseBatch;
            var batchResult = new List<IODataResponseBatchItem>();
            var batchCacheResponse = innerCacheResponse as ODataResponseBatch;
            if (batchResponse != null)
            {
                for (int i = 0; i < batchResponse.Responses.Count; i++)
                {
                    IODataResponseBatchItem batchItem = batchResponse[i];
                    var singleResponseItem = batchItem as IODataResponseSingle;
                    if (singleResponseItem != null)
                    {
                        // A single item with a null payload, such as a not-modified reply, or with no
                        // single request at the same index, such as the one error reply of a failed
                        // change set, passes through unchanged, so every item keeps its position.
                        if (singleResponseItem.Payload != null)
                        {
                            var singleRequestParameter = ((ODataRequestParametersBatch)this.requestInfo.Payload)[i] as IODataRequestParametersSingle;
                            if (singleRequestParameter != null)
                            {
                                var resourcePath = singleRequestParameter.ResourcePath;
                                if (singleResponseItem.Payload is ODataError)
                                {
                                    await this.Cache.RemoveAsync(resourcePath);
                                    batchResult.Add(singleResponseItem);
                                }
                                else if (ODataRequest.IsDeltaRequest(singleRequestParameter) == false)
                                {
                                    batchResult.Add(singleResponseItem);
                                    await this.Cache.AddAsync(singleResponseItem.Payload, resourcePath);
                                }
                                else
                                {
                                    var resultItem = await this.MergeCacheAndResponse((IODataResponseSingle)batchCacheResponse[i], singleResponseItem, resourcePath);
                                    batchResult.Add((IODataResponseSingle)resultItem);
                                }
                            }
                            else
                            {
                                batchResult.Add(singleResponseItem);
                            }
                        }
                        else
                        {
                            batchResult.Add(singleResponseItem);
                        }
                    }
                    else
                    {
                        // Items that are not single responses, such as change sets, pass through
                        // unchanged.
                        batchResult.Add(batchItem);
                    }
                }
                return new ODataResponseBatch(batchResult, batchResponse.Headers, batchResponse.CustomTag);
            }
            return result;
        }

        /// <summary>
        /// Sets the delta token and last modified values from the cached batch response.
        /// </summary>
        /// <param name="innerCacheResponse">The response to check.</param>
        protected override void SetUrlAndHeaders(IODataResponse innerCacheResponse)
        {
            var batchCacheResponse = innerCacheResponse as ODataResponseBatch;
            if (batchCacheResponse != null)
            {
                var request = (IODataRequestParametersBatch)this.requestInfo.RequestParameters;
                for (int i = 0; i < request.Count; i++)
                {
                    var singleRequestParameter = request.ElementAt(i) as IODataRequestParametersSingle;
                    if (singleRequestParameter != null)
                    {
                        // Assumes the cached batch holds a single response at every index where
                        // the request has a single item.
                        var payload = ((IODataResponseSingle)batchCacheResponse[i]).Payload;
                        this.SetDeltaTokenAndLastModified(payload, singleRequestParameter);
                    }
                }
            }
        }

        #endregion Batch Response
    }
}
