/*
 * Lookup entity for a service bundle, holding a code and a default description.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceBundle : DataEntityBase<IServiceBundle>, IServiceBundle
    {

        #region Properties Implementation
        public virtual String Code { get; set; }


        /// <summary>
        /// Translated texts are kept apart in ServiceBundleLocalization, which points back to this
        /// entity.
        /// </summary>
        public virtual String Description { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceBundle() { }
        #endregion
    }
}
