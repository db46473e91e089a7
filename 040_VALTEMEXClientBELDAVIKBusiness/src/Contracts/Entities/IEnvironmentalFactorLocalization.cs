namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Core;

    /// <summary>
    /// Per-language description of an environmental factor; expect one row per language and factor.
    /// </summary>
    public interface IEnvironmentalFactorLocalization : IEntity<IEnvironmentalFactorLocalization>
    {
        /// <summary>
        /// Gets or sets language.
        /// </summary>
        ILanguage Language
        {
            get; set;
        }

        /// <summary>
        /// Factor that this localized text describes.
        /// </summary>
        IEnvironmentalFactor EnvironmentalFactor
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets description.
        /// </summary>
        string Description
        {
            get; set;
        }
    }
}
