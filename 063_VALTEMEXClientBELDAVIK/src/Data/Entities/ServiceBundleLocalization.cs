/*
 * Holds one translated description of a service bundle for one language. The bundle keeps no list
 * of these, so the link runs from this entity to the bundle only.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceBundleLocalization : DataEntityBase<IServiceBundleLocalization>, IServiceBundleLocalization
    {
        #region Properties Implementation
        /// <summary>
        /// Nothing here stops two entries from having the same language and bundle.
        /// </summary>
        public virtual ILanguage Language { get; set; }


        public virtual String Description { get; set; }


        public virtual IServiceBundle ServiceBundle { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceBundleLocalization() { }
        #endregion
    }
}
