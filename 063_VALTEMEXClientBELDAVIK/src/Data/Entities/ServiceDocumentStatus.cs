/*
 * Lookup entity holding only a status name; ServiceDocumentQueue.Status refers to it.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceDocumentStatus : DataEntityBase<IServiceDocumentStatus>, IServiceDocumentStatus
    {
        #region Properties Implementation
        /// <summary>
        /// No fixed set of names is defined here.
        /// </summary>
        public virtual string Name { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceDocumentStatus() { }
        #endregion
    }
}
