/*
 * Lookup entity holding only a name.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Status : DataEntityBase<IStatus>, IStatus
    {
        #region Properties Implementation
        /// <summary>
        /// Null until set; nothing here fixes the allowed names.
        /// </summary>
        public virtual string Name { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Status() { }
        #endregion
    }
}
