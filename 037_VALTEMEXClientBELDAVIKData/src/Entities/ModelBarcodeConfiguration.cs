/*
 * Per-model barcode setup: a name, the owning model and the barcode instrument type, with no
 * numeric settings.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ModelBarcodeConfiguration : DataEntityBase<IModelBarcodeConfiguration>, IModelBarcodeConfiguration
    {
        #region Properties

        public virtual string Name { get; set; }

        /// <summary>
        /// Reference to the model this configuration belongs to.
        /// </summary>
        public virtual IModel Model
        {
            get;
            set;
        }

        public virtual IBarcodeInstrumentType BarcodeInstrumentType { get; set; }

        #endregion

        #region Hide Not implemented properties or parts of the Complex Property (not possible to hide it with Fluent NHibernate)

        public virtual bool DataHasChanged { get; set; }
        #endregion
    }
}
