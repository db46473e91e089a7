/*
 * Translated gender description for one language, built on the generic localization base with no
 * added members.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    public class GenderLocalization : EntityLocalizationBase<IGender>
    {
    }
}
