/*
 * Tests the online OData store against a local test service, and tests private parts of its batch
 * handling and payload cache through reflection. The first test runs a full round trip: open, read
 * metadata and a feed, then create, patch and delete an entry. After each step it checks the
 * service's stored products and logged requests. The batch tests call methods of the internal
 * ODataRequestBatch on an object made without its constructor, setting only the fields each method
 * reads. The cache test forces two entries to share a timestamp and checks that adding one more
 * still finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SAP.Data.OData;
using SAP.Data.OData.Metadata;
using SAP.Data.OData.Online.Store;
using SAP.Data.OData.Store;
using Xunit;

namespace Sap.Tests
{
    public class ODataStoreTests
    {
        [Fact]
        public async Task OpensReadsMetadataAndFeed_CreatesUpdatesAndDeletesAnEntry()
        {
            MonoLogging.FileSystemOnly();
            using (var service = new TestODataService())
            using (var store = new ODataStore(new Uri(service.BaseUri), new ODataStore.StoreOptions()))
            {
                // Seeds product 1 before the store opens, so the feed read returns exactly this
                // one entry; Internal is null and Parts is empty.
                service.Products[1] = new Dictionary<string, object> { { "Name", "Bolt" }, { "Price", 1.25m }, { "Internal", null }, { "Parts", new List<KeyValuePair<int, string>>() } };

                await store.OpenAsync();
                // Price must come back typed Decimal from the metadata for the 1.25m comparisons
                // below to hold.
                Assert.Equal(EdmType.Decimal, store.Metadata.GetMetaEntity("Product")["Price"].Type);

                var feed = (IODataEntitySet)((IODataResponseSingle)await store.ScheduleReadEntitySet("Products").Response).Payload;
                Assert.Equal(1, feed.Count);
                Assert.Equal("Bolt", feed[0].Properties["Name"].Value);
                Assert.Equal(1.25m, feed[0].Properties["Price"].Value);

                // PropertyCreationMode.All creates every property of the entity type, so ID, Name
                // and Price can be set by name.
                var created = store.AllocateProperties(new SAP.Data.OData.Online.ODataEntity("TEST_SRV.Product"), PropertyCreationMode.All);
                created.Properties["ID"].Value = 2;
                created.Properties["Name"].Value = "Nut";
                created.Properties["Price"].Value = 0.5m;
                var createResponse = (IODataResponseSingle)await store.ScheduleCreateEntity(created, "Products").Response;
                Assert.Equal("Nut", service.Products[2]["Name"]);
                Assert.Equal(0.5m, service.Products[2]["Price"]);
                var serverEntity = (IODataEntity)createResponse.Payload;
                // The entity returned by the server carries its edit path, which the patch and
                // delete below address.
                Assert.Equal("Products(2)", serverEntity.EditResourcePath);

                serverEntity.Properties["Name"].Value = "Nut M8";
                await store.SchedulePatchEntity(serverEntity).Response;
                Assert.Equal("Nut M8", service.Products[2]["Name"]);

                await store.ScheduleDeleteEntity(serverEntity).Response;
                Assert.False(service.Products.ContainsKey(2));
                // The service logs each request as method and path; both calls must target
                // Products(2).
                Assert.Contains("PATCH Products(2)", service.Requests);
                Assert.Contains("DELETE Products(2)", service.Requests);
            }
        }

        [Fact]
        public void BatchTextMovesEachContentIdAboveItsOwnRequestLine()
        {
            // Builds one change-set part: with moved false the Content-ID header follows the
            // request line, with moved true it sits among the part headers before the blank line.
            string Part(string requestLine, string contentId, bool moved) =>
                "--changeset_1\r\nContent-Type: application/http\r\nContent-Transfer-Encoding: binary\r\n" +
                (moved ? "Content-ID: " + contentId + "\r\n\r\n" + requestLine + "\r\n" : "\r\n" + requestLine + "\r\nContent-ID: " + contentId + "\r\n") +
                "Host: h\r\n\r\n{}\r\n";
            // The constructor is skipped, so no store or request is needed to call the private
            // method on it.
            var batch = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(ODataStore).Assembly.GetType("SAP.Data.OData.Online.Store.ODataRequestBatch"));
            var translocate = batch.GetType().GetMethod("TranslocateContentId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            string Translocate(string text) => (string)translocate.Invoke(batch, new object[] { new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(text)) });

            string written = Part("POST Products HTTP/1.1", "1", false) + Part("PUT Products(2) HTTP/1.1", "2", false) + Part("DELETE Products(3) HTTP/1.1", "3", false) + "--changeset_1--\r\n";
            string expected = Part("POST Products HTTP/1.1", "1", true) + Part("PUT Products(2) HTTP/1.1", "2", true) + Part("DELETE Products(3) HTTP/1.1", "3", true) + "--changeset_1--\r\n";
            // Three parts with different methods each get their own Content-ID moved, in order.
            Assert.Equal(expected, Translocate(written));

            // Eleven creates of the same set: the tenth and later keep apart from the first ones.
            var ids = Enumerable.Range(1, 11).Select(i => i.ToString()).ToList();
            // Ids 1 to 11, where 1 is a prefix of 10 and 11; each part must still get back exactly
            // its own id.
            Assert.Equal(string.Concat(ids.Select(id => Part("POST Products HTTP/1.1", id, true))), Translocate(string.Concat(ids.Select(id => Part("POST Products HTTP/1.1", id, false)))));
        }

        [Fact]
        public async Task BatchReplyKeepsEachItemAtItsRequestPosition()
        {
            var batchType = typeof(ODataStore).Assembly.GetType("SAP.Data.OData.Online.Store.ODataRequestBatch");
            // Again made without its constructor; only the request info holding the batch
            // parameters is set below.
            var batch = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(batchType);
            var changeSet = new ODataRequestChangeSet();
            changeSet.Add(new ODataRequestParametersSingle("Products(2)", RequestMode.Delete));
            var parameters = new ODataRequestParametersBatch();
            parameters.Add(new ODataRequestParametersSingle("Products(1)", RequestMode.Require));
            parameters.Add(changeSet);
            parameters.Add(new ODataRequestParametersSingle("Products(3)", RequestMode.Require));
            // ODataRequestInfo is a private type nested in the batch's base class; its Payload
            // gets the three-item batch, matching the three reply items.
            var requestInfo = Activator.CreateInstance(batchType.BaseType.GetNestedType("ODataRequestInfo", System.Reflection.BindingFlags.NonPublic));
            requestInfo.GetType().GetProperty("Payload").SetValue(requestInfo, parameters);
            batchType.BaseType.GetField("requestInfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(batch, requestInfo);

            // A not-modified read, a change set the server failed as a whole, and one more read.
            var notModified = new ODataResponseSingle(null, SAP.Data.OData.Online.ODataType.Void);
            // One error item answers the whole change set and stands second, like the change set
            // in the request.
            var changeSetFailed = new ODataResponseSingle(new ODataError("400", "bad change set"), SAP.Data.OData.Online.ODataType.Error);
            var last = new ODataResponseSingle(null, SAP.Data.OData.Online.ODataType.Void);
            var reply = new ODataResponseBatch(new List<IODataResponseBatchItem> { notModified, changeSetFailed, last });
            var saveToCache = batchType.GetMethod("SaveToCache", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // SaveToCache is called with null as its second argument; the reply items must come
            // back unchanged and in request order.
            var result = (IODataResponseBatch)await (Task<IODataResponse>)saveToCache.Invoke(batch, new object[] { reply, null });

            Assert.Equal(new IODataResponseBatchItem[] { notModified, changeSetFailed, last }, result.Responses);
        }

        [Fact]
        public async Task PayloadCacheWithNoCleanUpPercentEvictsTheOldestEntriesSharingATimestamp()
        {
            var cacheType = typeof(ODataStore).Assembly.GetType("SAP.Data.OData.Online.ODataPayloadCache");
            // Invoked by reflection because the cache type is internal; after awaiting it as a
            // plain Task, the cache is read from the task's Result property.
            var create = (Task)cacheType.GetMethod("CreateCacheAsync").Invoke(null, new object[] { "sap.tests.cache." + Guid.NewGuid().ToString("N"), null, 0u, null, 1u });
            await create;
            MonoLogging.FileSystemOnly();
            var cache = (IDisposable)create.GetType().GetProperty("Result").GetValue(create);
            // The private vault field lets the test rewrite the per-entry timestamp keys the cache
            // keeps, such as a_TimeStamp.
            var vault = (SAP.SecureStore.DataVault)cacheType.GetField("vault", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(cache);
            string id = (string)cacheType.GetProperty("Id").GetValue(cache);
            Task Add(string key) => (Task)cacheType.GetMethod("AddAsync").Invoke(cache, new object[] { new SAP.Data.OData.Online.ODataEntity("TEST_SRV.Product"), key });
            try
            {
                await Add("a");
                await Add("b");
                // a and b were written within the same clock tick; the cache holds no room for c.
                await vault.SetValueAsync("b_TimeStamp", await vault.GetValueAsync("a_TimeStamp"));
                // Runs the add on the thread pool and waits at most 10 seconds, so an eviction
                // that never ends fails the test instead of hanging it.
                var added = Task.Run(() => Add("c"));
                Assert.Same(added, await Task.WhenAny(added, Task.Delay(10000)));
                await added;

                // Exactly one of a and b was evicted to make room for c.
                Assert.Equal(1, new[] { "a", "b" }.Count(vault.IsKeyExisting));
                Assert.True(vault.IsKeyExisting("c"));
            }
            finally
            {
                cache.Dispose();
                // Deletes the vault by the cache's id even after a failed assertion, so later runs
                // do not find it.
                await SAP.SecureStore.DataVault.DeleteVaultAsync(id);
            }
        }
    }
}
