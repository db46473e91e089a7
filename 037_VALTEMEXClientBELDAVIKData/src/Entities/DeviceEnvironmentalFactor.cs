/*
 * Join entity that pairs one device with one environmental factor, with Synchronized and Deleted
 * flags stored alongside the pair.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class DeviceEnvironmentalFactor : DataEntityBase<IDeviceEnvironmentalFactor>, IDeviceEnvironmentalFactor
    {
        public virtual bool Synchronized { get; set; }
        public virtual IDevice Device { get; set; }
        public virtual IEnvironmentalFactor EnvironmentalFactor { get; set; }
        public virtual bool Deleted { get; set; }
    }
}
