/*
 * Exercises the certificate metadata reader from a container set up by
 * RegisterCertificatesMetadata. It reads the header fields and the model version from an XML file
 * and a JSON file, and reads the version from a stream once the format is detected. It also checks
 * how PropertyBag reads XML, and that an xlsx data file maps to Xlsx and yields no version.
 * TestFolder and TestData supply the files and their contents.
 */
using System;
using Castle.Windsor;
using PRIRONOR.Certificates.Metadata;
using PRIRONOR.Certificates.Metadata.Windsor;
using Xunit;

namespace Printouts.Tests
{
    /// <summary>
    /// Job "Certificate metadata" (064, through its installer 065): model version and header from an
    /// XML and a JSON metadata file.
    /// </summary>
    public class CertificateMetadataTests
    {
        [Fact]
        public void Model_version_and_header_are_read_from_xml_and_json()
        {
            using (var folder = new TestFolder())
            using (var container = new WindsorContainer().RegisterCertificatesMetadata())
            {
                var reader = container.Resolve<ICertificateMetadataReader>();
                var xmlPath = folder.Write("data.xml", TestData.XmlCertificate("1.2.0"));
                var jsonPath = folder.Write("data.json", TestData.JsonCertificate("2.0.1"));

                // The XML file is read with true and the JSON file with false as the second
                // argument.
                var xml = reader.ReadCertificateMetadata(xmlPath, true);
                Assert.Equal("1.2.0", xml.ModelVersion);
                Assert.Equal("CERT-1", xml.Header.CertificateId);
                Assert.Equal("T-17", xml.Header.Technician.Id);
                Assert.Equal(CertificateLanguage.DEU, xml.Header.DocumentLanguage);
                Assert.Equal(new DateTime(2026, 1, 2), xml.Header.GeneratedDate);
                Assert.Equal(new Version(5, 2, 1), xml.Header.Versions.Dsm);
                Assert.Equal("Lab One", Assert.Single(xml.Customer.Names));

                var json = reader.ReadCertificateMetadata(jsonPath, false);
                Assert.Equal("2.0.1", json.ModelVersion);
                Assert.Equal("CERT-2", json.Header.CertificateId);
                Assert.Equal(CertificateLanguage.FRA, json.Header.DocumentLanguage);
                Assert.Equal("C-10", json.Customer.Id);

                // TryReadModelVersion sees only a stream, so the format has to be passed in; here
                // it is detected from the file name.
                using (var stream = System.IO.File.OpenRead(jsonPath))
                    Assert.Equal("2.0.1", reader.TryReadModelVersion(stream, reader.GetCertificateDataFormat(jsonPath)));
            }
        }

        [Fact]
        public void A_property_bag_ending_in_an_empty_entry_stops_at_its_own_end_tag()
        {
            // The bag's last entry is an empty element, <b/>. Reading must consume </Bag> and
            // leave the reader on the next sibling, Next, without reading into it.
            var xml = System.Xml.XmlReader.Create(new System.IO.StringReader("<R><Bag><a>1</a><b/></Bag><Next>z</Next></R>"));
            xml.ReadToDescendant("Bag");
            var bag = new PropertyBag();

            bag.ReadXml(xml);

            // Only 'a' becomes a key, and the empty entry <b/> adds none.
            Assert.Equal(new[] { "a" }, bag.Keys);
            Assert.Equal("Next", xml.Name);
        }

        [Fact]
        public void An_xlsx_data_file_has_no_model_version()
        {
            // .xlsx maps to Xlsx, and the model version look-up that the definition info provider
            // runs for any queue file gives none instead of failing.
            using (var container = new WindsorContainer().RegisterCertificatesMetadata())
            using (var stream = new System.IO.MemoryStream(new byte[] { 1, 2, 3 }))
            {
                var reader = container.Resolve<ICertificateMetadataReader>();
                // Format detection ignores case, so 'report.XLSX' maps to Xlsx.
                Assert.Equal(CertificateDataFormat.Xlsx, reader.GetCertificateDataFormat("report.XLSX"));
                // Three arbitrary bytes are enough, because Xlsx gives null here instead of an
                // exception.
                Assert.Null(reader.TryReadModelVersion(stream, CertificateDataFormat.Xlsx));
            }
        }
    }
}
