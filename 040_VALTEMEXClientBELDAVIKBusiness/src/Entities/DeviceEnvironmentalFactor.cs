using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents the configuration of an Environmental Factor for a Device in the system.
    /// </summary>
    internal class DeviceEnvironmentalFactor : DataChangedEntityBase<IDeviceEnvironmentalFactor>, IDeviceEnvironmentalFactor
    {
        #region IDeviceEnvironmentalFactor Members

        /// <inheritdoc/>
        public bool Synchronized { get; set; }

        /// <inheritdoc/>
        public IDevice Device { get; set; }

        /// <inheritdoc/>
        public IEnvironmentalFactor EnvironmentalFactor { get; set; }

        /// <inheritdoc/>
        public bool Deleted { get; set; }

        #endregion IDeviceEnvironmentalFactor Members
    }
}
