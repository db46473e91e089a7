/*
 * Describes a sales organization: its service provider, code, name, common name, business group
 * and address, plus CsaDoc and CoverPageDoc strings. Validate accepts every instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class SalesOrg : EntityBase<ISalesOrg>, ISalesOrg
    {
        public string ServiceProvider { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string CsaDoc { get; set; }
        public string CoverPageDoc { get; set; }
        public string SalesOrgCommonName { get; set; }
        public string ServiceProviderBusinessGroup { get; set; }
        public string Address { get; set; }
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
