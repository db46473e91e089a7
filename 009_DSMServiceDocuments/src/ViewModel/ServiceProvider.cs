using System;

namespace DSMServiceDocuments.ViewModel
{
    /// <summary>
    /// A service provider the wizard pages offer for selection: one per provider the signed-in user is
    /// linked to, with its name, its territory as Name, and the address printed on the report.
    /// </summary>
    public class ServiceProvider
    {
        public String ID { get; set; }
        public String ProviderName { get; set; }
        public String Name { get; set; }
        public String ReportAddressTitle { get; set; }
        public String ReportAddress1 { get; set; }
        public String ReportAddress2 { get; set; }
        public String ReportAddress3 { get; set; }
        public String ReportAddress4 { get; set; }
    }
}
