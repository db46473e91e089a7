/*
 * Link entity joining a device to an environmental factor, with synchronized and deleted flags on
 * the link itself.
 */
using VALTEMEX.Core;


namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDeviceEnvironmentalFactor : IEntity, IEntity<IDeviceEnvironmentalFactor>
    {
        bool Synchronized { get; set; }
        bool Deleted { get; set; }
        IDevice Device { get; set; }
        IEnvironmentalFactor EnvironmentalFactor { get; set; }

    }
}
