/*
 * Attaches ILocalization's description and language to one option of a legal verification action.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ILegalVerificationActionOptionLocalization : IEntity, IEntity<ILegalVerificationActionOptionLocalization>, ILocalization
    {
        ILegalVerificationActionOption LegalVerificationActionOption { get; set; }
    }
}
