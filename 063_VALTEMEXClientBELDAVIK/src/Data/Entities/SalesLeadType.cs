/*
 * Lookup entity for a sales lead type, holding a code, a description and a Custom flag.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SalesLeadType : DataEntityBase<ISalesLeadType>, ISalesLeadType
    {
        #region Properties Implementation

        public virtual string Code { get; set; }


        public virtual string Description { get; set; }

        /// <summary>
        /// Reads false until set; nothing here derives it from the code or the description.
        /// </summary>
        public virtual Boolean Custom { get; set; }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public SalesLeadType() { }
    }
}
