/*
 * Localization entity for shipping methods, relying on the generic base for all its members.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ShippingMethodLocalization : EntityLocalizationBase<IShippingMethod>
    {
        #region Constructors

        public ShippingMethodLocalization()
        {
        }

        #endregion
    }
}
