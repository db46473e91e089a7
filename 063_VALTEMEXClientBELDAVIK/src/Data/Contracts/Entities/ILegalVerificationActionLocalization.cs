/*
 * Attaches ILocalization's description and language to one legal verification action.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ILegalVerificationActionLocalization : IEntity, IEntity<ILegalVerificationActionLocalization>, ILocalization
    {
        ILegalVerificationAction LegalVerificationAction { get; set; }
    }
}
