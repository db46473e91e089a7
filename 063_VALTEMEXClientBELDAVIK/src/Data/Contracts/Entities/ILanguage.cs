/*
 * Declares a language entity with two- and three-letter codes and a description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ILanguage : IEntity, IEntity<ILanguage>
    {
        string TwoLetterLanguageCode { get; set; }
        string ThreeLetterLanguageCode { get; set; }
        string Description { get; set; }
    }
}
