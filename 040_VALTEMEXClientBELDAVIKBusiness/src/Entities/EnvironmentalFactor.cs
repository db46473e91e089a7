using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents the types of environmental factors in the system.
    /// </summary>
    internal class EnvironmentalFactor : DataChangedEntityBase<IEnvironmentalFactor>, IEnvironmentalFactor
    {
        #region IEnvironmentalFactor Members

        /// <inheritdoc/>
        public string Code { get; set; }

        #endregion IEnvironmentalFactor Members
    }
}
