/*
 * Cacheable option belonging to a legal verification action, with a name, description, data type
 * string, Required flag and an optional int DefaultValueParameter. Key returns Name alone, so
 * options of different actions with equal names produce the same Key. Validate always returns
 * valid.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class LegalVerificationActionOption : EntityBase<ILegalVerificationActionOption>, ILegalVerificationActionOption, ICacheable
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public ILegalVerificationAction LegalVerificationAction { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string DataType { get; set; }

        public bool Required { get; set; }

        public int? DefaultValueParameter { get; set; }

        public string Key
        {
            get { return Name; }
        }
    }
}
