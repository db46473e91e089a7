using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a spare part description localization
    /// </summary>
    [ContractClass(typeof(SparePartLocalizationContracts))]
    public interface ISparePartLocalization : IEntity<ISparePartLocalization>, IValidate
    {
        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        ILanguage Language { get; set; }

        /// <summary>
        /// Gets or sets the localized description.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the spare part.
        /// </summary>
        ISparePart SparePart { get; set; }
    }
}
