/*
 * Lookup entity for a service document type, with a system name and a display name.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceDocumentType : DataEntityBase<IServiceDocumentType>, IServiceDocumentType
    {
        #region Properties Implementation
        /// <summary>
        /// Two separate strings; nothing here relates them or requires either one to be non-null.
        /// </summary>
        public virtual string SystemName { get; set; }


        public virtual string DisplayName { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceDocumentType() { }
        #endregion
    }
}
