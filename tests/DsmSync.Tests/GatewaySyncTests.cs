/*
 * Checks that the sync services, resolved from a container that SyncContainer.Create fills, send
 * the expected requests to a local Gateway and decode its answers. Each test gives the Gateway an
 * answer function, resolves one service and makes one call. It then compares the path, method,
 * correlation header and body the Gateway recorded with what was sent, and the decoded result with
 * what the Gateway returned. Device and environmental-factor calls carry protobuf-net bodies, and
 * the tech survey service uses JSON over GET and PUT.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using BELDAVIK.EVNOVIK.Features.TechSurvey.SyncEntitiies;
using DSMSync.Processes.Data;
using DSMSync.Processes.TechSurvey;
using Newtonsoft.Json;
using ProtoBuf;
using VALTEMEX.Device.SyncService.Models;
using VALTEMEX.InFieldAutomation.SyncService.Models;
using Xunit;
using static VALTEMEX.InFieldAutomation.SyncService.Models.Requests;

namespace DsmSync.Tests
{
    /// <summary>
    /// The device, environmental-factor and tech survey services as the DSMSync installers register
    /// them, talking to a gateway on 127.0.0.1.
    /// </summary>
    public class GatewaySyncTests
    {
        /// <summary>
        /// Encodes value with protobuf-net. ToArray copies the whole stream whatever its position,
        /// so the result is the full message. ModelWeighingConveyorTests also uses it to build
        /// gateway answers.
        /// </summary>
        internal static byte[] Proto<T>(T value)
        {
            using (var memory = new MemoryStream())
            {
                Serializer.Serialize(memory, value);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Decodes a protobuf-net message of type T from the whole array, since a stream built over
        /// bytes starts at position 0.
        /// </summary>
        internal static T FromProto<T>(byte[] bytes)
        {
            using (var memory = new MemoryStream(bytes))
            {
                return Serializer.Deserialize<T>(memory);
            }
        }

        /// <summary>
        /// The Gateway answers every request with the same four bytes and two headers, whatever was
        /// asked. The call must hand the body back unchanged and turn the header strings "42" and
        /// "3" into the result's numbers.
        /// </summary>
        [Fact]
        public void Device_bulk_download_posts_protobuf_and_reads_the_sequence_number_and_count_headers()
        {
            var payload = new byte[] { 1, 2, 3, 4 };
            using (var gateway = new Gateway((request, body) => (200, payload, new NameValueCollection { { "SequenceNumber", "42" }, { "DownloadedCount", "3" } })))
            using (var container = SyncContainer.Create(gateway.Address))
            {
                var service = container.Resolve<IDeviceSyncService>();

                // The second argument is the correlation id, and the Gateway records it from the
                // X-Correlation-Id header.
                var result = service.GetAWIModelConfigurationsForBulkDownloadAsync(
                    new GetAWIModelConfigurationsForBulkDownloadRequest { SequenceNumber = 7, BatchSize = 500 }, "corr-1").GetAwaiter().GetResult();

                Assert.Equal("/devices/GetModelAutomaticWeighingConfigurationsForBulkDownload", gateway.LastPath);
                Assert.Equal("corr-1", gateway.LastCorrelationId);
                // Decoding the recorded body shows that the request's 7 and 500 reached the
                // Gateway as protobuf.
                var sent = FromProto<GetAWIModelConfigurationsForBulkDownloadRequest>(gateway.LastBody);
                Assert.Equal(7, sent.SequenceNumber);
                Assert.Equal(500, sent.BatchSize);
                Assert.Equal(payload, result.bytes);
                Assert.Equal(42, result.sequenceNumber);
                Assert.Equal(3, result.downloadedCount);
            }
        }

        [Fact]
        public void Environmental_factors_are_requested_after_a_sequence_number_and_decoded()
        {
            var factors = new List<EnvironmentalFactor>
            {
                new EnvironmentalFactor { Code = "HUM", SequenceNumber = 11 },
                new EnvironmentalFactor { Code = "VIB", SequenceNumber = 12, Deleted = true }
            };
            // The two factors go back as one protobuf-encoded list. Their order and the Deleted
            // flag on the second must survive decoding.
            using (var gateway = new Gateway((request, body) => (200, Proto(factors), null)))
            using (var container = SyncContainer.Create(gateway.Address))
            {
                // The service contract is internal to DSMSync: reach it through its registration.
                var contract = typeof(DSMSync.MainController).Assembly.GetType("DSMSync.Processes.EnvironmentalFactors.IEnvironmentalFactorSyncService");
                // Resolve(Type) returns object, so the method is found and invoked through
                // reflection. Invoke returns the Task boxed, and the cast throws if the method
                // returns another Task type.
                var service = container.Resolve(contract);
                var call = (System.Threading.Tasks.Task<IEnumerable<EnvironmentalFactor>>)contract.GetMethod("GetAllEnvironmentalFactors").Invoke(service, new object[] { 10, "corr-2" });

                var result = call.GetAwaiter().GetResult().ToList();

                Assert.Equal("/evnovik/GetEnvironmentalFactors", gateway.LastPath);
                // The body decodes as BySeq, so the first argument, 10, travels as its
                // SequenceNumber.
                Assert.Equal(10, FromProto<BySeq>(gateway.LastBody).SequenceNumber);
                Assert.Equal(new[] { "HUM", "VIB" }, result.Select(x => x.Code));
                Assert.True(result[1].Deleted);
            }
        }

        [Fact]
        public void Tech_survey_pages_are_read_as_json_and_answers_put_back()
        {
            var page = new QuestionResult { Entities = { new QuestionEntity { Code = "Q1", Survey = "S1", SequenceNumber = 6 } } };
            // A GET gets the question page as UTF-8 JSON. Any other method, here the PUT, gets 200
            // with an empty body.
            using (var gateway = new Gateway((request, body) => (200, System.Text.Encoding.UTF8.GetBytes(request.HttpMethod == "GET" ? JsonConvert.SerializeObject(page) : ""), null)))
            using (var container = SyncContainer.Create(gateway.Address))
            {
                var service = container.Resolve<ISurveyService>();

                // The assertion below shows QuestionRequest(25, 5) becoming
                // sequenceNumber=5&batchSize=25, so its first argument is the batch size and its
                // second the sequence number.
                var questions = service.Download<QuestionResult>(new QuestionRequest(25, 5)).GetAwaiter().GetResult();

                Assert.Equal("GET", gateway.LastMethod);
                Assert.Equal("/survey/questions?sequenceNumber=5&batchSize=25", gateway.LastPath);
                Assert.Equal("Q1", questions.Entities.Single().Code);
                Assert.Equal("S1", questions.Entities.Single().Survey);

                // The Gateway answers 200 with no body, and Upload reports that as true.
                var uploaded = service.Upload(new { ResponseId = 3, SurveyId = 9 }).GetAwaiter().GetResult();

                Assert.True(uploaded);
                Assert.Equal("PUT", gateway.LastMethod);
                Assert.Equal("/survey", gateway.LastPath);
                // The anonymous object is sent as JSON, so its SurveyId of 9 can be read back from
                // the raw body.
                Assert.Equal(9, (int)Newtonsoft.Json.Linq.JObject.Parse(System.Text.Encoding.UTF8.GetString(gateway.LastBody))["SurveyId"]);
            }
        }
    }
}
