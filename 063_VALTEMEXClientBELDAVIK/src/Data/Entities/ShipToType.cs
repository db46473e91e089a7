/*
 * Stores a ship-to type as a code with a description; SparePartsOrder.ShipPartsTo refers to it.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ShipToType : DataEntityBase<IShipToType>, IShipToType
    {
        #region Implementation of IShipToType

        public virtual string Code
        {
            get;
            set;
        }

        public virtual string Description
        {
            get;
            set;
        }

        #endregion
    }
}
