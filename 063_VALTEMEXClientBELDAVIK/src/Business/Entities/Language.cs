/*
 * Language record with two- and three-letter codes plus a description; nothing ties the two codes
 * together, and Validate accepts any combination, including empty ones.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class Language : EntityBase<ILanguage>, ILanguage
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string TwoLetterLanguageCode { get; set; }
        public string ThreeLetterLanguageCode { get; set; }
        public string Description { get; set; }
    }
}
