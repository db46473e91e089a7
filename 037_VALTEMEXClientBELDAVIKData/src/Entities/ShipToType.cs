/*
 * Lookup of ship-to destinations, a Code and a Description, referenced from
 * SparePartsOrder.ShipPartsTo.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ShipToType : DataEntityBase<IShipToType>, IShipToType
    {
        #region Constructors

        public ShipToType()
            : base()
        {
        }

        #endregion

        #region Properties

        public virtual string Code { get; set; }

        public virtual string Description { get; set; }

        #endregion
    }
}
