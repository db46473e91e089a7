/*
 * Holds one translated description of a service hierarchy entry for one language, in the same
 * shape as the other localization entities.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceHierarchyLocalization : DataEntityBase<IServiceHierarchyLocalization>, IServiceHierarchyLocalization
    {

        #region Properties Implementation
        /// <summary>
        /// The reference runs from the translation to its entry only; nothing here blocks two rows
        /// for the same language.
        /// </summary>
        public virtual IServiceHierarchy ServiceHierarchy { get; set; }

        public virtual ILanguage Language { get; set; }


        public virtual String Description { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceHierarchyLocalization() { }
        #endregion
    }
}
