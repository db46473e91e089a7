/*
 * Associates one serial number string with a spare part. Nothing here stops several rows from
 * naming the same part or the same serial number.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SparePartSerialNumber : DataEntityBase<ISparePartSerialNumber>, ISparePartSerialNumber
    {
        #region Constructors

        public SparePartSerialNumber()
            : base()
        {
        }

        #endregion

        #region  Properties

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
