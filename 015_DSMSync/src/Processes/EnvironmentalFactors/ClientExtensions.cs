/*
 * Extension methods on HttpClient that call a remote service with protobuf-net bodies. Each method
 * posts to a relative path under "evnovik/", sets the Accept and Content-Type headers to
 * application/x-protobuf and adds the caller's correlation id. It serializes a request or filter
 * object into a memory stream and sends it. On any success status it either returns nothing
 * (assignment) or deserializes the response body as a sequence. On any other status it reads the
 * body as a protobuf Status and throws it as RpcException. The paths are relative, so the
 * HttpClient needs a BaseAddress for SendAsync to resolve them.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using DSMSync.Processes.Exceptions;
using VALTEMEX.InFieldAutomation.SyncService.Models;
using static VALTEMEX.InFieldAutomation.SyncService.Models.EnvironmentalFactorAssignment;
using static VALTEMEX.InFieldAutomation.SyncService.Models.Requests;
using ProtoBuf;
using EnvironmentalFactor = VALTEMEX.InFieldAutomation.SyncService.Models.EnvironmentalFactor;

namespace DSMSync.Processes.EnvironmentalFactors
{
    internal static class ClientExtensions
    {
        /// <summary>
        /// Same header name on every request, so one call can be traced across both ends by the id
        /// the caller supplies.
        /// </summary>
        private const string CorrelationIdHeader = "X-Correlation-Id";

        public static async Task AssignEnvironmentalFactorsToDevice(this HttpClient httpClient, Request envFactorAssRequest, string correlationId)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, "evnovik/AssignEnvironmentalFactors");
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/x-protobuf"));
            request.Headers.Add(CorrelationIdHeader, correlationId);

            using (var memStream = new MemoryStream())
            {
                Serializer.Serialize(memStream, envFactorAssRequest);
                // Serialize leaves the stream positioned at its end, and StreamContent reads from
                // the current position, so without this rewind the request body would be empty.
                memStream.Position = 0;

                request.Content = new StreamContent(memStream);
                request.Content.Headers.ContentType = new MediaTypeWithQualityHeaderValue("application/x-protobuf");
                // The length is the full serialized size, since the position was just reset to 0.
                request.Content.Headers.ContentLength = memStream.Length;

                // The send stays inside the using block because the content streams from
                // memStream, which must not be disposed before the body has been written.
                var response = await httpClient.SendAsync(request).ConfigureAwait(false);

                // Any 2xx status counts as success, and the response body is not read.
                if (response.IsSuccessStatusCode) return;

                // An error body is read as a protobuf Status, so callers get the server's message,
                // numeric code and details rather than the HTTP status.
                var status = Serializer.Deserialize<Status>(response.Content.ReadAsStreamAsync().Result);
                throw new RpcException(status.Message, (int)status.Code, status.Details);
            }
        }

        public static async Task<IEnumerable<EnvironmentalFactor>> GetAllEnvironmentalFactors(this HttpClient httpClient, int sequenceNumber, string correlationId)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, "evnovik/GetEnvironmentalFactors");
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/x-protobuf"));
            request.Headers.Add(CorrelationIdHeader, correlationId);

            // This filter carries only a sequence number, with no batch size, unlike the two
            // device and localization requests below.
            var filter = new BySeq {SequenceNumber = sequenceNumber};

            using (var memStream = new MemoryStream())
            {
                Serializer.Serialize(memStream, filter);
                memStream.Position = 0;

                request.Content = new StreamContent(memStream);
                request.Content.Headers.ContentType = new MediaTypeWithQualityHeaderValue("application/x-protobuf");
                request.Content.Headers.ContentLength = memStream.Length;

                var response = await httpClient.SendAsync(request).ConfigureAwait(false);
                // A success body is read as a repeated list of EnvironmentalFactor.
                if (response.IsSuccessStatusCode)
                    return Serializer.Deserialize<IEnumerable<EnvironmentalFactor>>(await response.Content.ReadAsStreamAsync());
                var status = Serializer.Deserialize<Status>(response.Content.ReadAsStreamAsync().Result);
                throw new RpcException(status.Message, (int)status.Code, status.Details);
            }
        }

        public static async Task<IEnumerable<DeviceEnvironmentalFactor>> GetAllDeviceEnvironmentalFactors(this HttpClient httpClient, int sequenceNumber, int batchSize,
            string correlationId)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, "evnovik/GetDeviceEnvironmentalFactors");
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/x-protobuf"));
            request.Headers.Add(CorrelationIdHeader, correlationId);

            // Batch size and sequence number are passed through unchecked, and only one request is
            // made, so the result is whatever that one response holds.
            var filter = new BySeqAndBatch {BatchSize = batchSize, SequenceNumber = sequenceNumber};

            using (var memStream = new MemoryStream())
            {
                Serializer.Serialize(memStream, filter);
                memStream.Position = 0;

                request.Content = new StreamContent(memStream);
                request.Content.Headers.ContentType = new MediaTypeWithQualityHeaderValue("application/x-protobuf");
                request.Content.Headers.ContentLength = memStream.Length;

                var response = await httpClient.SendAsync(request).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                    return
                        Serializer.Deserialize<IEnumerable<DeviceEnvironmentalFactor>>(
                            await response.Content.ReadAsStreamAsync());
                var status = Serializer.Deserialize<Status>(response.Content.ReadAsStreamAsync().Result);
                throw new RpcException(status.Message, (int)status.Code, status.Details);
            }
        }

        public static async Task<IEnumerable<EnvironmentalFactorLocalization>> GetAllEnvironmentalFactorLocalizations(this HttpClient httpClient, int sequenceNumber,
            int batchSize, string correlationId)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, "evnovik/GetEnvironmentalFactorLocalizations");
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/x-protobuf"));
            request.Headers.Add(CorrelationIdHeader, correlationId);

            // Same one-request shape as the device call, differing only in path and result type.
            var filter = new BySeqAndBatch {BatchSize = batchSize, SequenceNumber = sequenceNumber};

            using (var memStream = new MemoryStream())
            {
                Serializer.Serialize(memStream, filter);
                memStream.Position = 0;

                request.Content = new StreamContent(memStream);
                request.Content.Headers.ContentType = new MediaTypeWithQualityHeaderValue("application/x-protobuf");
                request.Content.Headers.ContentLength = memStream.Length;

                var response = await httpClient.SendAsync(request).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                    return
                        Serializer.Deserialize<IEnumerable<EnvironmentalFactorLocalization>>(
                            await response.Content.ReadAsStreamAsync());
                var status = Serializer.Deserialize<Status>(response.Content.ReadAsStreamAsync().Result);
                throw new RpcException(status.Message, (int)status.Code, status.Details);
            }
        }
    }
}
