using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a StateProvince
    /// </summary>
    [ContractClass(typeof(StateProvinceContracts))]
    public interface IStateProvince : IEntity<IStateProvince>
    {
        /// <summary>
        /// Gets or sets country
        /// </summary>
        ICountry Country { get; set; }

        /// <summary>
        /// Gets or sets the code
        /// </summary>
        string Code { get; set; }

        /// <summary>
		/// Gets or sets the description.
		/// </summary>
		string Description { get; set; }

        /// <summary>
        /// Description in the user's language, kept next to the default Description.
        /// </summary>
        string LocalizedDescription { get; set; }
    }
}
