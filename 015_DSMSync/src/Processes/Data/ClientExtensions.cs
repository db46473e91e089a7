/*
 * Posts protobuf-encoded requests to device sync endpoints as extension methods on HttpClient,
 * with every request tagged by a correlation id header. Each public method picks an endpoint
 * constant and forwards to one of three private helpers: one that only checks for success, one
 * that decodes a typed protobuf response, and one that returns the raw bulk body together with two
 * integers read from response headers. When the first two helpers get a non-success response, they
 * read the body as a protobuf Status and throw RpcException. The bulk helper instead throws
 * HttpRequestException carrying only the status code.
 */
using VALTEMEX.Device.SyncService.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace DSMSync.Processes.Data
{
    internal static class ClientExtensions
    {
        /// <summary>
        /// Header name sent on every request, carrying the correlation id the caller also uses as
        /// its log prefix.
        /// </summary>
        private const string CorrelationIdHeader = "X-Correlation-Id";
        
        /// <summary>
        /// Endpoints are relative paths, so HttpRequestMessage resolves them against the
        /// HttpClient's BaseAddress, which must therefore be set.
        /// </summary>
        private const string UploadAWIModelConfigurationEndpoint = "devices/SendAWIModelConfigurations";
        private const string DownloadAWIModelConfigurationEndpoint = "devices/GetModelAutomaticWeighingConfigurationsForDownload";
        private const string BulkDownloadAWIModelConfigurationEndpoint = "devices/GetModelAutomaticWeighingConfigurationsForBulkDownload";

        private const string UploadAWIDeviceConfigurationEndpoint = "devices/SendAWIDeviceConfigurations";
        private const string DownloadAWIDeviceConfigurationEndpoint = "devices/GetDeviceAutomaticWeighingConfigurationsForDownload";
        private const string BulkDownloadAWIDeviceConfigurationEndpoint = "devices/GetDeviceAutomaticWeighingConfigurationsForBulkDownload";
        private const string DownloadEvnovikAWIDeviceConfigurationEndpoint = "devices/GetEvnovikDeviceAutomaticWeighingConfigurationsForDownload";
        /// <summary>
        /// Response header names that both bulk endpoints must return; if either is absent, a
        /// KeyNotFoundException is thrown with the matching message.
        /// </summary>
        private const string SequenceNumber = "SequenceNumber";
        private const string SequenceNumberHeaderNotFound = "Header SequenceNumber not found in service response";
        private const string DownloadedCount = "DownloadedCount";
        private const string DownloadedCountHeaderNotFound = "Header DownloadedCount not found in service response";

        /// <summary>
        /// Used for uploads where a success response carries nothing the caller needs; the task
        /// completes on any 2xx status.
        /// </summary>
        private static async Task CallService(HttpClient httpClient, string endpoint, string correlationId, object request)
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, endpoint);
            // Asking for protobuf in Accept matters because the failure path below also decodes
            // the body with protobuf.
            requestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/x-protobuf"));
            requestMessage.Headers.Add(CorrelationIdHeader, correlationId);

            // The using block encloses the await, so the buffer is disposed only after the send
            // has finished with it.
            using (var memStream = new MemoryStream())
            {
                // The stream must be rewound after serializing; otherwise StreamContent would
                // start reading at the end and send an empty body.
                ProtoBuf.Serializer.Serialize(memStream, request);
                memStream.Position = 0;

                requestMessage.Content = new StreamContent(memStream);
                requestMessage.Content.Headers.ContentType = new MediaTypeWithQualityHeaderValue("application/x-protobuf");
                // Content length is set from the buffer so the request is sent with a known size.
                requestMessage.Content.Headers.ContentLength = memStream.Length;

                // ConfigureAwait(false) keeps the continuation off the caller's synchronization
                // context, which matters because the upload process blocks on these tasks with
                // GetAwaiter().GetResult().
                var result = await httpClient.SendAsync(requestMessage).ConfigureAwait(continueOnCapturedContext: false);
                if (result.IsSuccessStatusCode)
                {
                    return;
                }

                // On failure the body is decoded as a Status, and its message, numeric code and
                // details are copied into the RpcException.
                var serviceStatus = ProtoBuf.Serializer.Deserialize<Status>(result.Content.ReadAsStreamAsync().Result);
                throw new Exceptions.RpcException(serviceStatus.Message, (int)serviceStatus.Code, serviceStatus.Details);
            }
        }

        /// <summary>
        /// Same request path as the untyped helper, but a success body is decoded as T and
        /// returned.
        /// </summary>
        private static async Task<T> CallService<T>(HttpClient httpClient, string endpoint, string correlationId, object request) where T : class
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, endpoint);
            requestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/x-protobuf"));
            requestMessage.Headers.Add(CorrelationIdHeader, correlationId);

            using (var memStream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(memStream, request);
                memStream.Position = 0;

                requestMessage.Content = new StreamContent(memStream);
                requestMessage.Content.Headers.ContentType = new MediaTypeWithQualityHeaderValue("application/x-protobuf");
                requestMessage.Content.Headers.ContentLength = memStream.Length;

                var result = await httpClient.SendAsync(requestMessage).ConfigureAwait(continueOnCapturedContext: false);
                if (result.IsSuccessStatusCode)
                {
                    // The response stream is decoded directly into T with no length check, so the
                    // caller receives whatever protobuf-net builds from the body.
                    return ProtoBuf.Serializer.Deserialize<T>(await result.Content.ReadAsStreamAsync());
                }

                var serviceStatus = ProtoBuf.Serializer.Deserialize<Status>(result.Content.ReadAsStreamAsync().Result);
                throw new Exceptions.RpcException(serviceStatus.Message, (int)serviceStatus.Code, serviceStatus.Details);
            }
        }

        /// <summary>
        /// The bulk body is returned undecoded as bytes, along with the SequenceNumber and
        /// DownloadedCount header values; for example, headers of 3 and 250 yield (body, 3, 250).
        /// </summary>
        private static async Task<(byte[] bytes, int sequenceNumber, int downloadedCount)> CallServiceForBulkData(HttpClient httpClient, string endpoint, string correlationId, object request)
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, endpoint);
            requestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/x-protobuf"));
            requestMessage.Headers.Add(CorrelationIdHeader, correlationId);

            using (var memStream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(memStream, request);
                memStream.Position = 0;

                requestMessage.Content = new StreamContent(memStream);
                requestMessage.Content.Headers.ContentType = new MediaTypeWithQualityHeaderValue("application/x-protobuf");
                requestMessage.Content.Headers.ContentLength = memStream.Length;

                var result = await httpClient.SendAsync(requestMessage).ConfigureAwait(continueOnCapturedContext: false);
                if (result.IsSuccessStatusCode)
                {
                    // Only the response headers are searched here, not the content headers.
                    var headers = result.Headers;

                    var sequenceNumber = 0;
                    var downloadedCount = 0;
                    IEnumerable<string> headerValues = new List<string>();

                    if (!headers.TryGetValues(SequenceNumber, out headerValues))
                    {
                        throw new KeyNotFoundException(SequenceNumberHeaderNotFound);
                    }

                    // Single() throws if the header has several values, and int.Parse throws on
                    // non-numeric text; neither is an HttpRequestException, so the service layer's
                    // catch does not log them.
                    sequenceNumber = int.Parse(headerValues.Single());

                    if (!headers.TryGetValues(DownloadedCount, out headerValues))
                    {
                        throw new KeyNotFoundException(DownloadedCountHeaderNotFound);
                    }

                    downloadedCount = int.Parse(headerValues.Single());

                    using (var stream = new MemoryStream())
                    {
                        // The whole body is buffered in memory before being copied out as an
                        // array.
                        await result.Content.CopyToAsync(stream);

                        return (stream.ToArray(), sequenceNumber, downloadedCount);
                    }
                }
                else
                {
                    // Unlike the other helpers, no Status is decoded here; only the HTTP status
                    // code reaches the message.
                    throw new HttpRequestException($"Request failed with code {result.StatusCode}");
                }
            }
        }

        /// <summary>
        /// The public wrappers pass the caller's request and correlation id through unchanged; only
        /// the endpoint differs between them.
        /// </summary>
        public static async Task SendDeviceAutomaticWeighingConfigurations(this HttpClient httpClient, SendAWIDeviceConfigurationsSendRequest deviceAutomaticWeighingConfigurationRequest, string correlationId)
        {
            await CallService(httpClient, UploadAWIDeviceConfigurationEndpoint, correlationId, deviceAutomaticWeighingConfigurationRequest).ConfigureAwait(continueOnCapturedContext: false);
        }

        public static async Task SendModelAutomaticWeighingConfigurations(this HttpClient httpClient, SendAWIModelConfigurationsSendRequest modelAutomaticWeighingConfigurationRequest, string correlationId)
        {
            await CallService(httpClient, UploadAWIModelConfigurationEndpoint, correlationId, modelAutomaticWeighingConfigurationRequest).ConfigureAwait(continueOnCapturedContext: false);
        }

        public static async Task<GetAWIModelConfigurationsForDownloadResponse> GetModelAutomaticWeighingConfigurationsForDownload(this HttpClient httpClient, GetAWIModelConfigurationsForDownloadRequest getModelAutomaticWeighingConfigurationsForDownloadRequest, string correlationId)
        {
            return await CallService<GetAWIModelConfigurationsForDownloadResponse>(httpClient, DownloadAWIModelConfigurationEndpoint, correlationId, getModelAutomaticWeighingConfigurationsForDownloadRequest).ConfigureAwait(continueOnCapturedContext: false);
        }
        public static async Task<GetAWIDeviceConfigurationsForDownloadResponse> GetDeviceAutomaticWeighingConfigurationsForDownload(this HttpClient httpClient, GetAWIDeviceConfigurationsForDownloadRequest getDeviceAutomaticWeighingConfigurationsForDownloadRequest, string correlationId)
        {
            return await CallService<GetAWIDeviceConfigurationsForDownloadResponse>(httpClient, DownloadAWIDeviceConfigurationEndpoint, correlationId, getDeviceAutomaticWeighingConfigurationsForDownloadRequest).ConfigureAwait(continueOnCapturedContext: false);
        }

        public static async Task<GetEvnovikAWIDeviceConfigurationsForDownloadResponse> GetEvnovikDeviceAutomaticWeighingConfigurationsForDownload(this HttpClient httpClient, GetEvnovikAWIDeviceConfigurationsForDownloadRequest getEvnovikDeviceAutomaticWeighingConfigurationsForDownloadRequest, string correlationId)
        {
            return await CallService<GetEvnovikAWIDeviceConfigurationsForDownloadResponse>(httpClient, DownloadEvnovikAWIDeviceConfigurationEndpoint, correlationId, getEvnovikDeviceAutomaticWeighingConfigurationsForDownloadRequest).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// The two bulk wrappers differ only in endpoint and request type, and both return the
        /// header-derived numbers alongside the raw bytes.
        /// </summary>
        public static async Task<(byte[] bytes, int sequenceNumber, int downloadedCount)> GetDeviceAutomaticWeighingConfigurationsForBulkDownload(this HttpClient httpClient, GetAWIDeviceConfigurationsForBulkDownloadRequest getDeviceAutomaticWeighingConfigurationsForBulkDownloadRequest, string correlationId)
        {
            return await CallServiceForBulkData(httpClient, BulkDownloadAWIDeviceConfigurationEndpoint, correlationId, getDeviceAutomaticWeighingConfigurationsForBulkDownloadRequest).ConfigureAwait(continueOnCapturedContext: false);
        }

        public static async Task<(byte[] bytes, int sequenceNumber, int downloadedCount)> GetModelAutomaticWeighingConfigurationsForBulkDownload(this HttpClient httpClient, GetAWIModelConfigurationsForBulkDownloadRequest getModelAutomaticWeighingConfigurationsForBulkDownloadRequest, string correlationId)
        {
            return await CallServiceForBulkData(httpClient, BulkDownloadAWIModelConfigurationEndpoint, correlationId, getModelAutomaticWeighingConfigurationsForBulkDownloadRequest).ConfigureAwait(continueOnCapturedContext: false);
        }
    }
}
