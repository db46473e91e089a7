/*
 * Holds one translated description of a service sub-type for one language, in the same shape as
 * the other localization entities.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceSubTypeLocalization : DataEntityBase<IServiceSubTypeLocalization>, IServiceSubTypeLocalization
    {
        #region Properties Implementation
        /// <summary>
        /// Nothing here stops two rows with the same language for one sub-type.
        /// </summary>
        public virtual ILanguage Language { get; set; }


        public virtual String Description { get; set; }


        public virtual IServiceSubType ServiceSubType { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceSubTypeLocalization() { }
        #endregion
    }
}
