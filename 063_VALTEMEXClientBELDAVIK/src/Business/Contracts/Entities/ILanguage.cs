/*
 * Contract for a validatable language entity carrying both two-letter and three-letter codes and a
 * description.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface ILanguage : IEntity<ILanguage>, IValidate
    {
        string TwoLetterLanguageCode { get; set; }

        string ThreeLetterLanguageCode { get; set; }

        string Description { get; set; }
    }
}
