/*
 * Holds one translated description of a service sub-status for one language, in the same shape as
 * the other localization entities.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceSubStatusLocalization : DataEntityBase<IServiceSubStatusLocalization>, IServiceSubStatusLocalization
    {
        #region Properties Implementation
        /// <summary>
        /// The sub-status keeps no list back to its translations, and nothing here blocks duplicate
        /// languages.
        /// </summary>
        public virtual IServiceSubStatus ServiceSubStatus { get; set; }


        public virtual ILanguage Language { get; set; }


        public virtual String Description { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceSubStatusLocalization() { }
        #endregion
    }
}
