/*
 * Plain property bags that Newtonsoft.Json fills from the customer and external service-provider
 * sections of a JSON certificate. JsonMetadataModelMapper reads them: it copies city, postal code
 * and similar fields as they are, and collapses the numbered name and address properties into
 * lists without blank lines.
 */
namespace PRIRONOR.Certificates.Metadata.Readers.Json
{
    /// <summary>
    /// JSON customer section, bound by property name through Newtonsoft.Json.
    /// </summary>
    public class Customer
    {
        /// <summary>
        /// CustomerID is the only property here not marked nullable. The mapper still copies it
        /// into the customer Id as is, with no blank check.
        /// </summary>
        public string CustomerID { get; set; }
        public string? Name { get; set; }
        public string? Name2 { get; set; }
        public string? Name3 { get; set; }
        public string? Name4 { get; set; }
        public string? Address1 { get; set; }
        public string? Address2 { get; set; }
        public string? Address3 { get; set; }
        public string? Address4 { get; set; }
        public string? Address5 { get; set; }
        public string? City { get; set; }
        public string? StateProvince { get; set; }
        public string? PostalCode { get; set; }
        public string? Country { get; set; }
        public string? Email { get; set; }
    }

    /// <summary>
    /// JSON section of the outside company that did the service.
    /// </summary>
    public class ServicesProvidedBy
    {
        public string? Company { get; set; }
        public string? Address1 { get; set; }
        public string? Address2 { get; set; }
        public string? Address3 { get; set; }
        public string? Address4 { get; set; }
        public string? City { get; set; }
        public string? State { get; set; }
        public string? PostalCode { get; set; }
    }
}
