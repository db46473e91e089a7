/*
 * Cacheable legal verification action tied to a sales organisation. Its Key is Name alone, so two
 * actions with the same name in different sales orgs share a Key. Validate always succeeds.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class LegalVerificationAction : EntityBase<ILegalVerificationAction>, ILegalVerificationAction, ICacheable
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Key
        {
            get { return Name; }
        }

        public ISalesOrg SalesOrg { get; set; }
    }
}
