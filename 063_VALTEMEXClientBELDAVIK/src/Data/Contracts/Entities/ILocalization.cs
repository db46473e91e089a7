/*
 * Shared shape for localization entities: a description in one language.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ILocalization
    {
        string Description { get; set; }
        ILanguage Language { get; set; }
    }
}
