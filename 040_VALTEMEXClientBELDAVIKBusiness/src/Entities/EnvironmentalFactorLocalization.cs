using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents the localized description of an environmental factor in the system.
    /// </summary>
    internal class EnvironmentalFactorLocalization : DataChangedEntityBase<IEnvironmentalFactorLocalization>, IEnvironmentalFactorLocalization
    {
        #region IEnvironmentalFactorLocalization Members

        /// <inheritdoc/>
        public ILanguage Language { get; set; }

        /// <inheritdoc/>
        public IEnvironmentalFactor EnvironmentalFactor { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IEnvironmentalFactorLocalization Members
    }
}
