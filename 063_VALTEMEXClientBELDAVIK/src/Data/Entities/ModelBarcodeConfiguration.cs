/*
 * Links a model to a barcode instrument type under a name, with a change flag, matching
 * DeviceBarcodeConfiguration but for a model and without a server id.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ModelBarcodeConfiguration : DataEntityBase<IModelBarcodeConfiguration>, IModelBarcodeConfiguration
    {

        #region Implementation of IModelBarcodeConfiguration

        public virtual string Name
        {
            get;
            set;
        }

        public virtual IModel Model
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
        /// Plain flag that no code in this class sets.
        /// </summary>
        public virtual bool DataHasChanged
        {
            get;
            set;
        }

        #endregion
    }
}
