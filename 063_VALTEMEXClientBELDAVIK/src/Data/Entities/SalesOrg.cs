/*
 * Holds a sales organization's identity and document settings as plain strings: provider, code,
 * names, business group, address and two document fields.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SalesOrg : DataEntityBase<ISalesOrg>, ISalesOrg
    {
        #region Properties Implementation
        public virtual String ServiceProvider { get; set; }


        public virtual String Code { get; set; }


        public virtual String Name { get; set; }


        /// <summary>
        /// CsaDoc and CoverPageDoc are unchecked strings, so any path or name is stored as given.
        /// </summary>
        public virtual String CsaDoc { get; set; }


        public virtual String CoverPageDoc { get; set; }


        public virtual String SalesOrgCommonName { get; set; }


        public virtual String ServiceProviderBusinessGroup { get; set; }


        public virtual String Address { get; set; }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public SalesOrg() { }
    }
}
