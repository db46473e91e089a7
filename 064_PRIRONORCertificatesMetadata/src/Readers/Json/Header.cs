/*
 * Data shapes that Newtonsoft.Json fills from a certificate's JSON sections: header, service
 * provider, accreditation, devices and the report block that carries ModelVersion. They hold no
 * logic. CertificateMetadataModel combines them, and the mapper passed to JsonMetadataHeaderReader
 * turns that model into domain types.
 */
namespace PRIRONOR.Certificates.Metadata.Readers.Json
{
    using System;
    
    public class Header
    {
        #region public properties

        /// <summary>
        /// Non-nullable, so a missing key leaves DateTime.MinValue, while an explicit JSON null
        /// makes deserialization throw.
        /// </summary>
        public DateTime DateGenerated { get; set; }

        /// <summary>
        /// Non-nullable string annotations like this one are not enforced by Newtonsoft.Json, so a
        /// missing key still leaves null.
        /// </summary>
        public string TechnicianID { get; set; }

        public string? TechnicianName { get; set; }

        public string CertificateID { get; set; }

        public string ServiceDocumentType { get; set; }

        public string? ServiceTool { get; set; }

        public string? DocumentLanguage { get; set; }

        public string DSMVersion { get; set; }

        public string? DocGenVersion { get; set; }

        public string? FormVersion { get; set; }

        #endregion
    }

    public class ServiceProvider
    {
        #region public properties

        public string ID { get; set; }

        public string? ReportAddressTitle { get; set; }

        public string? ReportAddress1 { get; set; }
        
        public string? ReportAddress2 { get; set; }

        public string? ReportAddress3 { get; set; }

        public string? ReportAddress4 { get; set; }

        #endregion
    }

    public class Accredidation
    {
        #region public properties

        public string? ISO9001 { get; set; }

        public string? ISO9001Year { get; set; }

        public string? ISO17025 { get; set; }

        #endregion
    }

    public class Device
    {
        #region public properties

        public string? SerialNumber { get; set; }

        public string? TerminalSerialNumber { get; set; }

        public string TerminalType { get; set; }

        public string? ModelType { get; set; }

        public string? Manufacturer { get; set; }

        public string ModelName { get; set; }

        public string? ConfigurationName { get; set; }

        public string? RangeType { get; set; }

        /// <summary>
        /// Nullable, so an absent key or JSON null leaves null, whereas text that cannot be
        /// converted to a decimal makes deserialization fail.
        /// </summary>
        public decimal? Capacity1 { get; set; }

        public decimal? Capacity2 { get; set; }

        public decimal? Capacity3 { get; set; }

        public decimal? Capacity4 { get; set; }

        public decimal? D1 { get; set; }

        public decimal? D2 { get; set; }

        public decimal? D3 { get; set; }

        public decimal? D4 { get; set; }

        public decimal? E1 { get; set; }

        public decimal? E2 { get; set; }

        public decimal? E3 { get; set; }

        public decimal? E4 { get; set; }

        public string? Class { get; set; }

        public string? UnitOfMeasure { get; set; }

        public string? AssetNumber { get; set; }

        public string? Description { get; set; }

        public string? Location { get; set; }

        #endregion

        #region public fields

        /// <summary>
        /// Starts empty and is filled in place during deserialization, so a device without this key
        /// keeps an empty dictionary rather than null.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> ServiceData { get; } = new System.Collections.Generic.Dictionary<string, string>();

        #endregion
    }

    public class ReportJson
    {
        #region public properties

        /// <summary>
        /// Nullable because the report block may omit it, and CertificateMetadataModel.ReportRoot
        /// is where this type is read.
        /// </summary>
        public string? ModelVersion { get; set; }

        #endregion
    }
}
