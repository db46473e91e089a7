/*
 * Contract for a validatable sales organisation: its code, name, common name and address, its
 * service provider and business group, and the CsaDoc and CoverPageDoc strings.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface ISalesOrg : IEntity<ISalesOrg>, IValidate
    {
        string ServiceProvider { get; set; }
        string Code { get; set; }
        string Name { get; set; }
        string CsaDoc { get; set; }
        string CoverPageDoc { get; set; }
        string SalesOrgCommonName { get; set; }
        string ServiceProviderBusinessGroup { get; set; }
        string Address { get; set; }
    }
}
