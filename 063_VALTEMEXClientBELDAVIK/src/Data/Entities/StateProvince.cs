/*
 * Lookup entity for a state or province, with a code, a description and its country.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class StateProvince : DataEntityBase<IStateProvince>, IStateProvince
    {
        #region Properties Implementation

        public virtual String Code { get; set; }

        public virtual String Description { get; set; }

        /// <summary>
        /// A reference to the country, while ProposedCustomerChange keeps state and country as
        /// plain strings.
        /// </summary>
        public virtual ICountry Country { get; set; }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public StateProvince() { }
    }
}
