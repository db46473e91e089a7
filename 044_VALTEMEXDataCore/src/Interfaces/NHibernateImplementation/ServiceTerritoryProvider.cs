/*
 * Row shape for the ServiceTerritoryProviderList table-valued parameter, built by
 * StructuredExtensions.
 */
namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    public class ServiceTerritoryProvider
    {
        public string Territory { get; set; }
        public string ProviderNumber { get; set; }
        public int SequenceNumber { get; set; }
    }
}
