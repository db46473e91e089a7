/*
 * Stores one serial number for a spare part; several of these can point at the same part, and
 * nothing here keeps them unique.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SparePartSerialNumber : DataEntityBase<ISparePartSerialNumber>, ISparePartSerialNumber
    {
        #region Implementation of ISparePartSerialNumber

        public virtual string SerialNumber
        {
            get;
            set;
        }

        public virtual ISparePart SparePart
        {
            get;
            set;
        }

        #endregion
    }
}
