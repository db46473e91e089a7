/*
 * Checks that ODataCommand maps a Product to an OData entity and back through its attributes:
 * ODataProperty renames Number to ID, ODataIgnore keeps Internal from being sent or read, and
 * ODataChildrenMappping fills Parts from the inline Parts feed. It runs against a local
 * TestODataService seeded with one product, posts a second and reads both back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ODataIntegration;
using Xunit;

namespace Sap.Tests
{
    [ODataEntityType("Products")]
    public class Product : BaseODataEntity
    {
        [ODataProperty("ID")]
        public int Number { get; set; }

        public string Name { get; set; }

        public decimal? Price { get; set; }

        [ODataIgnore]
        public string Internal { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new Product never has null Parts.
        /// </summary>
        [ODataChildrenMappping("Parts")]
        public List<Part> Parts { get; set; } = new List<Part>();
    }

    /// <summary>
    /// Carries no attributes, so its properties bind by name to PartID and Title of the inline
    /// entries.
    /// </summary>
    public class Part
    {
        public int PartID { get; set; }

        public string Title { get; set; }
    }

    public class ODataCommandTests
    {
        [Fact]
        public async Task MapsEntityToODataAndBackThroughItsAttributes()
        {
            MonoLogging.FileSystemOnly();
            using (var service = new TestODataService())
            using (var connection = new ODataConnection(new Uri(service.BaseUri)))
            {
                // Seeded straight into the service store, bypassing OData, in the shapes Entry
                // expects: Price as a decimal and Parts as id/title pairs.
                service.Products[1] = new Dictionary<string, object>
                {
                    { "Name", "Bolt" }, { "Price", 1.25m }, { "Internal", "server" },
                    { "Parts", new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(10, "Head"), new KeyValuePair<int, string>(11, "Thread") } }
                };
                await connection.OpenConnection();
                var command = new ODataCommand<Product>(connection);

                var product = new Product { Number = 7, Name = "Gear", Price = 12.5m, Internal = "client only" };
                var odata = command.CreateEntity(product);
                Assert.Equal(7, odata.Properties["ID"].Value);
                // The ignored property is present in the entity but null, so it reaches the
                // service as null.
                Assert.Null(odata.Properties["Internal"].Value);
                await command.SendDataToSMP(product, odata);
                Assert.Equal("Gear", service.Products[7]["Name"]);
                Assert.Null(service.Products[7]["Internal"]);

                // Ordered by Number so the check does not depend on feed order; expects the seeded
                // 1 and the posted 7.
                var read = (await command.GetEntities()).OrderBy(p => p.Number).ToList();
                Assert.Equal(new[] { 1, 7 }, read.Select(p => p.Number).ToArray());
                Assert.Equal(1.25m, read[0].Price);
                // Internal was seeded as server but reads back null, since the property is ignored
                // in this direction too.
                Assert.Null(read[0].Internal);
                Assert.Equal(new[] { "Head", "Thread" }, read[0].Parts.Select(p => p.Title).ToArray());
                // The second inline part keeps its key 11 as PartID.
                Assert.Equal(11, read[0].Parts[1].PartID);
            }
        }
    }
}
