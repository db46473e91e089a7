namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Core;

    /// <summary>
    /// Interface of environmental factors settings.
    /// </summary>
    public interface IDeviceEnvironmentalFactor : IEntity<IDeviceEnvironmentalFactor>
    {
        /// <summary>
        /// Marks whether this link row has been synchronized.
        /// </summary>
        bool Synchronized
        {
            get; set;
        }

        /// <summary>
        /// Deletion flag kept on the row itself, so a deleted row can still be synchronized.
        /// </summary>
        bool Deleted
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets device.
        /// </summary>
        IDevice Device
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets symbol and description of environmental factor.
        /// </summary>
        IEnvironmentalFactor EnvironmentalFactor
        {
            get; set;
        }
    }
}
