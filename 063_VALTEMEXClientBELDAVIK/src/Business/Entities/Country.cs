/*
 * Holds a country's code and descriptions, with a localized description that falls back to the
 * plain description when it is not set.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class Country : EntityBase<ICountry>, ICountry
    {
        private string _localizedDescription;

        public string Code { get; set; }

        public string Description { get; set; }

        public string LocalizedDescription
        {
            // Only null triggers the fallback; an empty string assigned to LocalizedDescription is
            // returned as is and hides Description.
            get { return _localizedDescription ?? Description; }
            set { _localizedDescription = value; }
        }
    }
}
