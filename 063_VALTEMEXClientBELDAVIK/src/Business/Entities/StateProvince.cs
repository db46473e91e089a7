/*
 * Holds a state or province with its country, code and description. It also has a localized
 * description that falls back to the plain description until one is set.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Diagnostics.CodeAnalysis;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [ExcludeFromCodeCoverage]
    public class StateProvince : VALTEMEX.Business.Core.EntityBase<IStateProvince>, IStateProvince
    {
        #region Properties
        public ICountry Country { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }

        private string _localizedDescription;
        /// <summary>
        /// If the LocalizedDescription has not been set, then get the Description
        /// </summary>
        public string LocalizedDescription
        {
            get
            {
                // Only null triggers the fallback. An empty localized string is returned as is,
                // and setting the value back to null restores the Description fallback.
                return _localizedDescription ?? Description;
            }
            set
            {
                _localizedDescription = value;
            }
        }
        #endregion
    }
}
