/*
 * Builds the XML and JSON text that tests write as printout manifests and certificate data files.
 * The manifest builders differ by schema namespace (V1, V2, V3) and by the elements they emit: V1
 * has no ContractVersion, V3 fixes ContractVersion at 4.1.0 and adds StorageType Json, and only V2
 * lets the caller vary the contract version and drop the entry assembly. Arguments are inserted
 * into the markup as they are, with no escaping, so callers pass plain values.
 */
namespace Printouts.Tests
{
    internal static class TestData
    {
        /// <summary>
        /// Namespace bound to the c prefix in XmlCertificate, where the report's modelVersion
        /// attribute is placed.
        /// </summary>
        public const string CertificateNamespace = "http://www.mt.com/em/certificate";

        /// <summary>
        /// entryAssembly defaults to the test package DLL; passing null leaves the
        /// EntryAssemblyName element out entirely. Languages are fixed at ENU and DEU.
        /// </summary>
        public static string V2Manifest(string name, string code, string contractVersion, string modelVersion, string printoutVersion, string entryAssembly = "Printouts.TestPackage.dll") =>
            "<Manifest xmlns=\"http://mt.com/em/CertificatePrintoutManifest/V2\">" +
            $"<Name>{name}</Name><CertificateTypes><Type code=\"{code}\" languages=\"ENU DEU\" /></CertificateTypes>" +
            $"<ContractVersion>{contractVersion}</ContractVersion><ModelVersion>{modelVersion}</ModelVersion>" +
            $"<PrintoutVersion>{printoutVersion}</PrintoutVersion>" +
            (entryAssembly == null ? string.Empty : $"<EntryAssemblyName>{entryAssembly}</EntryAssemblyName>") +
            "</Manifest>";

        /// <summary>
        /// Language FRA and entry assembly Printout.dll are fixed; only name, code and the two
        /// versions vary.
        /// </summary>
        public static string V3Manifest(string name, string code, string modelVersion, string printoutVersion) =>
            "<Manifest xmlns=\"http://mt.com/em/CertificatePrintoutManifest/V3\">" +
            $"<Name>{name}</Name><CertificateTypes><Type code=\"{code}\" languages=\"FRA\" /></CertificateTypes>" +
            $"<ContractVersion>4.1.0</ContractVersion><ModelVersion>{modelVersion}</ModelVersion>" +
            $"<PrintoutVersion>{printoutVersion}</PrintoutVersion><EntryAssemblyName>Printout.dll</EntryAssemblyName>" +
            "<StorageType>Json</StorageType></Manifest>";

        /// <summary>
        /// Written in the V1 namespace with language ITA and no ContractVersion element at all.
        /// </summary>
        public static string V1Manifest(string name, string code, string modelVersion, string printoutVersion) =>
            "<Manifest xmlns=\"http://mt.com/em/CertificatePrintoutManifest/V1\">" +
            $"<Name>{name}</Name><CertificateTypes><Type code=\"{code}\" languages=\"ITA\" /></CertificateTypes>" +
            $"<ModelVersion>{modelVersion}</ModelVersion><PrintoutVersion>{printoutVersion}</PrintoutVersion>" +
            "<EntryAssemblyName>Printout.dll</EntryAssemblyName></Manifest>";

        /// <summary>
        /// A legacy service document configuration: certificate "SR-" + report name.
        /// </summary>
        public static string LegacyManifest(string reportName, string reportVersion) =>
            "<ServiceDocumentConfiguration><ServiceDocumentDefinition>" +
            $"<ReportVersion>{reportVersion}</ReportVersion><ReportName>{reportName}</ReportName>" +
            "<ReportTemplate Version=\"1.0.0\">Reports\\Balance.rpt</ReportTemplate></ServiceDocumentDefinition>" +
            "<Translations><TranslationFile Language=\"ENU\">en.xml</TranslationFile><TranslationFile Language=\"PLK\">pl.xml</TranslationFile></Translations>" +
            "</ServiceDocumentConfiguration>";

        /// <summary>
        /// A certificate data (queue) file in XML, carrying its model version the way the readers look for it.
        /// </summary>
        public static string XmlCertificate(string modelVersion) =>
            $"<Certificate xmlns:c=\"{CertificateNamespace}\">" +
            "<Header><DateGenerated>2026-01-02</DateGenerated><TechnicianID>T-17</TechnicianID><TechnicianName>Ann Smith</TechnicianName>" +
            "<CertificateID>CERT-1</CertificateID><ServiceDocumentType>Calibration</ServiceDocumentType><ServiceTool>DSM</ServiceTool>" +
            "<DocumentLanguage>DEU</DocumentLanguage><DSMVersion>5.2.1</DSMVersion></Header>" +
            "<Customer><CustomerID>C-9</CustomerID><Name>Lab One</Name></Customer>" +
            $"<ReportXml><Report c:modelVersion=\"{modelVersion}\" /></ReportXml>" +
            "</Certificate>";

        /// <summary>
        /// JSON counterpart of XmlCertificate: the model version sits in ReportRoot.ModelVersion
        /// rather than in an attribute. The doubled braces in the interpolated part emit literal
        /// braces, so modelVersion 2.0 ends the text with "ReportRoot": { "ModelVersion": "2.0" }
        /// }.
        /// </summary>
        public static string JsonCertificate(string modelVersion) =>
            "{ \"Header\": { \"DateGenerated\": \"2026-01-02T03:04:05\", \"TechnicianID\": \"T-18\", \"CertificateID\": \"CERT-2\", " +
            "\"ServiceDocumentType\": \"Check\", \"DocumentLanguage\": \"fra\", \"DSMVersion\": \"5.2.1\" }, " +
            "\"Customer\": { \"CustomerID\": \"C-10\", \"Name\": \"Lab Two\" }, " +
            $"\"ReportRoot\": {{ \"ModelVersion\": \"{modelVersion}\" }} }}";
    }
}
