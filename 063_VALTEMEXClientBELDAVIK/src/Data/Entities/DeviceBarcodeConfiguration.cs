/*
 * Links a device to a barcode instrument type, with an optional server id and a change flag, and
 * no logic of its own.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class DeviceBarcodeConfiguration : DataEntityBase<IDeviceBarcodeConfiguration>, IDeviceBarcodeConfiguration
    {
        #region Implementation of IDeviceBarcodeConfiguration

        /// <summary>
        /// Nullable, so a configuration can be stored before it has a server id.
        /// </summary>
        public virtual long? ServerId
        {
            get;
            set;
        }

        public virtual IDevice Device
        {
            get;
            set;
        }

        public virtual IBarcodeInstrumentType BarcodeInstrumentType
        {
            get;
            set;
        }

        /// <summary>
        /// Plain flag; unlike CertificationCase.BusinessCopy, nothing in this class sets it, so
        /// callers must set it when they edit fields.
        /// </summary>
        public virtual bool DataHasChanged
        {
            get;
            set;
        }

        #endregion
    }
}
