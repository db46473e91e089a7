/*
 * Sales organization record holding its code, names, service provider, business group, address and
 * two document strings, all plain strings; Validate accepts every instance, whichever of them are
 * null.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class SalesOrg : EntityBase<ISalesOrg>, ISalesOrg
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string ServiceProvider { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string CsaDoc { get; set; }
        public string CoverPageDoc { get; set; }
        public string SalesOrgCommonName { get; set; }
        public string ServiceProviderBusinessGroup { get; set; }
        public string Address { get; set; }
    }
}
