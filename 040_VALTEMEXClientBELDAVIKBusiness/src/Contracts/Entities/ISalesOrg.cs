/*
 * Declares a validatable sales organization made only of strings: code, name, common name, service
 * provider and its business group, address, CsaDoc and CoverPageDoc. IDevice and
 * ILegalVerificationAction refer to it.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Core;
    using VALTEMEX.Business.Core;

    /// <summary>
    /// Sales org interface.
    /// </summary>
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
