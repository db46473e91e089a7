/*
 * Localized text for Month rows, built on the generic localization base with IMonth as the type
 * argument.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class MonthLocalization : EntityLocalizationBase<IMonth>
    {
        #region Constructors

        public MonthLocalization()
        {
        }

        #endregion
    }
}
