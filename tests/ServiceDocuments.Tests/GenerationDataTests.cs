/*
 * Runs one service document through the generation steps on disk. ReportsFileManager sets up the
 * document's storage folders, and a report PDF is exported into its storage location.
 * PrintoutDataFileWriter then writes the ServiceDocumentData as a data file, and
 * CopyFileToReadableStorage copies the PDF under a name built from the request fields. The
 * metadata reader is a Fake that reports XML as the data format. The asserts read the written XML
 * back and check the copy's file name.
 */
using System.IO;
using System.Xml;
using CrystalDecisions.CrystalReports.Engine;
using DSMServiceDocuments.Data;
using DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators;
using DSMServiceDocuments.DocumentGeneration.V2.Impl.ReportsFileManager;
using PRIRONOR.Certificates.Metadata;
using VALTEMEX.Reporting.Core.CrystalReports;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using Xunit;

namespace ServiceDocuments.Tests
{
    public class GenerationDataTests
    {
        [Fact]
        public void GeneratedDocumentGetsItsDataFileAndReadableCopy()
        {
            // Runs TestEnvironment's static setup, so the install-directory setting exists before
            // any folder path is computed.
            TestEnvironment.Ensure();
            var serviceDocument = new ServiceDocument { Name = "CALCERT" };
            var files = new ReportsFileManager(serviceDocument, new CopyFileToReadableStorageRequestValidator());
            // The folders must exist before the export, the data file writer and the copy write
            // into them.
            files.InitializeFolders();

            var data = new ServiceDocumentData(null, null);
            data.Header.CertificateID = "C-100";
            data.Customer.Name = "Acme Labs";
            var device = data.NewDevice();
            device.SerialNumber = "SN42";
            device.ModelName = "XS205";
            data.Devices.Add(device);

            // The report export itself goes through the Crystal stand-in.
            var pdfPath = Path.Combine(files.StorageLocationPath, "C-100.pdf");
            using (var report = new ReportDocument())
            {
                // This export produces the PDF that the copy step below uses as its source.
                CrystalReportBaseUtility.GenerateReportDocumentPDF(report, pdfPath);
            }

            // Only GetCertificateDataFormat is answered, with Xml; every other call on this fake
            // returns null or the default value.
            var metadataReader = Fake.Of<ICertificateMetadataReader>(call =>
                call.Method.Name == nameof(ICertificateMetadataReader.GetCertificateDataFormat) ? CertificateDataFormat.Xml : null);
            // CreateDataFile returns the path of the file it wrote, which is loaded below.
            string dataFile = new PrintoutDataFileWriter(metadataReader).CreateDataFile(new CreateDataFileRequest
            {
                DataDocument = data,
                Folder = files.DataFileStorageLocationPath,
                FilePath = "C-100-data.xml"
            });

            files.CopyFileToReadableStorage(new CopyFileToReadableStorageRequest
            {
                CertificateId = data.Header.CertificateID,
                DeviceSerialNo = device.SerialNumber,
                DeviceModelName = device.ModelName,
                CustomerName = data.Customer.Name,
                SourceFilePath = pdfPath
            });

            var written = new XmlDocument();
            written.Load(dataFile);
            // These paths show that the data file has a Certificate root with Header, Customer and
            // Device children.
            Assert.Equal("C-100", written.SelectSingleNode("/Certificate/Header/CertificateID")?.InnerText);
            Assert.Equal("Acme Labs", written.SelectSingleNode("/Certificate/Customer/Name")?.InnerText);
            Assert.Equal("SN42", written.SelectSingleNode("/Certificate/Device/SerialNumber")?.InnerText);
            // The expected name joins CertificateId "C-100", serial "SN42", model "XS205" and the
            // customer name (keeping its space) with underscores, plus the source's .pdf
            // extension.
            Assert.True(File.Exists(Path.Combine(files.ReadableStorageLocationPath, "C-100_SN42_XS205_Acme Labs.pdf")));
        }
    }
}
