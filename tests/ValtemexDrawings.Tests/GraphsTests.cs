/*
 * Builds a report XML that holds one eccentricity test entry and serialized GraphData whose
 * readings carry the same test id. It then runs BuildDataSetFromXML and checks that each as-found
 * and as-left graph column of the EccentricityTest table holds a base64 PNG.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.Reporting.Core.CrystalReports;
using VALTEMEX.WPF.Core.DataModels;
using Xunit;

namespace ValtemexDrawings.Tests
{
    public class GraphsTests
    {
        /// <summary>
        /// The same id goes into the EccentricityTests entry and every reading, which ties the
        /// readings to that entry.
        /// </summary>
        private static readonly Guid EccentricityTestId = Guid.NewGuid();

        /// <summary>
        /// A measurement XML with eccentricity readings and the report section that receives the
        /// graphs comes out of BuildDataSetFromXML with a PNG in every graph field of that section.
        /// (The chart-based graphs, drawn with System.Windows.Forms.DataVisualization, do not run on
        /// Mono: its chart library lacks CustomLabelsCollection.)
        /// </summary>
        [Fact]
        public void BuildDataSetFromXml_DrawsAPngForEachEccentricityGraph()
        {
            // The serialized GraphData element sits beside EccentricityTests under the Report
            // root.
            var report = new XElement("Report",
                new XElement("EccentricityTests", new XElement("EccentricityTest", new XElement("TestId", EccentricityTestId))),
                Serialize(CreateGraphData()));

            // The second argument is passed as null.
            DataSet dataSet = CrystalReportBaseUtility.BuildDataSetFromXML(report.ToString(), null);

            var table = dataSet.Tables["EccentricityTest"];
            AssertPng(table, "AsFoundGraph");
            AssertPng(table, "AsFoundGraphWithTolerance");
            AssertPng(table, "AsLeftGraph");
            AssertPng(table, "AsLeftGraphWithTolerance");
        }

        private static void AssertPng(DataTable table, string column)
        {
            Assert.NotNull(table);
            Assert.True(table.Columns.Contains(column), $"{table.TableName} has no {column}");
            // Each graph cell is expected to hold base64 text; only the first row is read.
            var bytes = Convert.FromBase64String((string)table.Rows[0][column]);
            // A PNG starts with an 8-byte signature, so anything no longer than that holds no
            // image.
            Assert.True(bytes.Length > 8, $"{column} is empty");
            // Compares the first four signature bytes: 0x89 followed by "PNG".
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, bytes.Take(4).ToArray());
        }

        private static XElement Serialize(GraphData data)
        {
            var serializer = new XmlSerializer(typeof(GraphData));
            // Serializing to a string and parsing it back gives the same XML the report would
            // carry as an element.
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, data);
                return XElement.Parse(writer.ToString());
            }
        }

        private static GraphData CreateGraphData()
        {
            var eccentricity = new EccentricityGraphData { CertificateType = CertificateType.Acc, PlatterShape = PlatterShape.Round, FrontOfLoadReceptor = FrontOfLoadReceptor.Bottom };
            foreach (var option in new[] { "AsFound", "AsLeft" })
            {
                // Two options times five positions gives ten readings.
                for (var position = 1; position <= 5; position++)
                {
                    eccentricity.EccentricityData.Add(new EccentricityTestData(EccentricityTestId, option, new TranslatableItem(option), position, 3, 1, false));
                }
            }

            return new GraphData { EccentricityGraphData = eccentricity };
        }
    }
}
