/*
 * Stores one key and value string pair that belongs to a service document type; nothing here keeps
 * keys unique within a type.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceDocumentData : DataEntityBase<IServiceDocumentData>, IServiceDocumentData
    {
        #region Implementation of IServiceDocumentData

        public virtual IServiceDocumentType ServiceDocumentType
        {
            get;
            set;
        }

        public virtual string Key
        {
            get;
            set;
        }

        public virtual string Value
        {
            get;
            set;
        }

        #endregion
    }
}
